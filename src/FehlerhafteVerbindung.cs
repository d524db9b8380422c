/*
 * Serializable pair of plug ids, stecker1 and stecker2, naming the two ends of one connection.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

//------------------------------------ Verzweigungen --------------

[System.Serializable]
public class FehlerhafteVerbindung
{
    public string stecker1;
    public string stecker2;

}
