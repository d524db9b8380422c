// Stand-in for the Joystick Pack's base class: an on-screen stick whose handle follows the pointer within the
// background's radius; Horizontal and Vertical read its deflection (-1..1). There is no canvas layout here, so
// a screen point is taken as a position in the joystick's own rect, offset by that rect's anchoredPosition.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] protected RectTransform background;
    [SerializeField] protected RectTransform handle;
    [SerializeField] float handleRange = 1f;
    [SerializeField] float deadZone = 0f;
    // True while a pointer holds the stick.
    public bool wurdeGedruckt;
    Vector2 input = Vector2.zero;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    protected virtual void Start()
    {
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        wurdeGedruckt = true;
        OnDrag(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2f;
        Vector2 offset = ScreenPointToAnchoredPosition(eventData.position) - background.anchoredPosition;
        input = new Vector2(offset.x / radius.x, offset.y / radius.y);
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius * handleRange;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        wurdeGedruckt = false;
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    // Inside the dead zone the stick reads nothing; beyond the background's edge it reads the direction alone.
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude <= deadZone) input = Vector2.zero;
        else if (magnitude > 1f) input = normalised;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        var rect = transform as RectTransform;
        return rect != null ? screenPosition - rect.anchoredPosition : screenPosition;
    }
}

public class VariableJoystick : Joystick { }
