/*
 * Holds the game's tuning numbers, colour pairs, bot names and rate rules as public fields,
 * reached through Values.Instance. The first instance to wake claims the static slot, and later
 * ones destroy their GameObject. PlayerName reads and writes PlayerPrefs directly, so it persists
 * outside this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Values : MonoBehaviour
{
    private static Values instance;
    public static Values Instance
    {
        get { return instance; }
    }

    [System.Serializable]
    public class RateRule
    {
        public float MinGameTime;
        public int AfterSession;
    }

    public float AreaSize = 100f;
    public float InitialCameraSize = 8f;
    public float CameraZoomFactor = 0.5f;
    public float LodDistance = 1.5f;
    public float CanvasScale = 1f;

    public int LevelPoint = 100;
    public int InitialUnitMass = 10;
    public float InitialUnitScale = 0.5f;
    public float UnitScaleFactor = 0.1f;
    public float UnitSpeed = 3f;
    public float UnitBoostedSpeed = 6f;
    public float InitialBoostLenght = 3f;
    public float CountDownForDeath = 5f;
    public float MassFactor = 0.5f;
    public float PointFactor = 0.5f;
    public float AIAvoidCollisionForce = 1f;

    public float NotifierWaitTime = 2f;
    public float ReviveDuration = 5f;

    // skin and outline colours, in pairs
    public Color[] Colors = new Color[]
    {
        new Color(0.95f, 0.3f, 0.3f), new Color(0.7f, 0.1f, 0.1f),
        new Color(0.3f, 0.8f, 0.4f), new Color(0.1f, 0.5f, 0.2f),
        new Color(0.3f, 0.5f, 0.95f), new Color(0.1f, 0.2f, 0.7f),
        new Color(0.95f, 0.8f, 0.3f), new Color(0.7f, 0.5f, 0.1f),
    };

    /// <summary>
    /// Ten names, held as a list.
    /// </summary>
    public List<string> Names = new List<string> { "Bolt", "Pixel", "Nova", "Orbit", "Comet", "Blip", "Ziggy", "Echo", "Rune", "Mochi" };

    /// <summary>
    /// rate and laterRate share the same minimum game time of 60 but differ in AfterSession: 2
    /// against 4.
    /// </summary>
    public RateRule rate = new RateRule { MinGameTime = 60f, AfterSession = 2 };
    public RateRule laterRate = new RateRule { MinGameTime = 60f, AfterSession = 4 };

    public string PlayerName
    {
        // Falls back to "Player" until a name has been stored under the "PlayerName" key.
        get { return PlayerPrefs.GetString("PlayerName", "Player"); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }
}
