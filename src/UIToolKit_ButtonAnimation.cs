/*
 * Pulses a UI Toolkit element by toggling the USS class "enlarged" every 1.5 seconds while the
 * component is enabled. AnimatedQuizButton and AnimatedWeiterButton differ only in the element
 * name they query from the UIDocument root. OnEnable looks up the element and starts the toggle
 * coroutine. OnDisable removes the class so the element falls back to its normal style, then stops
 * the coroutine. The enlarged look comes from whatever USS rule targets that class.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class AnimatedQuizButton : MonoBehaviour
{
    public UIDocument uiDocument;
    private VisualElement animatedButton;
    /// <summary>
    /// This flag is not reset on enable, so if it was true at disable time, the next cycle first
    /// removes the already-removed class and the first visible pulse comes 1.5 s later.
    /// </summary>
    private bool isEnlarged = false;
    private Coroutine animationCoroutine;

    void OnEnable()
    {
        VisualElement root = uiDocument.rootVisualElement;
        animatedButton = root.Q<VisualElement>("QuizStartenButton");
        animationCoroutine = StartCoroutine(ToggleSizeAndColor());
    }

    private void OnDisable()
    {
        if (animationCoroutine != null)
        {
            // Removing the class before stopping keeps the element from staying enlarged while
            // disabled.
            animatedButton.RemoveFromClassList("enlarged");
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }
    System.Collections.IEnumerator ToggleSizeAndColor()
    {
        while (true)
        {
            // Toggling the stored flag, rather than checking the class list, means the element's
            // current classes are never read.
            isEnlarged = !isEnlarged;
            if (isEnlarged)
            {
                animatedButton.AddToClassList("enlarged");
            }
            else
            {
                animatedButton.RemoveFromClassList("enlarged");
            }
            yield return new WaitForSeconds(1.5f);
        }
    }
}
/// <summary>
/// Runs the same cycle as AnimatedQuizButton on the element named WeiterButtonContainer, with its
/// own flag and coroutine.
/// </summary>
public class AnimatedWeiterButton : MonoBehaviour
{
    public UIDocument uiDocument;
    private VisualElement animatedButton;
    private bool isEnlarged = false;
    private Coroutine animationCoroutine;

    void OnEnable()
    {
        VisualElement root = uiDocument.rootVisualElement;
        animatedButton = root.Q<VisualElement>("WeiterButtonContainer");
        animationCoroutine = StartCoroutine(ToggleSizeAndColor());
    }

    private void OnDisable()
    {
        if (animationCoroutine != null)
        {
            // This removal also runs before the stop, so a disable during the enlarged phase
            // leaves the container at its normal size.
            animatedButton.RemoveFromClassList("enlarged");
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }
    System.Collections.IEnumerator ToggleSizeAndColor()
    {
        while (true)
        {
            isEnlarged = !isEnlarged;
            if (isEnlarged)
            {
                animatedButton.AddToClassList("enlarged");
            }
            else
            {
                animatedButton.RemoveFromClassList("enlarged");
            }
            yield return new WaitForSeconds(1.5f);
        }
    }
}
