/*
 * Tracks whether the on-screen boost control is held, following only the first pointer that
 * pressed it. A pointerID of -2 means no pointer owns the control, and other pointers are ignored
 * until the owner is released or Reset runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Boost : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public bool isHeldDown;

    private int pointerID = -2;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(pointerID == -2)
        {
            pointerID = eventData.pointerId;
        }
        else
        {
            if(eventData.pointerId != pointerID)
            {
                return;
            }
        }

        isHeldDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerID)
        {
            return;
        }

        isHeldDown = false;

        pointerID = -2;
    }

    public void Reset()
    {
        isHeldDown = false;

        pointerID = -2;
    }
}
