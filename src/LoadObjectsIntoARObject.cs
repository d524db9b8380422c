using UnityEngine;

/// <summary>
/// Empties the scene's ARPlaceholder object and moves the AR_Objects root under it, so scene
/// content follows the AR placement.
/// </summary>
public class LoadObjectsIntoARObject : MonoBehaviour
{
    void Awake()
    {
        // Suche des ARPlaceholderObjekts
        GameObject arPlaceholderObject = GameObject.Find("ARPlaceholder");

        // alle Kindelemente vom ARPlaceholderObjekt löschen
        foreach (Transform arGameObject in arPlaceholderObject.transform)
        {
            // Destroy is deferred to the end of the frame, so changing the hierarchy during this
            // loop is fine. A missing ARPlaceholder throws here.
            Destroy(arGameObject.gameObject);
        }

        // Parent anlegen
        Transform parent = arPlaceholderObject.GetComponent<Transform>();

        // AR_Objects Szenen Ordner holen
        GameObject arObjects = GameObject.Find("AR_Objects");

        // AR-Ordner und KIndelementen an ARPlaceholderObjekt anhängen
        if (arObjects != null)
        {
            // SetParent keeps world position by default, so the content keeps its world pose
            // instead of taking on the placeholder offset.
            arObjects.transform.SetParent(parent);
        }
    }
}
