/*
 * Serializable record holding an int id, a name and the aktiv flag, with no behavior.
 */
using System;
using UnityEngine;

[Serializable]

public class NavigationK6Marker {

    public int id;
    public string name;
    public bool aktiv;

}
