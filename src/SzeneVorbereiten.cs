/*
 * Hides the AR parent object in Awake so the scene starts with it inactive.
 */
using UnityEngine;

public class SzeneVorbereiten : MonoBehaviour
{
    [Header("Elternklasse der AR-Objekte")]
    public GameObject arObjects;

    private void Awake()
    {
        arObjects.SetActive(false);
    }
}
