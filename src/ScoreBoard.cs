/*
 * Leaderboard panel. While enabled, it refreshes at the end of the first frame and then every half
 * second, ranking GameManager.Instance.Units by level and then by mass. Each row shows a unit's
 * name cut to 8 characters, its level and its mass, all in the unit's color. The player's level,
 * score and kills are updated only while the player unit is alive. It also tracks which unit index
 * leads and for how long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;
using TMPro;

public class ScoreBoard : MonoBehaviour
{
    public Text[] Names;
    public TextMeshProUGUI[] Levels;
    public TextMeshProUGUI[] Masses;
    public TextMeshProUGUI pLevel, pScore, pKill;
    private List<Unit> m_Units = new List<Unit>();
    private PlayerUnit m_PlayerUnit;
    private const float CHECK_EVERY_SEC = 0.5f;
    private int m_FirstPlayerIndex;
    private float m_FirstPlayerDuration;
    public int FirstPlayerIndex { get => m_FirstPlayerIndex; }
    public float FirstPlayerDuration { get => m_FirstPlayerDuration; }
    WaitForSeconds wfs = new WaitForSeconds(CHECK_EVERY_SEC);

    private void OnEnable()
    {
        m_PlayerUnit = GameManager.Instance.PlayerUnit;
        StartCoroutine(ScoreUpdater());
    }

    private IEnumerator ScoreUpdater()
    {
        yield return new WaitForEndOfFrame();
        UpdateScoreBoard();

        while (true)
        {
            yield return wfs;
            UpdateScoreBoard();
        }
    }

    public void UpdateScoreBoard()
    {
        m_Units.Clear();
        m_Units = GameManager.Instance.Units.OrderByDescending(o => o.Level).ThenByDescending(n => n.Mass).ToList();

        // Leader time grows by 0.5 at each check while the same unit stays first, and resets to 0
        // when another unit takes the lead; three unchanged checks after a change give 1.5
        // seconds.
        if (m_FirstPlayerIndex != m_Units[0].Index)
        {
            m_FirstPlayerIndex = m_Units[0].Index;
            m_FirstPlayerDuration = 0;
        }
        else
        {
            m_FirstPlayerDuration += CHECK_EVERY_SEC;
        }

        for (int i = 0; i < Names.Length; i++)
        {
            // Names longer than 8 characters are cut to their first 8 so they fit the row.
            if(m_Units[i].name.Length > 8)
                Names[i].text = m_Units[i].name.Substring(0, 8);
            else
                Names[i].text = m_Units[i].name;
            Levels[i].text = m_Units[i].Level.ToString();
            Masses[i].text = m_Units[i].Mass.ToString();
            Color c = m_Units[i].Color;
            Masses[i].color = Levels[i].color = Names[i].color = c;
        }

        if (m_PlayerUnit.IsAlive)
        {
            pLevel.text = string.Format("Level : {0}", m_PlayerUnit.Level.ToString());
            pScore.text = m_PlayerUnit.Point.ToString();
            pKill.text = m_PlayerUnit.KillCount.ToString();
        }

    }
}
