/*
 * On enable, makes this object the target of the first active TargetIndicator found in the scene,
 * if there is one.
 */
using UnityEngine;

public class PfeilVerfolgung : MonoBehaviour
{
    private void OnEnable()
    {
        TargetIndicator PVerfolgung= UnityEngine.Object.FindFirstObjectByType<TargetIndicator>();
        if (PVerfolgung)
        {
           PVerfolgung.targetObject = this.gameObject.transform;
        }
    }
}
