/*
 * On enable, activates every object in gosEinblenden if an AR3DManagerHydrogen exists; it never
 * deactivates them.
 */
using Hydrogen;
using TMPro;
using UnityEngine;

public class WennARDannDasZeigen : MonoBehaviour
{
    private AR3DManagerHydrogen aR3DManager;

    public GameObject[] gosEinblenden;



    private void OnEnable()
    {
        aR3DManager = FindAnyObjectByType<AR3DManagerHydrogen>();

        if (aR3DManager)
        {
            foreach (var item in gosEinblenden)
            {
                item.SetActive(true);
            }
        }
    }
}
