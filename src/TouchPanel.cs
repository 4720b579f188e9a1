/*
 * Splits touches on a panel: the first pointer down steers, and a second pointer signals boosting
 * while it is held. -2 marks a free slot, and any further pointers are ignored.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Vector2 inputDir = Vector2.zero;
    Vector2 halfSize;
    int pointerID_movement = -2;
    int pointerID_boost = -2;
    public bool isDraging;
    private void Start()
    {
        halfSize = GetComponent<RectTransform>().rect.size * 0.5f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerID_movement == -2)
        {
            isDraging = true;
            pointerID_movement = eventData.pointerId;
            // The direction is the screen position minus half the panel size. Example: a 1080x1920
            // panel touched at (800, 960) gives (260, 0).
            inputDir = eventData.position - halfSize;
        }
        else if (pointerID_boost == -2)
        {
            pointerID_boost = eventData.pointerId;
        }
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId == pointerID_movement)
        {
            isDraging = false;
            // inputDir keeps its last value after release. A boost finger that is still held stays
            // the boost, and the next new touch takes over movement.
            pointerID_movement = -2;
        }
        else if (eventData.pointerId == pointerID_boost)
        {
            pointerID_boost = -2;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId == pointerID_movement)
        {
            inputDir = eventData.position - halfSize;
        }
    }

    public Vector2 GetInputDirection()
    {
        return inputDir;
    }

    public bool GetIsBoosting()
    {
        return pointerID_boost != -2;
    }
}
