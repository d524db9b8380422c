/*
 * Looks up the scene's K1SprungManagerHydrogen each time the component is enabled.
 */
using UnityEngine;

public class AufgabenblattStarten : MonoBehaviour
{
    [SerializeField]
    private int aufgebenblatt;

    void OnEnable()
    {
        K1SprungManagerHydrogen k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        if (k1SprungManager)
        {

        }
    }

}
