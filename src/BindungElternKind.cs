using UnityEngine;

//Die Position und Rotation des Eltern GameObject wird imer auf das Transform des Kindes GameObjekt übertragen.
public class BindungElternKind : MonoBehaviour
{
    public GameObject targetAuto;
    /// <summary>
    /// Copies only position and rotation, never scale, and keeps the last pose while the target is
    /// inactive.
    /// </summary>
    void Update()
    {
        if (targetAuto.activeInHierarchy)
        {
            this.transform.position = targetAuto.transform.position;
            this.transform.rotation = targetAuto.transform.rotation;
        }
    }
}
