using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// This script shows how to manually set the function that maps physical hardware input to a UI Toolkit panel.
/// In this example, an off-screen UI is shown on a mesh, casting a UI cursor based on where a Raycast intersects it.
/// </summary>
public class IU_INputMapper : MonoBehaviour
{
    UIDocument uIDocument;

    /// <summary>
    /// The mapping is set on the panelSettings asset, so it applies to every UIDocument sharing
    /// that asset.
    /// </summary>
    void OnEnable()
    {
        MarkerData testMarkerData = new MarkerData();
        testMarkerData.markerName = "Ich bin ein Marker";
        testMarkerData.markerIdent = "Ich bin die Ident";
        testMarkerData.markerScene = "Ich bin die Szene";

        // Reference the UIDocument.
        uIDocument = GetComponent<UIDocument>();


        // Set the remapping function.
        // This will remap the input to the UI from screen space to panel space.

        uIDocument.panelSettings.SetScreenToPanelSpaceFunction((Vector2 screenPosition) =>
        {
            // Calculate position on the render texture.
            Vector2 panelPosition = new Vector2(float.NaN, float.NaN);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.magenta);

            RaycastHit hit;
            // Only colliders on the "UI" layer within 100 units count. textureCoord is filled only
            // for MeshCollider hits. NaN marks the pointer as outside the panel.
            if (Physics.Raycast(ray, out hit, 100, LayerMask.GetMask("UI")) == false)
            {
                return panelPosition; // If the raycast does not hit a collider, return an invalid value.
            }

            // Remap input to UI space.
            panelPosition = hit.textureCoord;
            panelPosition.y = 1.0f - panelPosition.y; // The UI panel is flipped compared to the source texture.
            // Example: UV (0.25, 0.4) on a 1024x512 texture gives (256, 307.2), since y = (1 -
            // 0.4) * 512.
            panelPosition.x *= uIDocument.panelSettings.targetTexture.width;
            panelPosition.y *= uIDocument.panelSettings.targetTexture.height;

            // Init cursor position (for debug visuals):
            var cursorElement = uIDocument.rootVisualElement.Q<VisualElement>("cursor");
            // The "cursor" element is optional; without it the position is still returned.
            if (cursorElement != null)
            {
                cursorElement.style.left = panelPosition.x;
                cursorElement.style.top = panelPosition.y;
            }

            return panelPosition;
        });

    }
}
