/*
 * A UI component that passes every pointer down, up and drag event it receives straight to the
 * assigned CustomJoystick, which must be set before input arrives.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public CustomJoystick joystickMovement;

    public void OnPointerDown(PointerEventData eventData)
    {
        joystickMovement.OnPointerDown(eventData);
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        joystickMovement.OnPointerUp(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        joystickMovement.OnDrag(eventData);
    }
}
