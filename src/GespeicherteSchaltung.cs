using System.Collections.Generic;

[System.Serializable]
public class GespeicherteSchaltung
{
    public string verbindungId; // z. B. "1" oder "2"
    /// <summary>
    /// A new instance starts with an empty list, not null.
    /// </summary>
    public List<EObject> eObjects = new List<EObject>(); // Liste der EObjects für diesen Kanal
}
