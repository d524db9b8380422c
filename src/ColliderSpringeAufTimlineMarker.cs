/*
 * Shows a hand hint on enable. A click hides it and, after verzeogerungStartTimelineInS seconds,
 * makes GameManagerModuleExtended jump the timeline to the marker named in springeAufMarker.
 * Without that manager in the scene the click has no effect.
 */
using Hydrogen;
using UnityEngine;
using UnityEngine.EventSystems;

public class ColliderSpringeAufTimlineMarker : MonoBehaviour, IPointerClickHandler
{
    public float verzeogerungStartTimelineInS;
    /// <summary>
    /// Passed unchanged to V_SpringAnMarkerTimeline when the delayed call runs.
    /// </summary>
    public string springeAufMarker = "";
    public string nameDerAnimation = "";
    public float verzeogerungAnimationTimelineInS;

    public GameObject handGo;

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
            // The manager is kept in a field because the delayed TimelineStarten reads it; the
            // string must match that method's name.
            Invoke("TimelineStarten", verzeogerungStartTimelineInS);
        }
    }

    void TimelineStarten()
    {
        gameManagerModuleExtended.V_SpringAnMarkerTimeline(springeAufMarker);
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
