/*
 * On enable, sets the weight of the animator layer "Auto_beschleunigen" on K1SprungManagerHydrogen
 * to 0, but only if such a manager exists.
 */
using Hydrogen;
using UnityEngine;

public class FahrzeugSteht : MonoBehaviour
{
    void OnEnable()
    {
        K1SprungManagerHydrogen k1Test = FindFirstObjectByType<K1SprungManagerHydrogen>();
        if (k1Test)
        {
            int layerIndexBeschleunigung = k1Test.animator.GetLayerIndex("Auto_beschleunigen");

            k1Test.animator.SetLayerWeight(layerIndexBeschleunigung, 0);
        }
    }

}
