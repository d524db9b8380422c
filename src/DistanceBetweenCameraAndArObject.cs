using UnityEngine;

/// <summary>
/// Einblenden eines Gameobjektes und seiner Komponenten wenn Distanz unterschritten id bzw. Ausblenden wennn Distanz überschritten ist.
/// </summary>
public class DistanceBetweenCameraAndArObject : MonoBehaviour
{
    [Header("Player Informationen")]
    public PlayerData playerData;

    [Header("Distanz in Metern")]
    public float distanz;

    [Header("Gameobject Daten")]
    public DistanceBetweenCameraAndArObjectData[] objectData;

    /// <summary>
    /// Checked every frame for each entry. With einblenden set, the object shows while distanz is
    /// below the player's distance; without it, while distanz is above. At equal values it is
    /// hidden in both cases.
    /// </summary>
    void Update()
    {
        foreach (var data in objectData)
        {
            if (distanz < playerData.distanzZwischenKamaraUndArObjekt && data.einblenden)       //Einblenden wenn weiter weg als die Vorgabedistanz
            {
                data.gameObject.SetActive(true);
            }
            else if (distanz > playerData.distanzZwischenKamaraUndArObjekt && !data.einblenden)  //Einblenden wenn näher dran als die Vorgabedistanz
            {
                data.gameObject.SetActive(true);
            }
            else
            {
                data.gameObject.SetActive(false);
            }

        }
    }
}

[System.Serializable]
public class DistanceBetweenCameraAndArObjectData
{
    [Header("Gameobject")]
    public GameObject gameObject;

    [Header("Aktion wenn Distanz größer")]
    public bool einblenden = true;
}
