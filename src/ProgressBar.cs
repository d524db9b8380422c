/*
 * Fills a masked image in proportion to where current lies between minimum and maximum, and tints
 * the fill with color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    [Header("Minimum-Wert der Progress Bar")]
    public int minimum;
    [Header("Maximum-Wert der Progress Bar")]
    public int maximum;
    [Header("Aktueller Wert der Progress Bar")]
    public int current;

    [Header("Maske als Bild (GameObject Mask)")]
    public Image mask;

    [Header("Füllung als Bild (GameObject Fill)")]
    public Image fill;

    [Header("Farbe der Progress Bar")]
    public Color color;

    /// <summary>
    /// Redraws from current every frame; ChangeProgressBar stores its value in current, so it
    /// persists across frames.
    /// </summary>
    void Update()
    {
        GetCurrentFill(current);
    }

    /// <summary>
    /// Storing the value in current keeps Update from redrawing the old value on the next frame.
    /// </summary>
    public void ChangeProgressBar(int currentParam)
    {
        current = currentParam;
        GetCurrentFill(currentParam);
    }

    /// <summary>
    /// Example: minimum 0, maximum 200, current 50 gives 50/200 = 0.25. Current 250 gives 1.25,
    /// which Image.fillAmount clamps to 1. Equal minimum and maximum make the float division yield
    /// infinity or NaN.
    /// </summary>
    void GetCurrentFill(int currentParam)
    {
        float currentOffset = currentParam - minimum;
        float maximumOffset = maximum - minimum;
        float fillAmount = (float)currentOffset / (float)maximumOffset;
        mask.fillAmount = fillAmount;
        fill.color = color;
    }
}
