/*
 * Turns a touch drag into virtual joystick input. OnBeginDrag claims one finger, and OnDrag moves
 * the stick under it, clamped to a radius taken from the background width. OnEndDrag, or Update
 * finding that finger gone from Input.touches, calls Deactivate to recenter the stick. Each frame
 * Update divides the stick's offset by the radius to get axes and records the change as
 * deltaPosition. It raises the static event every frame while active, plus one frame after
 * release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The constructor normalizes axes, but Update later stores raw offset-over-radius values, so axes
/// can be shorter than 1.
/// </summary>
public struct AnalogData
{
    public Vector2 axes;
    public Vector2 deltaPosition;
    public bool isActive;

    public AnalogData(Vector2 axes, Vector2 deltaPosition, bool isActive)
    {
        this.axes = axes.normalized;
        this.deltaPosition = deltaPosition;
        this.isActive = isActive;
    }
}

public class AnalogController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    
    public AnalogData analogData;

    public delegate void AnalogStickAction(AnalogType type, AnalogData data);
    public static event AnalogStickAction OnAnalogstickValueChange;

    [SerializeField]
    private Image jsBackground;
    [SerializeField]
    private Image analogstick;

    private int MAX_DISTANCE;
    [SerializeField]
    private AnalogType analogType;

    private int restrictValue;

    private Vector2 firstTouchPos;

    private float currDistance;
    
    private Vector3 jsPos;

    private int fingerId;

    private int currPointerId = -1;

    protected int FingerId { get { return fingerId; } }
    
    readonly Vector2 v2_zero = Vector2.zero;
    
    bool prevStatus;

    protected bool isFingerOnScreen;

    void Start()
    {
        // Half of the background width minus restrictValue, truncated: a width of 201 with
        // restrictValue 0 gives 100.
        MAX_DISTANCE = (int)((jsBackground.rectTransform.rect.width - restrictValue) / 2);
    }

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
        analogData = new AnalogData(v2_zero, v2_zero, false);
    }

    private Vector2 curPos;

    protected void Update()
    {
        // For example, an offset of (50, -100) with radius 100 gives (0.5, -1).
        curPos = new Vector2(transform.localPosition.x / MAX_DISTANCE, transform.localPosition.y / MAX_DISTANCE);
        if (analogData.axes != curPos)
        {
            analogData.deltaPosition = curPos - analogData.axes;
            analogData.axes = curPos;
        }
        else
        {
            analogData.deltaPosition = v2_zero;
        }

        if (OnAnalogstickValueChange != null)
            if (analogData.isActive || prevStatus)
            {
                // Being inactive here means this is the frame after Deactivate; clearing
                // prevStatus lets exactly one isActive-false event out.
                if (!analogData.isActive) prevStatus = analogData.isActive;
                OnAnalogstickValueChange(analogType, analogData);
            }
        if (analogData.isActive)
        {
            isFingerOnScreen = false;
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId == fingerId)
                {
                    isFingerOnScreen = true;
                    break;
                }
            }
            if (!isFingerOnScreen)
                Deactivate();
        }
    }

    /// <summary>
    /// Copying isActive into prevStatus before clearing it is what makes the next Update send that
    /// final event.
    /// </summary>
    protected void Deactivate()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        currPointerId = -1;
        prevStatus = analogData.isActive;
        analogData.isActive = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Only touches start a drag; otherwise, or for a second finger while one is claimed,
        // pointerDrag is cleared to refuse it.
        if (Input.touchCount > 0)
        {
            if (analogData.isActive && eventData.pointerId != fingerId)
            {
                eventData.pointerDrag = null;
                return;
            }
            eventData.pointerDrag = gameObject;
            prevStatus = analogData.isActive;
            analogData.isActive = true;
            fingerId = eventData.pointerId;
            currPointerId = eventData.pointerId;
            firstTouchPos = analogstick.rectTransform.position * Values.Instance.CanvasScale;
        }
        else eventData.pointerDrag = null;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount > 0)
        {
            // Touch indices shift as other fingers lift, so currPointerId is reset to the claimed
            // finger's current index.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (fingerId == Input.GetTouch(i).fingerId)
                {
                    currPointerId = i;
                    break;
                }
            }
        }
        if (analogData.isActive && currPointerId > -1 && Input.touchCount > currPointerId)
        {
            jsPos = Input.GetTouch(currPointerId).position * Values.Instance.CanvasScale - firstTouchPos;
            currDistance = Vector3.Distance(jsPos, Vector3.zero);
            if (currDistance <= MAX_DISTANCE)
                transform.localPosition = jsPos;
            else
            {
                // Atan only spans -90° to 90°, so for negative x both components are negated;
                // (-300, 0) with radius 100 lands at (-100, 0).
                float f = Mathf.Atan(jsPos.y / jsPos.x);
                if (jsPos.x < 0)
                    transform.localPosition = new Vector3(MAX_DISTANCE * -Mathf.Cos(f), MAX_DISTANCE * -Mathf.Sin(f), 0);
                else
                    transform.localPosition = new Vector3(MAX_DISTANCE * Mathf.Cos(f), MAX_DISTANCE * Mathf.Sin(f), 0);
            }
            transform.localScale = new Vector3(1.25f, 1.25f, 1);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (analogData.isActive)
        {
            Deactivate();
            eventData.pointerDrag = null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Non-negative ids are touches; AnalogField sets pointerEnter to this object before
        // calling in.
        if (eventData.pointerId > -1 && eventData.pointerDrag == null && eventData.pointerEnter == gameObject)
        {
            OnBeginDrag(eventData);
        }
    }
}
