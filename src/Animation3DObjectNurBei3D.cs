using UnityEngine;
using UnityEngine.XR.ARFoundation;
using Hydrogen;

public class Animation3DObjectNurBei3D : MonoBehaviour
{
    void Awake()
    {
        //Disable Animation
        GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Requires an AR3DManagerHydrogen in the scene; the Animator plays only in 3D.
    /// </summary>
    void OnEnable()
    {
        if (FindAnyObjectByType<AR3DManagerHydrogen>().IstARAktiv())
        {
            GetComponent<Animator>().enabled = false;
        }
        else //3D Scene
        {
            GetComponent<Animator>().enabled = true;
        }
    }
}
