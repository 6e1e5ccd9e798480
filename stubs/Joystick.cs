// Stand-in for the Joystick Pack's Joystick (outside code): Horizontal follows a pointer pressed and dragged
// on it, -1..1 over a 100-pixel reach from the joystick's centre, and goes back to 0 once released.
// Written from PlayerMovement's use; not the package's code.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    const float Reach = 100;

    public float Horizontal { get; private set; }

    public void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
        => Horizontal = Mathf.Clamp((eventData.position.x - transform.position.x) / Reach, -1, 1);

    public void OnPointerUp(PointerEventData eventData) => Horizontal = 0;
}
