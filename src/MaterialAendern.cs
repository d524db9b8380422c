/*
 * Swaps the materials on this object's skinned mesh between an opaque and a transparent set.
 * zustandMaterial tracks which set is applied: 0 for opaque, which is the start value, and 1 for
 * transparent. AendernMaterial toggles between the two but only switches to transparent while AR
 * is active, whereas switching back to opaque works in either mode. AendernMaterialManuel applies
 * the requested state and does nothing if that state is already set.
 */
using UnityEngine;
using Hydrogen;

public class MaterialAendern : MonoBehaviour
{
    private AR3DManagerHydrogen aR3DManager;
    
   

    [Header("Material Opaq")]
    [SerializeField]
    private Material[] materialOpaqs; //Transparenz schalten, muss Dein und Auschalten müssen sodass die Materialien Transparent oder Opaq sind. In der Szene Editor das jenigen Objekte HighlightEffekt Objekte anhaken. 

    [Header("Material Transparent")]
    [SerializeField]
    private Material[] materialTransparents;

    private int zustandMaterial;

    private SkinnedMeshRenderer skinnedMeshRenderer;

    private void Awake()
    {

        aR3DManager = FindAnyObjectByType<AR3DManagerHydrogen>();

        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
    }
    public void AendernMaterial()
    {

        if(materialOpaqs == null || materialTransparents == null)
        {
            return;
        }

        if (aR3DManager.IstARAktiv() && zustandMaterial == 0)
        {
         MaterialTranparentAendern();
         zustandMaterial = 1;
        }
        else if (zustandMaterial == 1)
        {
            MaterialOpaqAendern();
            zustandMaterial = 0;
        }
    }

    public void AendernMaterialManuel(int zustandParameter)
    {
        if (zustandParameter == 0 && zustandMaterial == 1)
        {
            MaterialOpaqAendern();
            zustandMaterial = 0;
        }
        else if (zustandParameter == 1 && zustandMaterial == 0)
        {
            MaterialTranparentAendern();
            zustandMaterial = 1;
        }
    }

    private void MaterialOpaqAendern()
    {
        MaterialErsetzten(materialOpaqs);
    }

    private void MaterialTranparentAendern()
    {
        MaterialErsetzten(materialTransparents);
    }

    private void MaterialErsetzten(Material[] newMaterials)
    {
       
        // Slots are replaced one by one, and a slot keeps its material when the new array is
        // shorter or holds null at that index. For example, with three slots and the array {A,
        // null}, only slot 0 changes.
        if (skinnedMeshRenderer != null && newMaterials.Length > 0)
        {
            Material[] currentMaterials = skinnedMeshRenderer.materials;

            for (int i = 0; i < currentMaterials.Length; i++)
            {
                if (i < newMaterials.Length && newMaterials[i] != null)
                {
                    currentMaterials[i] = newMaterials[i];
                }
            }

            // The getter returns an array, so the edited array has to be assigned back before the
            // renderer shows the change.
            skinnedMeshRenderer.materials = currentMaterials;


        }
        else
        {
            Debug.LogWarning("SkinnedMeshRenderer oder neues Material-Array ist nicht gesetzt.");
        }
    }
}
