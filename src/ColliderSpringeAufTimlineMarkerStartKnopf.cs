/*
 * On click, jumps the timeline to a marker and, on its own delay, plays a button press. Blend
 * shape 0 goes from 0 to 100 over 0.4 s, the material's _Float property follows it, and
 * buttonPowerGo is visible during the press. OnEnable resets the blend shape, hides buttonPowerGo
 * and sets _Float to 0 so the press can play again.
 */
using Hydrogen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ColliderSpringeAufTimlineMarkerStartKnopf : MonoBehaviour, IPointerClickHandler
{
    public float verzeogerungStartTimelineInS;
    public string springeAufMarker = "";
    public string nameDerAnimation = "";
    public float verzeogerungAnimationTimelineInS;

    public GameObject handGo;
    public GameObject buttonPowerGo;

    private Material material;

    GameManagerModuleExtended gameManagerModuleExtended;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    int blendShapeIndex = 0;

    private void OnEnable()
    {
        handGo.SetActive(true);
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        buttonPowerGo.SetActive(false);

        // Reading .material gives this renderer its own material instance, so the _Float changes
        // do not reach other renderers that share the material.
        material = skinnedMeshRenderer.GetComponent<SkinnedMeshRenderer>().material;

        material.SetFloat("_Float", 0.0f);
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
        if (gameManagerModuleExtended)
        {
            handGo.SetActive(false);
            Invoke("TimelineStarten", verzeogerungStartTimelineInS);
            // The two delays are independent, so either call may run first.
            Invoke("AnimationStarten", verzeogerungAnimationTimelineInS);
        }
    }

    void TimelineStarten()
    {
        gameManagerModuleExtended.V_SpringAnMarkerTimeline(springeAufMarker);
    }

    void AnimationStarten()
    {
        StartCoroutine(ControlValues(blendShapeIndex, 0.4f));
    }

    public IEnumerator ControlValues(int index, float duration)
    {
        float currentValue1 = 0;
        // Example: a duration of 0.4 gives 250 weight units per second. At 60 frames per second
        // each frame adds about 4.2, and the loop ends after about 24 frames.
        float speed1 = 100f / duration;

        buttonPowerGo.SetActive(true);

        while (currentValue1 < 100)
        {
            currentValue1 += speed1 * Time.deltaTime;
            // Clamping makes the weight land exactly on 100, which ends the loop.
            currentValue1 = Mathf.Min(currentValue1, 100);
            skinnedMeshRenderer.SetBlendShapeWeight(index, currentValue1);
            
            if(currentValue1 <= 50)
            {
                // Maps weight 0..50 linearly onto 0..1, e.g. 25 gives 0.5.
                float originalValueMapping = currentValue1/50;
                material.SetFloat("_Float", originalValueMapping);
            }
           else
            {
                // Above 50 the value is weight / 1000 + 0.92, e.g. 60 gives 0.98 and 100 gives
                // 1.02.
                float originalValueMapping = currentValue1 / 1000f + 0.92f;
                material.SetFloat("_Float", originalValueMapping);
            }

            yield return null;
        }

        skinnedMeshRenderer.SetBlendShapeWeight(index, 100);
        buttonPowerGo.SetActive(false);
    }
}
