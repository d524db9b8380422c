// Engine stand-in for uGUI's EventTrigger: the component that lists pointer-event handlers in the inspector;
// the scripts name only the type.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour { }
}
