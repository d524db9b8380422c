/*
 * Stores a marker's name, identifiers, scene and whether it may be clicked.
 */
using UnityEngine;

[System.Serializable]
public class MarkerData : MonoBehaviour
{
    public string markerName;
    public string markerId;
    public string markerIdent;
    public string markerScene;
    public bool kannAngeklicktWerden;
}
