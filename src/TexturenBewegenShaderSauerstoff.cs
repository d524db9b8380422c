/*
 * Each physics step, moves the main texture offset of the material at index reihenfolge along x or
 * y by spped per second, with the sign set by positiv.
 */
using UnityEngine;

public class TexturenBewegenShaderSauerstoff : MonoBehaviour
{

    public float spped;
    private float posX;
    public bool positiv = true;
    public bool yAchseVerwenden;
    public int reihenfolge;

    // Use this for initialization
    private void OnEnable()
    {
        // reihenfolge must be a valid index into the materials array, and the start value is read
        // from y whatever the axis.
        posX = GetComponent<SkinnedMeshRenderer>().materials[reihenfolge].mainTextureOffset.y;

    }

    void FixedUpdate()
    {

        if (positiv)
        {
            posX += Time.deltaTime * spped;
        }
        else
        {
            posX -= Time.deltaTime * spped;
        }

        if (yAchseVerwenden)
        {
            // The axis that is not used is set to 0 on every step.
            GetComponent<SkinnedMeshRenderer>().materials[reihenfolge].mainTextureOffset = new Vector2(0, posX);
        }
        else
        {
            GetComponent<SkinnedMeshRenderer>().materials[reihenfolge].mainTextureOffset = new Vector2(posX, 0);
        }
        
    }
}
