using UnityEngine;

public class SicherungMaterialWechsel : MonoBehaviour
{
    public string sicherungsId;

    //das Material auf die Sicherung setzten, welche von K1L2CollisonSicherung (Clickposition aufgerufen wird)
    public void WechselMaterial(Material neuesMaterial)
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // Needs at least two slots; any slots after the second are dropped.
        Material[] materials = new Material[2];
        materials[0] = neuesMaterial;
        //Die zweite bleibt gleich, weil da ja das Loch vom Sicherungseinsatz drin ist
        materials[1] = meshRenderer.materials[1];
        // The whole array must be reassigned, because the getter returns a copy.
        meshRenderer.materials = materials;
    }
}
