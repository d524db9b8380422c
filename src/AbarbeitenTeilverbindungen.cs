//Verbindung wird anhand der Gesamtverbndung abgearbeitet
[System.Serializable]
public class AbarbeitenTeilverbindungen{
    
    /// <summary>
    /// Work item for processing the connections of one partial connection, starting at startId.
    /// </summary>
    public string id;
    public string startId;

    [UnityEngine.Header("Verbindungen in der Teilverbindung")]
    public Verbindungen verbindungen;

}
