/*
 * A circular unit that moves in its set direction and grows by touching collectibles and by
 * colliding with units of no greater Mass. It dies after staying outside the square play area
 * longer than CountDownForDeath. Mass fills levels of Level * LevelPoint each, and the Mass and
 * Level setters compute target scales that Update approaches a little each frame.
 * InitializeWithPoint only stores the start position; the next FixedUpdate places the unit and
 * enables its visuals. Die returns held collectibles and queues non-player units with GameManager.
 * Update then fades the unit into its killer or deactivates its parent at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    private int m_Index;
    [SerializeField] protected CircleCollider2D m_CircleCollider;
    [SerializeField] protected Rigidbody2D m_Rigidbody;
    [SerializeField] protected SpriteRenderer m_Skin;

    protected int m_SkinIndex;
    private int m_Mass;
    protected int m_Level;
    protected int m_Point;
    protected int m_KillCount;
    protected float m_BoostTime;
    protected Vector2 m_MoveDirection;

    [SerializeField] protected CircularMesh m_Area;
    [SerializeField] protected TextMesh m_NameText;
    private bool m_IsAlive;

    private Color m_Color;
    private Color m_FadedColor;

    protected float m_Speed;
    protected bool m_OutsideOfArea;
    protected bool m_BoostEnabled;
    [SerializeField] private CircularMesh m_CircularMesh;
    [SerializeField] private SpriteRenderer m_Outline;

    private Vector3 v3_one = Vector3.one;

    public int Index { get { return m_Index; } }
    public CircleCollider2D CircleCollider { get { return m_CircleCollider; } }
    public Rigidbody2D Rigidbody { get { return m_Rigidbody; } }
    public SpriteRenderer Skin { get { return m_Skin; } }
    public int SkinIndex { get { return m_SkinIndex; } }

    public virtual int Mass
    {
        get
        {
            return m_Mass;
        }

        protected set
        {
            m_Mass = value;
            // Every full level is consumed: with LevelPoint 100 at Level 1, setting 250 takes 100
            // (Level 2, Mass 150) and stops, since 150 < 200. Below level 65 the leftover is
            // raised to at least InitialUnitMass * (1 + 2*sqrt(Level/64)), for example 3 *
            // InitialUnitMass at level 64.
            if (Mass >= Level * Values.Instance.LevelPoint)
            {
                int up = 0;
                while (Level * Values.Instance.LevelPoint <= Mass)
                {
                    m_Mass -= Level * Values.Instance.LevelPoint;
                    Level++;
                    up++;
                }
                int minMass = (int)(Values.Instance.InitialUnitMass * (1 + 2 * Mathf.Sqrt((float)Level / 64)));
                if (Level < 65 && minMass > Mass)
                    m_Mass = minMass;
            }
            // Level cancels out, so the target is InitialUnitScale + UnitScaleFactor * Mass /
            // LevelPoint, and the mass left after leveling sets the size.
            targetScale = v3_one * (Values.Instance.InitialUnitScale + Level * Values.Instance.UnitScaleFactor * ((float)Mass / (Level * Values.Instance.LevelPoint)));
        }
    }

    protected float m_CountDownForDeath;

    private Vector3 targetScale;
    private Vector3 targetAreaScale;
    /// <summary>
    /// Thickness is 0.05 divided by the scale (0.025 at scale 2), so thickness times scale stays
    /// 0.05.
    /// </summary>
    private Vector3 AreaScale { get { return Area.transform.localScale; } set { Area.transform.localScale = value; Area.Thickness = 0.05f / value.x; } }

    private List<DeadCollectible> deadCollectibles;
    /// <summary>
    /// A collected item kept for 0.1 seconds while Update pulls it toward the unit and fades it,
    /// and then returned to CollectiblePool.
    /// </summary>
    private class DeadCollectible
    {
        public Collectible collectible;
        public float duration = 0.1f;

        public DeadCollectible(Collectible collectible)
        {
            this.collectible = collectible;
        }
    }

    public virtual int Level
    {
        get { return m_Level; }
        protected set
        {
            m_Level = value;
            // Each level change, including every step of a Mass level-up, sets a new area target
            // and resets BoostTime to InitialBoostLenght.
            targetAreaScale = v3_one * (Values.Instance.InitialUnitScale + 0.05f + Level * Values.Instance.UnitScaleFactor);
            BoostTime = Values.Instance.InitialBoostLenght;
        }
    }

    public virtual int Point
    {
        get
        {
            return m_Point;
        }

        protected set
        {
            m_Point = value;
        }
    }

    public virtual int KillCount
    {
        get
        {
            return m_KillCount;
        }

        protected set
        {
            m_KillCount = value;
        }
    }

    public virtual float BoostTime
    {
        get
        {
            return m_BoostTime;
        }

        protected set
        {
            m_BoostTime = value;
        }
    }

    public Vector2 MoveDirection
    {
        get
        {
            return m_MoveDirection;
        }
    }

    public CircularMesh Area { get { return m_Area; } }
    public TextMesh NameText { get { return m_NameText; } }
    public bool IsAlive
    {
        get
        {
            return m_IsAlive;
        }

        protected set
        {
            m_IsAlive = value;
            // Turning simulation off takes a dead unit out of physics collisions and movement.
            m_Rigidbody.simulated = value;
        }
    }

    public Color Color { get { return m_Color; } }

    private bool m_InitFrame;
    private Vector3 m_InitPosition;
    private Transform m_Killer;


    private void Awake()
    {
        // The name text gets sortingOrder 10 and the area ring 3.
        NameText.GetComponent<Renderer>().sortingOrder = 10;
        deadCollectibles = new List<DeadCollectible>();
        Area.GetComponent<Renderer>().sortingOrder = 3;
    }

    private void Initialize(int index, string name, Vector3 position, Vector2 moveDirection, int skinIndex, Color color, Color outline)
    {
        transform.parent.gameObject.SetActive(true);
        m_Index = index;
        m_InitFrame = true;
        m_InitPosition = position;
        m_Speed = Values.Instance.UnitSpeed;
        m_MoveDirection = moveDirection;
        m_SkinIndex = skinIndex;
        m_Skin.sprite = GameManager.Instance.SkinStore.Skins[skinIndex].skinSprite;
        m_FadedColor = m_Color = m_Skin.color = color;
        
        m_CircularMesh.Color = m_Outline.color = outline;
        // Color is a value type, so m_Outline and CircularMesh.Color keep the opaque color while
        // GradientColor gets it with alpha 0.
        outline.a = 0;
        m_CircularMesh.GradientColor = outline;
        NameText.text = name;
        base.name = name;

        OutsideOfArea = false;
        m_CountDownForDeath = Values.Instance.CountDownForDeath;
        BoostTime = Values.Instance.InitialBoostLenght;
        m_Killer = null;
        KillCount = 0;
        Level = 1;

        IsAlive = true;
    }

    public virtual void InitializeWithPoint(int index, string name, Vector3 position, Vector2 moveDirection, int skinIndex, Color color, Color outline, int point, int mass)
    {
        Initialize(index, name, position, moveDirection, skinIndex, color, outline);
        // SetValues runs after Initialize has reset Level to 1, so a large mass levels up from
        // there.
        SetValues(point, mass);
    }

    protected void SetValues(int point, int mass)
    {
        Point = point;
        Mass = mass;

        AreaScale = targetAreaScale;
        // Scales snap to their targets here instead of growing over frames.
        transform.localScale = targetScale;

        m_Outline.transform.localScale = v3_one + v3_one * (0.05f / targetScale.x);
    }

    protected virtual void FixedUpdate()
    {
        if (m_IsAlive)
        {
            // Placement waits for the first physics step after initialization; movement starts on
            // the step after that.
            if (m_InitFrame)
            {
                m_InitFrame = false;
                transform.position = m_InitPosition;
                Area.transform.gameObject.SetActive(true);
                Skin.enabled = true;
                m_Outline.enabled = true;
                m_CircleCollider.enabled = true;
            }
            else
                Move();
        }
    }

    protected virtual void Update()
    {
        Area.transform.position = transform.position;
        if (IsAlive)
        {
            // State changes only on a transition: the death timer is refilled on coming back
            // inside, and counts down while outside until Die(null).
            if (AmIOutsideofArea() != OutsideOfArea)
            {
                OutsideOfArea = !OutsideOfArea;
                if (!OutsideOfArea)
                    m_CountDownForDeath = Values.Instance.CountDownForDeath;
            }

            if (OutsideOfArea)
            {
                if (m_CountDownForDeath > 0)
                    m_CountDownForDeath -= Time.deltaTime;
                else
                    Die(null);
            }
            // The i-- after RemoveAt keeps the next entry from being skipped.
            for (int i = 0; i < deadCollectibles.Count; i++)
            {
                deadCollectibles[i].duration -= Time.deltaTime;
                if (deadCollectibles[i].duration > 0)
                {
                    deadCollectibles[i].collectible.transform.position = Vector2.MoveTowards(deadCollectibles[i].collectible.transform.position, transform.position, Time.deltaTime * Values.Instance.UnitBoostedSpeed);
                    m_FadedColor = deadCollectibles[i].collectible.CSprite.color;
                    m_FadedColor.a = Mathf.MoveTowards(m_FadedColor.a, 0, Time.deltaTime * Values.Instance.UnitBoostedSpeed*2);
                    deadCollectibles[i].collectible.CSprite.color = m_FadedColor;
                }
                else
                {
                    CollectiblePool.Instance.ReturnCollectible(deadCollectibles[i].collectible);
                    deadCollectibles.RemoveAt(i);
                    i--;
                }                
            }
        }
        if (targetScale != transform.localScale)
        {
            // Grows at Level/2 scale units per second, for example 2 at level 4; the outline keeps
            // the scale 1 + 0.05/scale, as in SetValues.
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, Time.deltaTime / 2 * Level);
            m_Outline.transform.localScale = v3_one + v3_one * (0.05f / transform.localScale.x);
        }

        if (targetAreaScale != AreaScale)
        {

            // The area ring approaches its target at 1/3 unit per second.
            AreaScale = Vector3.MoveTowards(AreaScale, targetAreaScale, Time.deltaTime / 3);
        }

        if (!m_IsAlive)
        {
            // When killed by a unit, it drifts toward the killer at twice boosted speed and fades
            // at three times that, and the parent is deactivated within 0.1 of the killer; with no
            // killer, the parent is deactivated at once.
            if (m_Killer != null)
            {
                transform.position = Vector2.MoveTowards(transform.position, m_Killer.position, Time.deltaTime * Values.Instance.UnitBoostedSpeed*2);

                m_FadedColor = Skin.color;
                m_FadedColor.a = Mathf.MoveTowards(m_FadedColor.a, 0, Time.deltaTime * Values.Instance.UnitBoostedSpeed *3);
                Skin.color = m_FadedColor;

                m_FadedColor = m_Outline.color;
                m_FadedColor.a = Mathf.MoveTowards(m_FadedColor.a, 0, Time.deltaTime * Values.Instance.UnitBoostedSpeed*3);
                m_Outline.color = m_FadedColor;

                if (Vector2.Distance(transform.position, m_Killer.position) < 0.1f)
                { 
                    m_Outline.enabled = false; ; Skin.enabled = false; 
                    transform.parent.gameObject.SetActive(false); 
                }
            }
            else
            {
                Skin.enabled = false;
                m_Outline.enabled = false;
                transform.parent.gameObject.SetActive(false);
            }

        }
    }

    protected void Move()
    {
        // Velocity is set every physics step, so the length of MoveDirection scales the speed.
        Rigidbody.velocity = MoveDirection * m_Speed;
    }
    public void SetPosition(Vector2 pos)
    {
        transform.position = pos;
    }

    public Vector2 Position
    {
        get { return transform.position; }
    }

    public float Speed
    {
        get { return m_Speed; }
    }

    public virtual bool OutsideOfArea
    {
        get
        {
            return m_OutsideOfArea;
        }

        protected set
        {
            m_OutsideOfArea = value;
        }
    }

    public bool BoostEnabled
    {
        get
        {
            return m_BoostEnabled;
        }

        protected set
        {
            // Speed and the boost ring change only on an actual switch.
            if (m_BoostEnabled != value)
            {
                m_Speed = value ? Values.Instance.UnitBoostedSpeed : Values.Instance.UnitSpeed;
                m_CircularMesh.gameObject.SetActive(value);
            }
            m_BoostEnabled = value;

        }
    }

    /// <summary>
    /// IsAlive false first takes the unit out of physics, and turning boost off restores normal
    /// speed. Held collectibles are returned at once rather than faded, and the player unit is not
    /// queued.
    /// </summary>
    public virtual void Die(Transform enemy)
    {
        m_Killer = enemy;
        IsAlive = false;
        BoostEnabled = false;
        Area.transform.gameObject.SetActive(false);
        for (int i = 0; i < deadCollectibles.Count; i++)
        {
            CollectiblePool.Instance.ReturnCollectible(deadCollectibles[i].collectible);
        }
        deadCollectibles.Clear();
        if (this != GameManager.Instance.PlayerUnit)
            GameManager.Instance.AddToDeadUnitQueue(this);
    }

    protected virtual void Kill(Unit unit)
    {
        // Gains go through the Mass setter, so a kill can level up; the victim gets this transform
        // as its killer and drifts into it.
        Mass += Mathf.FloorToInt(unit.Mass * Values.Instance.MassFactor);
        Point += Mathf.FloorToInt(unit.Point * Values.Instance.PointFactor);
        KillCount++;

        unit.Die(transform);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.layer == GameLayers.Collectible.Value)
        {
            Collectible collectible = collider.GetComponent<Collectible>();
            collectible.Finalize(transform);
            deadCollectibles.Add(new DeadCollectible(collectible));
            // Each collectible gives 7 below level 5, 5 at levels 5-14 and 3 from level 15, to
            // both Mass and Point.
            if (Level < 5)
            {
                Mass += 7;
                Point += 7;
            }
            else if (Level < 15)
            {
                Mass += 5;
                Point += 5;
            }
            else
            {
                Mass += 3;
                Point += 3;
            }
        }
    }

    private Unit tempUnit;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (IsAlive && collision.gameObject.layer == GameLayers.Unit.Value)
        {
            tempUnit = collision.gameObject.GetComponent<Unit>();
            // Equal Mass counts as a kill for this unit; a unit already dead skips this through
            // the IsAlive check.
            if (Mass >= tempUnit.Mass)
            {
                Kill(tempUnit);
            }
        }
    }

    public bool AmIOutsideofArea()
    {
        Vector2 pos = transform.position;
        float hSize = Values.Instance.AreaSize / 2;
        // The area is a square of side AreaSize centred on the origin: with AreaSize 100, |x| or
        // |y| over 50 is outside, and exactly 50 is inside.
        return pos.x > hSize || pos.x < -hSize || pos.y > hSize || pos.y < -hSize;
    }
}
