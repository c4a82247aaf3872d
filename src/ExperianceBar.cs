using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExperianceBar : MonoBehaviour
{
    [SerializeField]
    Slider m_SliderBar;
    [SerializeField]
    TextMeshProUGUI m_InfoText;

    static ExperianceBar instance = null;

    public static ExperianceBar Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        //if there's no instance, make this the instance
        if (instance == null)
            instance = this;
        //else delete this, there can only be one.
        else
            Destroy(gameObject);
    }

    public void SetBar(int mass, int level)
    {
        m_SliderBar.value = (float)mass / (level * Values.Instance.LevelPoint);
    }
}
