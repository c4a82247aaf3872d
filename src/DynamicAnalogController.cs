/*
 * A stick that jumps to where a touch begins in the left half and lower 60% of the screen by
 * moving its parent there, and hides the parent far off-screen when the claimed finger ends or is
 * canceled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DynamicAnalogController : AnalogController
{

    Vector2 touchPos;

    bool active;


    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            switch (Input.GetTouch(i).phase)
            {
                case TouchPhase.Began:
                    touchPos = Input.GetTouch(i).position;
                    if (touchPos.x < Screen.width / 2 && touchPos.y < Screen.height * 0.6f)
                    {
                        transform.parent.position = touchPos;
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:

                    if (Input.GetTouch(i).fingerId == FingerId)
                        transform.parent.position = new Vector3(10000, 10000, 10000);

                    break;
                default:
                    break;
            }
        }
        // This Update hides the base one, so it must be called explicitly.
        base.Update();
    }
}
