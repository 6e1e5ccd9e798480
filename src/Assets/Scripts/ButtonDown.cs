using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// buttonPressed stays true from pointer down on this object until pointer up.
/// </summary>
public class ButtonDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector] public bool buttonPressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }
}
