/*
 * Serializable container for the name, id, ident and scene of one marker.
 */
using UnityEngine;

[System.Serializable]
public class QuizStartenData
{
    public string markerName;
    public string markerId;
    public string markerIdent;
    public string markerScene;
}
