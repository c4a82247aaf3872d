/*
 * Runs the match. It gathers the Unit components under the unit container and spawns bots with
 * random names, skins and masses. When a game starts it places the player and moves nearby bots
 * away, and it respawns dead units from a queue every quarter second. At game end it shows a death
 * message, raises OnGameEnd, and either offers a revive or plays the death animation before
 * choosing the next screen. The player's choices of controller, skin, item and color persist in
 * PlayerPrefs, and static helpers supply random spawn points, paired color indices, mass per level
 * and 2D vector math.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

//<summary>
// This class contains main game staffs
//</summary>
public class GameManager : MonoBehaviour {
    public static GameManager Instance => instance;

    public delegate void GameActions();
    public static event GameActions OnGameStart;
    public static event GameActions OnGameEnd;

    public ControllerType SelectedControllerType {
        // The stored string must name a ControllerType member or Enum.Parse throws. STATIC is the
        // default when nothing is stored.
        get { return (ControllerType)System.Enum.Parse(typeof(ControllerType), PlayerPrefs.GetString("SelectedControllerType", ControllerType.STATIC.ToString())); }
        set { PlayerPrefs.SetString("SelectedControllerType", value.ToString()); }
    }

    private static GameManager instance = null; //Static instance of GameManager which allows it to be accessed by any other script.
    private static float m_AreaSize;

    [SerializeField]
    private Transform m_UnitContainer;
    [SerializeField]
    private PlayerUnit m_PlayerUnit;
    private List<Unit> m_Units;
    public PlayerUnit PlayerUnit => m_PlayerUnit;
    public Transform UnitContainer => m_UnitContainer;
    public List<Unit> Units => m_Units;

    public Animator DieAnim;
    public TextMeshProUGUI DieMessageLabel;
    public ScoreBoard ScoreBoard;
    public SkinStore SkinStore;
    private Queue<Unit> m_DeadUnitQueue;

    public int SelectedSkinIndex {
        get { return PlayerPrefs.GetInt("SelectedSkinIndex", 0); }
        set { PlayerPrefs.SetInt("SelectedSkinIndex", value); }
    }
    public int SelectedItemIndex {
        get { return PlayerPrefs.GetInt("SelectedItemIndex", 0); }
        set { PlayerPrefs.SetInt("SelectedItemIndex", value); }
    }
    public int SelectedColorIndex {
        get { return PlayerPrefs.GetInt("SelectedColorIndex", 0); }
        set { PlayerPrefs.SetInt("SelectedColorIndex", value); }
    }

    internal bool screenshotTaken = false;
    private bool revive = false;
    private float gameLenght;
    public float GameLenght => gameLenght;

    //Awake is always called before any Start functions
    void Awake() {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);

        Application.targetFrameRate = 60;

        m_AreaSize = Values.Instance.AreaSize;

        m_Units = new List<Unit>();
        m_DeadUnitQueue = new Queue<Unit>();
        // Each container child is expected to hold its Unit on its own first child. The list order
        // becomes the index that Start passes to each unit.
        for (int i = 0; i < UnitContainer.childCount; i++) {
            m_Units.Add(UnitContainer.GetChild(i).GetChild(0).GetComponent<Unit>());
        }
    }

    void Start() {
        int mass = 0;
        int skinIndex = 0;
        Color skinColor = Color.white;
        Color outlineColor = Color.white;
        int randInt;
        // Entry 0 is skipped here; StartGame initializes the player unit with index 0 instead.
        // Each bot gets a level from 1 to 7 and a percentage from 0 to 99.
        for (int i = 1, k = m_Units.Count; i < k; i++) {
            mass = GetMass(Random.Range(1, 8), Random.Range(0, 100));
            skinIndex = Random.Range(0, SkinStore.Skins.Count);
            if (SkinStore.Skins[skinIndex].skinType == SkinType.Color) {
                // Colors are stored in pairs: an even index is the fill and the next index is the
                // outline.
                randInt = GetRandomUnitColorIndex();
                skinColor = Values.Instance.Colors[randInt];
                outlineColor = Values.Instance.Colors[randInt + 1];
            } else {
                skinColor = Color.white;
                outlineColor = SkinStore.Skins[skinIndex].outlineColor;
            }
            m_Units[i].InitializeWithPoint(i, Values.Instance.Names[Random.Range(0, Values.Instance.Names.Count)], GetRandomPosition(3f), Random.insideUnitCircle.normalized, skinIndex, skinColor, outlineColor, mass, mass);
        }

        StartCoroutine(Respawner());
    }

    public void StartGame(int level = 1, float percentage = 16.7f, int point = 0, bool revive = false) {
        this.revive = revive;
        if (!revive) {
            gameLenght = 0f;
        }
        Vector2 pos;
        // The player's spawn point. Units inside a camera-sized box around it are moved away
        // before the player appears.
        Vector2 camPos = GetRandomPosition(3f);
        int i;
        Collider2D[] collidersL = Physics2D.OverlapBoxAll(camPos, new Vector2(Camera.main.aspect * Camera.main.orthographicSize * 2, Camera.main.orthographicSize * 2), 0, 1 << GameLayers.Unit.Value, 0);
        for (int k = 0; k < collidersL.Length; k++) {
            pos = GetRandomPosition(3f);
            i = 0;
            // Rerolls while the point falls inside the 1.5-times-view box around camPos, for up to
            // five rerolls after the first try.
            while (FollowingCamera.instance.IsInsideOfCamera2D(pos, camPos)) {
                pos = GetRandomPosition(3f);
                i++;
                if (i >= 5) {
                    break;
                }
            }

            // If every try landed near the player, the unit is killed instead of moved.
            if (i >= 5) {
                Debug.Log("kill him");
                collidersL[k].GetComponent<Unit>().Die(null);
            } else {
                collidersL[k].GetComponent<Unit>().SetPosition(pos);
            }



        }

        UIScreenController.Instance.OpenGame();
        Color skinColor = Color.white;
        Color outlineColor = Color.white;
        if (SkinStore.Skins[SelectedSkinIndex].skinType == SkinType.Color) {
            skinColor = Values.Instance.Colors[SelectedColorIndex];
            outlineColor = Values.Instance.Colors[SelectedColorIndex + 1];
        } else {
            outlineColor = SkinStore.Skins[SelectedSkinIndex].outlineColor;
        }
        // The score starts at point, while the mass comes from level and percentage; the defaults
        // give level 1 at 16.7 percent.
        m_PlayerUnit.InitializeWithPoint(0, Values.Instance.PlayerName, camPos, Random.insideUnitCircle.normalized,
            SelectedSkinIndex, skinColor, outlineColor, point, GetMass(level, percentage));

        if (OnGameStart != null) {
            OnGameStart();
        }

    }

    public void FinishGame(bool hasKiller, string name = "", int level = 0, int score = 0) {
        if (hasKiller) {
            DieMessageLabel.text = string.Format("{0} killed you!\nYour level was {1}.\nYour score was {2}.", name, level, score);
        } else {
            DieMessageLabel.text = string.Format("You killed yourself!\nYour level was {0}.\nYour score was {1}.", level, score);
        }

        if (OnGameEnd != null) {
            OnGameEnd();
        }

        // A revive is offered only if this game was not itself started as a revive, the level is
        // at least 4 and a rewarded ad is loaded. The survival time is kept, because StartGame
        // with revive set does not reset it.
        if (!revive && level >= 4 && AdManager.Instance.IsRewardedAdLoaded()) {
            UIScreenController.Instance.OpenRevive();
            gameLenght = ScoreManager.LastSurviveTime;
        } else {
            StartCoroutine(FinishGameRoutine());
        }
    }

    public void FinishGameFromRevive() {
        StartCoroutine(FinishGameRoutine());
    }

    /// <summary>
    /// Adds this game's kills to the total and plays the death animation for three seconds. It then
    /// opens the congrats screen if items were unlocked, and otherwise the menu or the screenshot
    /// screen.
    /// </summary>
    IEnumerator FinishGameRoutine() {
        UIScreenController.Instance.OpenDead();
        ScoreManager.TotalKillCount += ScoreManager.LastKill;

        DieAnim.gameObject.SetActive(true);
        DieAnim.Play("Play", -1, 0f);

        yield return new WaitForSeconds(3f);

        DieAnim.gameObject.SetActive(false);
        SkinCollection.Instance.CheckItems();
        if (SkinCollection.Instance.IndexList.Count > 0) {
            UIScreenController.Instance.OpenCongrats();
        } else if (!instance.screenshotTaken) {
            UIScreenController.Instance.OpenMenu();
        } else {
            UIScreenController.Instance.OpenScreenshot();
        }
    }

    public void AddToDeadUnitQueue(Unit unit) {
        m_DeadUnitQueue.Enqueue(unit);
    }

    IEnumerator Respawner() {
        WaitForSeconds wfs = new WaitForSeconds(0.25f);
        int skinIndex = 0;
        Color skinColor = Color.white;
        Color outlineColor = Color.white;
        int mass = 0;
        while (true) {
            yield return wfs;
            // At most one dead unit is respawned per 0.25 second tick, in the order the units
            // died.
            if (m_DeadUnitQueue.Count > 0) {
                Unit unit = m_DeadUnitQueue.Dequeue();

                skinIndex = Random.Range(0, SkinStore.Skins.Count);
                if (SkinStore.Skins[skinIndex].skinType == SkinType.Color) {
                    int randInt = GetRandomUnitColorIndex();
                    skinColor = Values.Instance.Colors[randInt];
                    outlineColor = Values.Instance.Colors[randInt + 1];
                } else {
                    skinColor = Color.white;
                    outlineColor = SkinStore.Skins[skinIndex].outlineColor;
                }

                // Once the player has led the scoreboard for at least 30, a respawned unit gets a
                // level from the player's level minus 2 to plus 1, never below 1, at 30 to 59
                // percent.
                if (ScoreBoard.FirstPlayerIndex == m_PlayerUnit.Index && ScoreBoard.FirstPlayerDuration >= 30) {
                    mass = GetMass(Mathf.Max(1, Random.Range(m_PlayerUnit.Level - 2, m_PlayerUnit.Level + 2)), Random.Range(30, 60));
                } else {
                    mass = GetMass(Random.Range(1, 8), Random.Range(0, 75));
                }

                var colIndex = GetRandomUnitColorIndex();
                var pos = Vector3.zero;
                // Each attempt waits a frame, so a long search for a spot outside the LOD box does
                // not stall a single frame.
                do {
                    yield return null;
                    pos = GetRandomPosition(3f);
                }
                while (FollowingCamera.instance.IsInsideOfLOD(pos));

                // The reused unit keeps its own index.
                unit.InitializeWithPoint(unit.Index, Values.Instance.Names[Random.Range(0, Values.Instance.Names.Count)], pos, Random.insideUnitCircle.normalized, skinIndex, skinColor, outlineColor, mass, mass);
            }
        }
    }

    /// <summary>
    /// Mass is LevelPoint times each lower level, summed, plus the given percentage of the current
    /// level's share. Example: LevelPoint 10, level 3 and 50 percent give 10 + 20 + 15 = 45.
    /// </summary>
    public int GetMass(int level, float percentage) {
        int mass = 0;
        for (int i = 1; i < level; i++) {
            mass += i * Values.Instance.LevelPoint;
        }
        mass += (int)(level * Values.Instance.LevelPoint * (percentage / 100));
        return mass;
    }

    public static Vector2 GetRandomPosition(float gap) {
        // Points lie in a square centered on the origin, gap/2 inside the area edge. For example,
        // area 100 and gap 3 give -48.5 to 48.5 on each axis.
        return new Vector2(Random.Range((-m_AreaSize + gap) / 2, (m_AreaSize - gap) / 2), Random.Range((-m_AreaSize + gap) / 2, (m_AreaSize - gap) / 2));
    }

    public static Vector2 GetRandomAIPosition() {
        Vector2 vec = GetRandomPosition(3f);
        // Retries with no limit until the point is outside the LOD box around the camera.
        while (FollowingCamera.instance.IsInsideOfLOD(vec)) {
            vec = GetRandomPosition(3f);
        }
        return vec;
    }

    public static int GetRandomColorIndex() {
        return Random.Range(0, Values.Instance.Colors.Length);
    }

    public static int GetRandomUnitColorIndex() {
        var index = GetRandomColorIndex();
        // Rounds an odd index down so that it points at the fill of a pair; for example, 5 becomes
        // 4.
        if (index % 2 != 0) {
            index--;
        }
        return index;
    }

    /// <summary>
    /// Rotates counterclockwise by the given degrees; for example, (1, 0) rotated by 90 gives (0,
    /// 1).
    /// </summary>
    public static Vector2 Rotate(Vector2 rotationVector, float degrees) {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        float tx = rotationVector.x;
        float ty = rotationVector.y;
        rotationVector.x = (cos * tx) - (sin * ty);
        rotationVector.y = (sin * tx) + (cos * ty);
        return rotationVector;
    }

    public static Vector2 RadianToVector2(float radian) {
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }

    public static Vector2 DegreeToVector2(float degree) {
        return RadianToVector2(degree * Mathf.Deg2Rad);
    }

    /// <summary>
    /// Returns the angle in radians, from -pi to pi, of the vector from vec1 to vec2.
    /// </summary>
    public static float GetAngleBetween(Vector2 vec1, Vector2 vec2) {
        Vector2 vector = vec2 - vec1;
        return Mathf.Atan2(vector.y, vector.x);
    }
}
