/*
 * Editor-created asset that stores four strings for the app: a client ID, a section ID, and a
 * level version and a quiz version.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AppInfo", menuName = "Velrenia/App Info")]
public class AppInfo : ScriptableObject
{
    [Header("ID der Handwerkskammer")]
    public string client_id;

    [Header("Bereich (Welchen Bereich betrifft diese App z.B. Zahntechnik)")]
    public string section_id;

    [Header("Level-Verison")]
    public string level_version;

    [Header("Quiz-Verison")]
    public string quiz_version;
}
