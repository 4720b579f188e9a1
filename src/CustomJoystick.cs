using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick. Joystick passes its pointer events here; only the first pointer down steers
/// until it lifts.
/// </summary>
public class CustomJoystick : MonoBehaviour
{
    /// <summary>
    /// The stick's position is its centre in screen pixels, and half its width is its radius.
    /// </summary>
    public RectTransform stick;
    public RectTransform knob;

    public bool isDraging;

    /// <summary>
    /// -2 means no pointer is held, as in Boost.
    /// </summary>
    private int pointerID = -2;
    private Vector2 pointerPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerID != -2)
        {
            return;
        }

        pointerID = eventData.pointerId;
        pointerPosition = eventData.position;
        isDraging = true;
        GetInputDirection();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerID)
        {
            return;
        }

        pointerPosition = eventData.position;
        GetInputDirection();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerID)
        {
            return;
        }

        Reset();
    }

    /// <summary>
    /// The pointer's offset from the stick centre in radii, at most length 1. The knob is drawn
    /// there. A released stick gives zero.
    /// </summary>
    public Vector2 GetInputDirection()
    {
        Vector2 direction = Vector2.zero;
        float radius = stick.rect.width * 0.5f;

        if (isDraging && radius > 0)
        {
            Vector2 centre = stick.position;
            direction = (pointerPosition - centre) / radius;
            if (direction.magnitude > 1)
            {
                direction = direction.normalized;
            }
        }

        knob.anchoredPosition = direction * radius;
        return direction;
    }

    /// <summary>
    /// Releases the stick and centres the knob, for a pointer-up that never arrived.
    /// </summary>
    public void Reset()
    {
        isDraging = false;
        pointerID = -2;
        pointerPosition = Vector2.zero;
        knob.anchoredPosition = Vector2.zero;
    }
}
