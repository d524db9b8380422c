using UnityEngine;

/// <summary>
/// Holds the K1 animator on the last frame of a clip while enabled and rewinds the clip to the
/// start when disabled.
/// </summary>
public class AufDasEndeDerAnimationSpringen : MonoBehaviour
{
    K1SprungManagerHydrogen k1SprungManager;

    private Animator animator;

    public string animationName;
    public int layerIndex = 0;

    void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        if (k1SprungManager)
        {

            animator = k1SprungManager.animator;

            if (animator)
            {
                float timeToEnd = animator.GetCurrentAnimatorStateInfo(layerIndex).length;
                animator.Play(animationName, layerIndex, 0.99f);
            }
        }
        

    }

    private void Update()
    {
        // Repeated every frame so other scripts cannot move the layer away from the end pose; without
        // a K1SprungManagerHydrogen there is no animator and nothing is held.
        if (!animator) return;
        animator.SetLayerWeight(layerIndex, 1f); // Layer aktivieren
        float timeToEnd = animator.GetCurrentAnimatorStateInfo(layerIndex).length;
        animator.Play(animationName, layerIndex, 0.99f); // Animation an den letzten Frame setzen clipTimeInLayer
    }

    void OnDisable()
    {
        // Restarting from 0 lets the clip play from the beginning the next time.
        if (!animator) return;
        animator.Play(animationName, layerIndex, 0f); // Animation an den Anfang setzen


    }
}
