using UnityEngine;
using System.Collections;

/// <summary>
/// This keeps speeding one clip up from 0 to 1 and slowing it back down, by changing the frame rate
/// of a copied clip.
/// </summary>
public class DirectAnimationSpeedLoop : MonoBehaviour
{
    public Animator animator; // Referenz auf den Animator des Modells
    public AnimationClip targetClip; // Die Animation, deren Geschwindigkeit geändert werden soll
    public float transitionDuration = 1f; // Dauer der Geschwindigkeitsänderung

    private AnimatorOverrideController overrideController;
    private AnimationClip originalClip;
    private float clipSpeed = 1f;

    void Start()
    {
        if (animator == null || targetClip == null)
        {
            Debug.LogError("Animator oder Target Clip ist nicht gesetzt.");
            return;
        }

        // Erstelle einen AnimatorOverrideController, um die Originalanimation zu überschreiben
        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        // The override replaces the controller for every user of this animator for the lifetime of
        // the object.
        animator.runtimeAnimatorController = overrideController;

        // Speichere die Originalanimation
        originalClip = overrideController[targetClip.name];

        // Starte die Coroutine für die Geschwindigkeitsanpassung
        StartCoroutine(LoopAnimationSpeed());
    }

    IEnumerator LoopAnimationSpeed()
    {
        while (true)
        {
            // Geschwindigkeit von 0 auf 1 erhöhen
            yield return StartCoroutine(ChangeClipSpeed(0f, 1f,transitionDuration));
            // Geschwindigkeit von 1 auf 0 verringern
            yield return StartCoroutine(ChangeClipSpeed(1f, 0f,transitionDuration));
        }
    }



    IEnumerator ChangeClipSpeed(float startSpeed, float endSpeed, float duration)
    {
        float elapsed = 0f;

        // Kontinuierliche Anpassung der Framerate während der Übergangszeit
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            // t goes past 1 on the last frame, but Lerp clamps it, so the speed stays between the
            // two end values.
            clipSpeed = Mathf.Lerp(startSpeed, endSpeed, t);

            // Erstelle eine geschwindigkeitsangepasste Kopie des Clips
            SetOverrideClip(CreateSpeedAdjustedClip(targetClip, clipSpeed));
            Debug.Log("clipSpeed " + clipSpeed);
            yield return null;
        }

        // Finale Anpassung nach dem Übergang
        clipSpeed = endSpeed;
        // The end speed is set exactly, because the loop may stop on a slightly different value.
        SetOverrideClip(CreateSpeedAdjustedClip(targetClip, clipSpeed));
    }

    AnimationClip CreateSpeedAdjustedClip(AnimationClip clip, float speed)
    {
        AnimationClip newClip = Instantiate(clip);
        newClip.frameRate = clip.frameRate * speed;
        return newClip;
    }

    // Puts the clip into the override slot and destroys the speed-adjusted copy it replaces.
    private void SetOverrideClip(AnimationClip clip)
    {
        AnimationClip previous = overrideController[targetClip.name];
        overrideController[targetClip.name] = clip;
        if (previous != null && previous != originalClip && previous != targetClip)
        {
            Destroy(previous);
        }
    }

    void OnDestroy()
    {
        if (overrideController != null && originalClip != null)
        {
            // When the object is destroyed, the saved original clip is put back into the override
            // slot.
            SetOverrideClip(originalClip);
        }
    }
}
