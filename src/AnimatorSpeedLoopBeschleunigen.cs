/*
 * Drives an Animator through an endless accelerate-and-brake cycle and keeps several scrolling
 * textures in step with its speed. OnEnable stops any earlier loop, sets the texture speeds to
 * zero and schedules AnimationStarten after verzoegerungInSek. AnimationStarten starts
 * LoopAnimationSpeed, which ramps animator.speed from 0 to 1 and back through
 * ChangeAnimationSpeed. Each ramp step copies the speed to the TexturenBewegen components and, if
 * a TexturenBewegenZweiShader exists, maps it to that component's delayInSec. OnDisable and
 * OnDestroy stop the loop and reset animator.speed to 1.
 */
using System.Collections;
using UnityEngine;

public class AnimatorSpeedLoopBeschleunigen : MonoBehaviour
{
    public float transitionDuration = 1f; // Duration for the transition
    public float transitionDurationBremsen = 1f; // Duration for the transition

    public float verzoegerungInSek;
    public TexturenBewegen strasseTexturenBewegen;

    public Animator animator; // Reference to your animator component
    public TexturenBewegen texturenBewegen1; // Reference to your texturenBewegen component
    public TexturenBewegen texturenBewegen2; // Reference to your texturenBewegen component
    float texturenBewegen1SpeedOrg;
    float texturenBewegen2SpeedOrg;

    private Coroutine corountineBeschleunigen;

    TexturenBewegenZweiShader texturenBewegenZweiShader;
    float texturenBewegenZweiShaderDelaySec = 0.1f;

    void OnEnable()
    {
        if (corountineBeschleunigen != null)
        {
            StopCoroutine(corountineBeschleunigen);
            corountineBeschleunigen = null;
        }

        texturenBewegenZweiShader = FindFirstObjectByType<TexturenBewegenZweiShader>();

        if (texturenBewegenZweiShader)
        {
           
            texturenBewegenZweiShaderDelaySec = texturenBewegenZweiShader.delayInSec;
        }


        //Texturen Aus
        strasseTexturenBewegen.spped = 0f;
        // These base speeds are fixed at 0.2 instead of being read from the components, so at
        // animator speed 0.5 both textures scroll at 0.1.
        texturenBewegen1SpeedOrg = 0.2f;
        texturenBewegen2SpeedOrg = 0.2f;
        texturenBewegen1.spped = 0f;
        texturenBewegen2.spped = 0f;

        // The textures stay still until this delay passes and the loop starts.
        Invoke("AnimationStarten", verzoegerungInSek);

    }
    void AnimationStarten()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>(); // Try to get the animator component if not assigned
        }

        corountineBeschleunigen = StartCoroutine(LoopAnimationSpeed());
    }

    /// <summary>
    /// Each pass waits for the acceleration ramp to finish before starting the braking ramp, so the
    /// two never overlap; only this outer coroutine is stored in corountineBeschleunigen.
    /// </summary>
    IEnumerator LoopAnimationSpeed()
    {

        while (true)
        {
            yield return StartCoroutine(ChangeAnimationSpeed(0f, 1f, transitionDuration));
            yield return StartCoroutine(ChangeAnimationSpeed(1f, 0f, transitionDurationBremsen));
        }
    }

    IEnumerator ChangeAnimationSpeed(float startSpeed, float endSpeed, float duration)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // t grows with real frame time, not with the 0.005 s wait, so a ramp lasts about
            // duration seconds; Lerp clamps t, so an overshoot past 1 still yields endSpeed.
            float t = elapsed / duration;

            animator.speed = Mathf.Lerp(startSpeed, endSpeed, t);

            texturenBewegen1.spped = animator.speed * texturenBewegen1SpeedOrg;
            texturenBewegen2.spped = animator.speed * texturenBewegen2SpeedOrg;
            // The street texture gets the raw speed minus 0.019, so at speed 0 its value is
            // -0.019.
            strasseTexturenBewegen.spped = animator.speed - 0.019f;

            if (texturenBewegenZweiShader)
            {
                // With input range 1 to 0: speed 1 maps to 0.1, speed 0.5 to 0.45 and speed 0 to
                // 0.8, so the delay grows as the animator slows.
                float newThreshold = MapValue(animator.speed, 1.0f, 0.0f, 0.1f, 0.8f);
                texturenBewegenZweiShader.delayInSec = newThreshold;
            }


            yield return new WaitForSeconds(0.005f);
        }

        // If duration is 0 or less the loop never runs, and this line alone sets the speed without
        // updating the textures.
        animator.speed = endSpeed; // Ensure final value is set
    }

    float MapValue(float value, float inputMin, float inputMax, float outputMin, float outputMax)
    {
        // Linear remap clamped to the output range; an inputMin above inputMax, as used above,
        // reverses the direction.
        return Mathf.Clamp((value - inputMin) / (inputMax - inputMin) * (outputMax - outputMin) + outputMin, outputMin, outputMax);
    }

    private void OnDisable()
    {
        Zurucksetzen();
    }
    private void OnDestroy()
    {
        Zurucksetzen();

    }
    void Zurucksetzen()
    {
        // Zurucksetzen runs from both OnDisable and OnDestroy, and after the first run the null
        // check skips the second StopCoroutine.
        if (corountineBeschleunigen != null)
        {
            StopCoroutine(corountineBeschleunigen);
            corountineBeschleunigen = null;
        }

        animator.speed = 1;
    }
}
