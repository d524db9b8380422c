/*
 * Scrolls the main texture of the renderer's material each physics step, along x or y, by spped
 * per second, forward or backward according to positiv.
 */
using UnityEngine;

public class TexturenBewegen : MonoBehaviour
{

    public float spped;
    private float posX;
    public bool positiv = true;
    public bool yAchseVerwenden;

    // Use this for initialization
    private void OnEnable()
    {
        // The start value always comes from the y offset, even when scrolling along x.
        posX = GetComponent<SkinnedMeshRenderer>().material.mainTextureOffset.y;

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
            GetComponent<SkinnedMeshRenderer>().material.mainTextureOffset = new Vector2(0, posX);
        }
        else
        {
            GetComponent<SkinnedMeshRenderer>().material.mainTextureOffset = new Vector2(posX, 0);
        }
        
    }
}
