/*
 * Vorlage is a serializable template record with an id, a name, plug and fuse strings, a preview
 * sprite and footer text; Vorlagen is a component that only holds an inspector-filled array of
 * them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Vorlage
{
    [Header("ID der Vorlage")]
    public string id;

    [Header("Name der Vorlage")]
    public string name;

    [Header("Stecker - Zeichenkette")]
    public string zeichenkette;

    [Header("Sicherungen - Zeichenkette")]
    public string sicherungen;

    [Header("Sprite Vorlage")]
    public Sprite spriteVorlage;

    [Header("Zeichnung Text Footer")]
    public string zeichnungTextFooter;
}   

public class Vorlagen : MonoBehaviour
{
    public Vorlage[] vorlagen;
}
