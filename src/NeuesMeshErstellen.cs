/*
 * Copies the shared mesh's vertices, triangles, normals and UVs into a new Mesh with a random name
 * suffix and assigns that copy to both MeshFilter and MeshCollider, so renderer and collider use
 * one instance separate from the shared asset.
 */
using UnityEngine;

//Colider neu setzten
public class NeuesMeshErstellen : MonoBehaviour
{
    void Awake()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        Mesh mesh = filter.sharedMesh;
        Mesh clone = new Mesh();

        clone.name = "clone"+VelreniaHelpers.CreateRandomString(10);

        clone.vertices = mesh.vertices;
        clone.triangles = mesh.triangles;
        clone.normals = mesh.normals;
        clone.uv = mesh.uv;

        filter.mesh = clone;
        GetComponent<MeshCollider>().sharedMesh = clone;
    }
}
