/*
 * Component whose ChangeMaterial puts a given material on this object's MeshRenderer. It also
 * exposes a target object, a material and two selection flags.
 */
using UnityEngine;

public class RichtigeAuswahl : MonoBehaviour
{
    public GameObject colliderZiel;

    public Material material;

    public bool zahnAusgewaehlt;
    public bool positionAusgewaehlt;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeMaterial(Material m, int index)
    {
        // GetComponent looks up the renderer on every call and returns null if the object has no
        // MeshRenderer.
        GetComponent<MeshRenderer>().material = m;
    }
}
