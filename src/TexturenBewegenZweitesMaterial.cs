/*
 * Each physics step, scrolls the second material's main texture diagonally, with y always 0.2
 * ahead of x.
 */
using UnityEngine;

public class TexturenBewegenZweitesMaterial : MonoBehaviour
{
    public float spped;
    private float posX;
    public bool positiv = true;
    public bool yAchseVerwenden;

    // Use this for initialization
    void Start()
    {
        // The renderer needs at least two materials, and the start value comes from y.
        posX = GetComponent<SkinnedMeshRenderer>().materials[1].mainTextureOffset.y;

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

        // Example: posX 0.3 gives offset (0.3, 0.5).
        GetComponent<SkinnedMeshRenderer>().materials[1].mainTextureOffset = new Vector2(posX, posX + 0.2f);

    }
}
