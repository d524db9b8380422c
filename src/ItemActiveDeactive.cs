/*
 * Switches a button between an active and an inactive look by swapping the icon sprite and the
 * button image colour. Nothing changes until Activate or Deactivate is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemActiveDeactive : MonoBehaviour
{
    [Header("Icon für Aktiviert")]
    public Sprite activeSprite;
    
    [Header("Icon für Inaktiv")]
    public Sprite inactiveSprite;

    [Header("Icon")]
    public Image imageIcon;

    [Header("Image Komponente des Buttons")]
    public Image buttonImage;

    [Header("Farben aktiv/deaktiv")]
    public Color colorAktiv;
    public Color colorDeaktiv;
    
    void Start()
    {
        
    }

    public void Activate()
    {
        imageIcon.sprite = activeSprite;
        buttonImage.color = colorAktiv;
    }

    public void Deactivate()
    {
        imageIcon.sprite = inactiveSprite;
        buttonImage.color = colorDeaktiv;
    }
}
