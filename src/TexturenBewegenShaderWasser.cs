/*
 * Each physics step, moves the main texture offset of the material at index reihenfolge along x or
 * y by spped per second, in the direction chosen by positiv.
 */
using UnityEngine;

public class TexturenBewegenShaderWasser : MonoBehaviour
{

    public float spped;
    private float posX;
    public bool positiv = true;
    public bool yAchseVerwenden;
    public int reihenfolge;

    // Use this for initialization
    private void OnEnable()
    {
        // reihenfolge must index an existing material, and the start value is taken from y even
        // when x is the scrolling axis.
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
            // The unused axis is written as 0 on every step.
            GetComponent<SkinnedMeshRenderer>().materials[reihenfolge].mainTextureOffset = new Vector2(0, posX);
        }
        else
        {
            GetComponent<SkinnedMeshRenderer>().materials[reihenfolge].mainTextureOffset = new Vector2(posX, 0);
        }
    }
}
