/*
 * Serializable pair of two plug IDs, stored as strings.
 */
using UnityEngine;


[System.Serializable]
public class SteckerVerbindung
{
    public string stecker1;
    public string stecker2;
}
