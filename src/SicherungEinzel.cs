/*
 * Serializable record of one single fuse: its ID, current rating, input and output IDs, and a
 * linked GameObject.
 */
using UnityEngine;


[System.Serializable]
public class SicherungEinzel
{
    [Header("sicherungId")]
    public string sicherungId;
    [Header("Stromstärke")]
    public float stromstaerke;
    [Header("idEingang")]
    public string idEingang;
    [Header("idAusgang")]
    public string idAusgang;
    [Header("Sicherung GO")]
    public GameObject gameObject;

}
