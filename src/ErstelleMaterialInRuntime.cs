/*
 * Tints this object with its own lit material at start; each pointer click toggles the panel held
 * by the linked layer component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ErstelleMaterialInRuntime : MonoBehaviour, IPointerClickHandler
{
    public Color color;
    public TestNachverfolgungLayer testNachverfolgungLayer;
    void Start()
    {
        // A fresh material per object keeps the tint from spreading to renderers that share a
        // material.
        GetComponent<Renderer>().material = new Material(Shader.Find("Universal Render Pipeline/Lit"));
        GetComponent<Renderer>().material.color = color;
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (testNachverfolgungLayer.bgGo.activeInHierarchy == true)
        {
            testNachverfolgungLayer.bgGo.SetActive(false);
        }
        else
        {
            testNachverfolgungLayer.bgGo.SetActive(true);
        }
    }
}
