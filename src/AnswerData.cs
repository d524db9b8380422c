/*
 * Holds an answer's ID and whether it counts as correct.
 */
using UnityEngine;

[System.Serializable]
public class AnswerData : MonoBehaviour
{
    [Header("Antwort ID")]
    public string answerId;

    [Header("Antwort Richtig")]
    public bool richtigeAntwort;
}
