/*
 * Editor-created asset holding one quiz: a version, an ID and an array of questions, each with its
 * own array of answers. An Antwort carries a correctness flag and also the image names, sizes and
 * positions of a drag object and its drop target, so the same answer shape is used for choice
 * questions and drag-and-drop questions. Nothing here checks how many answers are marked correct.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenuAttribute is the same Unity attribute as CreateAssetMenu, written with its full
/// name.
/// </summary>
[CreateAssetMenuAttribute(fileName = "QuizData", menuName = "Velrenia/Quiz Data")]
public class QuizData : ScriptableObject
{
    [Header("Version des Quizes")]
    public string quizVersion;

    [Header("Quize ID")]
    public string quizId;

    [Header("Frage")]
    public Frage[] fragen;
}

[System.Serializable]
public class Antwort
{
    [Header("Antwort")]
    public string antwortId;
    public string antwortIdent;
    public string antwort;
    public bool richtigeAntwort;

    [Header("Antworten DragAndDrop ------------------------------------------------------------------------------------------------------------")]
    [Header("DragAndDrop Objekt")]
    public string dragObjectImage;
    public float dragObjectWidth;
    public float dragObjectHeight;
    public float dragObjectPosX;
    public float dragObjectPosY;

    [Header("DragAndDrop Platzierung")]
    public string placeObjectImage;
    public float placeObjectWidth;
    public float placeObjectHeight;
    public float placeObjectPosX;
    public float placeObjectPosY;
}

[System.Serializable]
public class Frage
{
    [Header("Informationen zu der Frage")]
    public string frageText;
    public string frageId;
    public int punkte;

    [Header("Zeitlimit mit der Schwierigkeitsstufe Mittel (1)")]
    public int zeitLimit;

    /// <summary>
    /// Stored as a float, so the code 001010001 becomes 1010001. A float holds whole numbers
    /// exactly only up to 16777216, so longer codes are rounded.
    /// </summary>
    [Header("Position innerhalb der Schulung (Modul Lernmodul Marker z.B. 001010001 = 1 Modul 01 Lernmodul 001 Marker)")]
    public float fragePosition;

    [Header("Lückentext mit Platzhalter z.B. {Platzhalter}")]
    public string gapText;
    public int typFrage;

    [Header("Frage mit Bild")]
    public string frageBildName;

    [Header("Antworten ------------------------------------------------------------------------------------------------------------")]
    public Antwort[] antwort;
}
