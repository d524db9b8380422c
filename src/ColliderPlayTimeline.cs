/*
 * Shows a hand hint on enable. A click hides it and, after verzeogerungStartTimelineInS seconds,
 * starts the timeline through GameManagerModuleExtended. If no such manager exists, the click does
 * nothing and the hint stays visible.
 */
using Hydrogen;
using UnityEngine;
using UnityEngine.EventSystems;

public class ColliderPlayTimeline : MonoBehaviour, IPointerClickHandler
{
    public float verzeogerungStartTimelineInS;
    public string nameDerAnimation = "";
    public float verzeogerungAnimationTimelineInS;
    public GameObject handGo;
    /// <summary>
    /// Set on each click and read later by the delayed TimelineStarten.
    /// </summary>
    GameManagerModuleExtended gameManagerModuleExtended;

    private void OnEnable()
    {
        handGo.SetActive(true);
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
        if (gameManagerModuleExtended)
        {
            handGo.SetActive(false);
            // Invoke finds the method by its string name, so renaming TimelineStarten breaks the
            // delayed call without a compile error.
            Invoke("TimelineStarten", verzeogerungStartTimelineInS);
        }
    }

    void TimelineStarten()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }

    void AnimationStarten()
    {
        K1SprungManagerHydrogen k1Mensch = FindFirstObjectByType<K1SprungManagerHydrogen>();

        if (k1Mensch && nameDerAnimation != "")
        {
            k1Mensch.animator.SetTrigger(nameDerAnimation);
        }
    }
}
