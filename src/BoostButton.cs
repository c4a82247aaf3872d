/*
 * Reports through IsTouching whether a pointer is over the button: enter events set it and exit
 * events clear it, enabling clears it, and disabling sets it to true.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class BoostButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool isTouching;
    public bool IsTouching { get { return isTouching; } }

    public void OnPointerExit(PointerEventData eventData)
    {
        isTouching = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isTouching = true;
    }

    private void OnEnable()
    {
        isTouching = false;
    }

    private void OnDisable()
    {
        isTouching = true;
    }
}
