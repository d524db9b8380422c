/*
 * Resets a blend shape weight to 0 on enable. On disable it asks the first
 * IonenfilterKennenlernenKlickPlusbox found to close, which animates only if its filter is open.
 */
using UnityEngine;

public class IonenfilterEinfahren : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex = 0;

    void OnEnable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
    }
    
    void OnDisable()
    {
        IonenfilterKennenlernenKlickPlusbox ionenfilterKennenlernen =
            FindFirstObjectByType<IonenfilterKennenlernenKlickPlusbox>();
        
        if (ionenfilterKennenlernen)
        {
            ionenfilterKennenlernen.Luftfilterschliessen();
        }
    }
}
