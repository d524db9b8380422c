/*
 * Flips an arrow button between up and down. Each press hides the image, then shows it again after
 * a configurable delay with the opposite sprite. Awake starts the button on the up arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldPfeilHochRunter : MonoBehaviour
{
    [Header("Pfeile verzögert anzeigen")]
    public float pfeilHochVerzoegertInSek = 1;
    public float pfeilRunterVerzoegertInSek = 1;

    [Header("Pfeile")]
    public Sprite pfeilHoch;
    public Sprite pfeilRunter;

    private Image buttonImage;
    void Awake()
    {
        buttonImage = GetComponent<Image>();
        buttonImage.sprite = pfeilHoch;
    }
    public void ButtonHoch()
    {
        buttonImage.gameObject.SetActive(false);
        Invoke("ImageHochVerzoegert", pfeilHochVerzoegertInSek);
    }

    public void ButtonRunter()
    {
        buttonImage.gameObject.SetActive(false);
        Invoke("ImageRunterVerzoegert", pfeilRunterVerzoegertInSek);
    }

    void ImageHochVerzoegert()
    {
        buttonImage.gameObject.SetActive(true);
        buttonImage.sprite = pfeilRunter;
        // Clears further pending calls of this method, so presses repeated within the delay
        // produce only one flip.
        CancelInvoke("ImageHochVerzoegert");
    }


    void ImageRunterVerzoegert()
    {
        buttonImage.gameObject.SetActive(true);
        buttonImage.sprite = pfeilHoch;
        CancelInvoke("ImageRunterVerzoegert");
    }
}
