/// <summary>
/// Serializable record holding only a connection identifier, for saving.
/// </summary>
[System.Serializable]
public class GespeicherteVerbindungData
{
    public string verbindungId; // z.B. "1" oder "2"
}
