/*
 * The player-controlled unit: it extends Unit by overriding the Mass, Level, BoostTime and
 * OutsideOfArea setters so each change made through them also updates the experience bar, camera
 * zoom, boost bar or death countdown. Main analog stick input sets the move direction, and Update
 * drains BoostTime while the boost button is held, then runs the base Update. Dying reports the
 * result to the game manager, and a kill is announced through the notifier before the base
 * behaviour runs.
 */
using UnityEngine;

public class PlayerUnit : Unit
{
    [SerializeField] private BoostButton m_BoostButton;
    [SerializeField] private Animator m_LevelUpAnimator;

    public override int Mass
    {
        get => base.Mass;
        protected set
        {
            base.Mass = value;

            ExperianceBar.Instance.SetBar(this.Mass, this.Level);
        }
    }

    public override int Level
    {
        get => base.Level;
        protected set

        {
            base.Level = value;

            //Animation
            if (value > 1)
                m_LevelUpAnimator.Play("Show", -1, 0);

            FollowingCamera.instance.ZoomOut(value);
        }
    }

    public override float BoostTime
    {
        get => base.BoostTime;
        protected set
        {
            base.BoostTime = value;

            // The full state needs an exact match with the initial length; otherwise the bar gets
            // a fraction, e.g. 1.5 of 3 gives 0.5.
            if (BoostTime == Values.Instance.InitialBoostLenght)
                GameScreen.Instance.SetFullBoost();
            else
                GameScreen.Instance.SetBoostBarFill(value / Values.Instance.InitialBoostLenght);
        }
    }

    public override bool OutsideOfArea
    {
        get => base.OutsideOfArea;
        protected set
        {
            base.OutsideOfArea = value;

            GameScreen.Instance.SetCountDownStatus(value);
        }
    }

    private void OnEnable()
    {
        AnalogController.OnAnalogstickValueChange += AnalogController_OnAnalogstickValueChange;
    }

    private void OnDisable()
    {
        AnalogController.OnAnalogstickValueChange -= AnalogController_OnAnalogstickValueChange;
    }

    private void AnalogController_OnAnalogstickValueChange(AnalogType type, AnalogData data)
    {
        if (data.isActive && type == AnalogType.MAIN)
            if (data.axes != Vector2.zero)
                m_MoveDirection = data.axes.normalized;
    }

    public override void Die(Transform enemy)
    {
        // Normalized time 1 jumps the animation straight to its end.
        m_LevelUpAnimator.Play("Show", -1, 1);

        if (enemy == null)
            GameManager.Instance.FinishGame(false, string.Empty, this.Level, this.Point);
        else
            GameManager.Instance.FinishGame(true, enemy.name, this.Level, this.Point);

        base.Die(enemy);
    }

    protected override void Kill(Unit unit)
    {
        Notifier.instance.AddKillMessage(unit.name, Mathf.FloorToInt(unit.Point * Values.Instance.PointFactor));
        base.Kill(unit);
    }

    protected override void Update()
    {
        if (this.IsAlive)
        {
            if (OutsideOfArea)
                GameScreen.Instance.UpdateCountDown(m_CountDownForDeath);

            if (m_BoostButton.IsTouching)
            {
                // A frame can push BoostTime below zero; the next frame clamps it to 0, and only
                // at exactly 0 is boost switched off.
                if (BoostTime > 0)
                {
                    this.BoostEnabled = true;
                    BoostTime -= Time.deltaTime;
                }
                else if (BoostTime < 0)
                {
                    BoostTime = 0;
                }
                else
                {
                    this.BoostEnabled = false;
                }
            }
            else
            {
                this.BoostEnabled = false;
            }
        }
        base.Update();
    }
}
