using UnityEngine;


/// <summary>
/// Each time the object is enabled, tells the assigned K1SprungManager to make
/// aktuellePositionSzene the current menu position.
/// </summary>
public class ObjeltAktivSetzteAktuellePosition : MonoBehaviour
{
    [Header("K1SprungManager")]
    public K1SprungManager sprungManager;

    [Header("Aktuelle Position")]
    public int aktuellePositionSzene;

    void OnEnable()
    {
        sprungManager.PositionNeuSetzten(aktuellePositionSzene);
    }
}
