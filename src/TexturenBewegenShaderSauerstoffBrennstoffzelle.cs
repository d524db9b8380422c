/*
 * Scrolls the named texture property of the renderer's first material along x at speed per second,
 * after resetting x to 0.5 on each enable.
 */
using UnityEngine;

public class TexturenBewegenShaderSauerstoffBrennstoffzelle : MonoBehaviour
{
    public string texturePropertyName = "_H2";
    public float speed = 0.1f;
    private Material material;

    private void OnEnable()
    {
        // Index 0 is fixed, so the renderer needs at least one material.
        material = GetComponent<SkinnedMeshRenderer>().materials[0];
        Vector2 currentOffset = material.GetTextureOffset(texturePropertyName);
        currentOffset.x = 0.5f;
        material.SetTextureOffset(texturePropertyName, currentOffset);
    }

    void Update()
    {
        // Textur bewegen
        Vector2 currentOffset = material.GetTextureOffset(texturePropertyName);
        // Example: speed 0.1 at 50 fps adds 0.002 per frame.
        currentOffset.x += Time.deltaTime * speed;
        material.SetTextureOffset(texturePropertyName, currentOffset);
    }
}
