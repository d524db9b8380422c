/*
 * Switches on the first child of this object as soon as the component starts.
 */
using UnityEngine;

public class AnweisungFunktion : MonoBehaviour
{
    [Header("Ab wieviel Sekunden soll es eingeblendet werden")]
    private float sec = 1;

    GameObject childGameObject;

    void Start()
    {
        childGameObject = gameObject.transform.GetChild(0).gameObject;
        childGameObject.SetActive(true);
    }
}
