/*
 * Start replaces the mesh's UVs with each vertex's local x and y position, a flat projection onto
 * the XY plane.
 */
using UnityEngine;

public class CSUV : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;

        Vector3[] vertices = mesh.vertices;

        Vector2[] uvs = new Vector2[vertices.Length];

        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
        }
        mesh.uv = uvs;
    }
}
