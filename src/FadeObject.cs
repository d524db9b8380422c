/*
 * Fades every material of the SkinnedMeshRenderer on this object from invisible to its original
 * colour each time the object is enabled. OnEnable records the original colours, switches each
 * material to alpha blending with depth writes off and alpha 0, then starts FadeTo. When the alpha
 * reaches 1, each material is switched back to opaque settings. OnDisable applies the opaque
 * settings as well, so a fade that is cut short does not leave the materials transparent.
 */
using System.Collections;
using UnityEngine;

public class FadeObject : MonoBehaviour
{
    public float duration = 1f;
    private SkinnedMeshRenderer objRenderer;
    private Material[] materials;
    private Color[] originalColors;

    void Awake()
    {
    }
    void OnEnable()
    {

        objRenderer = GetComponent<SkinnedMeshRenderer>();
        materials = objRenderer.materials; // Materialien des Renderers abrufen
        originalColors = new Color[materials.Length];

        for (int i = 0; i < materials.Length; i++)
        {
            // Recorded before the alpha is zeroed below; FadeTo and AufOpaqUmschalten rebuild
            // colours from these RGB values.
            originalColors[i] = materials[i].color;

            materials[i].SetFloat("_Cull",(float)UnityEngine.Rendering.CullMode.Back);
            materials[i].SetFloat("_Mode", 2); // Transparent
            materials[i].SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            materials[i].SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            materials[i].SetInt("_ZWrite", 0);
            materials[i].DisableKeyword("_ALPHATEST_ON");
            materials[i].EnableKeyword("_ALPHABLEND_ON");
            materials[i].DisableKeyword("_ALPHAPREMULTIPLY_ON");
            // Queue 3000 draws the materials with the transparent geometry while they fade.
            materials[i].renderQueue = 3000;
            materials[i].color = new Color(materials[i].color.r, materials[i].color.g, materials[i].color.b, 0);
        }
        FadeIn();
    }

    void OnDisable()
    {
        // Uses the arrays filled in OnEnable.
        for (int i = 0; i < materials.Length; i++)
        {
            AufOpaqUmschalten(i);
        }
    }

    private void FadeIn()
    {
        StartCoroutine(FadeTo(0, 1));
    }

    private void FadeOut()
    {
        StartCoroutine(FadeTo(1, 0));
    }

    private IEnumerator FadeTo(float fromAlpha, float toAlpha)
    {
        float elapsedTime = 0;
 
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps t, so once elapsedTime reaches duration the alpha is exactly toAlpha.
            // Example: duration 1 and elapsedTime 0.25 give 0.25 during a fade in.
            float newAlpha = Mathf.Lerp(fromAlpha, toAlpha, elapsedTime / duration);
            for (int i = 0; i < materials.Length; i++)
            {
                Color newColor = new Color(originalColors[i].r, originalColors[i].g, originalColors[i].b, newAlpha);
                materials[i].color = newColor;
                Debug.Log("Material " + materials[i].name + " newColor: " + newColor);
                // Equal to 1 only on the last frame of a fade in, which is when each material goes
                // back to opaque.
                if (newAlpha == 1)
                {
                    AufOpaqUmschalten(i);

                }
            }
            yield return null;
        }
    }

    void AufOpaqUmschalten(int id)
    {
        Color newColor = new Color(originalColors[id].r, originalColors[id].g, originalColors[id].b, 1);

        materials[id].color = newColor;

        materials[id].SetFloat("_Mode", 0);
        materials[id].SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        materials[id].SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
        materials[id].SetInt("_ZWrite", 1);
        // Alpha test is switched back on while alpha blending is switched off.
        materials[id].EnableKeyword("_ALPHATEST_ON");
        materials[id].DisableKeyword("_ALPHABLEND_ON");
        materials[id].DisableKeyword("_ALPHAPREMULTIPLY_ON");
        // -1 lets the shader's own render queue apply again.
        materials[id].renderQueue = -1;

    }
}
