using UnityEngine;
public class BringToFrontUGUI : MonoBehaviour
{
    /// <summary>
    /// First sibling is drawn first in uGUI, so this element ends up behind its siblings.
    /// </summary>
    void OnEnable()
    {
        // Verschiebt das UI-Element an den Anfang der Hierarchie
        transform.SetAsFirstSibling();
    }
}
