/*
 * Deactivates the parent object, then sets this object's own active flag back on.
 */
using UnityEngine;

public class DialogboxOnDisable : MonoBehaviour
{

    public void GanzesObjektDeaktivieren()
    {
        transform.parent.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

}
