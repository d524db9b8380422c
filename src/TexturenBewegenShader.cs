/*
 * Scrolls the named texture property (default "_H2") along x at speed per second, and each enable
 * first resets x to 0.5.
 */
using UnityEngine;

public class TexturenBewegenShader : MonoBehaviour
{
    public string texturePropertyName = "_H2";
    public float speed = 0.1f;
    private Material material;

    private void OnEnable()
    {
        material = GetComponent<SkinnedMeshRenderer>().material;
        Vector2 currentOffset = material.GetTextureOffset(texturePropertyName);
        // Only x is reset; the stored y offset is written back unchanged.
        currentOffset.x = 0.5f;
        material.SetTextureOffset(texturePropertyName, currentOffset);
    }

    void Update()
    {
        // Textur bewegen
        Vector2 currentOffset = material.GetTextureOffset(texturePropertyName);
        // Example: speed 0.1 at 60 fps adds about 0.0017 per frame.
        currentOffset.x += Time.deltaTime * speed;
        material.SetTextureOffset(texturePropertyName, currentOffset);
    }
}
