/*
 * Builds a background quad at runtime. It resets the main camera to the origin, parents this
 * object one unit in front of it, and gives it a mesh with green bottom and cyan top vertex
 * colours drawn with Sprites/Default.
 */
using UnityEngine;

public class GradientBg : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(0, 0, 1);
        transform.rotation = Quaternion.identity;
        Camera.main.transform.position = Vector3.zero;
        Camera.main.transform.rotation = Quaternion.identity;
        Camera.main.clearFlags = CameraClearFlags.SolidColor;
        transform.parent = Camera.main.transform; // make the object move with the camera rotation
        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();

        Material mat = new Material(Shader.Find("Sprites/Default"));
        // Queue 1000 is the Background range, below Geometry at 2000, so the quad draws first.
        mat.renderQueue = 1000;
        mat.color = Color.white;
        mr.material = mat;
        mr.enabled = true;

        Vector3[] vertices = new Vector3[4];
        // The quad spans 0 to 0.25 in x and y from the object origin, so its lower-left corner
        // sits on the camera axis.
        vertices[0] = new Vector3(0, 0, 0) * 0.25f;
        vertices[1] = new Vector3(1, 0, 0) * 0.25f;
        vertices[2] = new Vector3(1, 1, 0) * 0.25f;
        vertices[3] = new Vector3(0, 1, 0) * 0.25f;

        int[] indices = new int[6];
        indices[0] = 0;
        indices[1] = 1;
        indices[2] = 2;
        indices[3] = 2;
        indices[4] = 3;
        indices[5] = 0;


        mf.mesh.vertices = vertices;
        mf.mesh.triangles = indices;

        // The colours follow vertex order, bottom edge green and top edge cyan, which gives an
        // interpolated vertical gradient.
        Color[] colors = new Color[mf.mesh.vertices.Length];
        colors[0] = Color.green;
        colors[1] = Color.green;
        colors[2] = Color.cyan;
        colors[3] = Color.cyan;


        mf.mesh.colors = colors;
    }

}
