/*
 * Two serializable records nest: VerbindungenData holds VerbindungData entries, each holding
 * VerbraucherData entries, with a verbunden flag at both levels.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VerbindungData
{
    public string verbindungId;
    public bool verbunden;
    public VerbraucherData[] verbraucherDatas;
}
[System.Serializable]
public class VerbindungenData
{
    public string verbindung;
    public bool verbunden;
    public VerbindungData[] verbindungDatas;
}
