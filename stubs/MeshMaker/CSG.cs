// Stand-in for Mesh Maker's CSG (mesh booleans): no served package does mesh booleans, so the result is the target's mesh, uncut and unjoined, in the result object's space.
using UnityEngine;

namespace MeshMakerNamespace
{
    public partial class CSG
    {
        public enum Operation { Subtract, Union }

        public GameObject Target;
        public GameObject Brush;
        public Operation OperationType;
        public Material customMaterial;
        public bool useCustomMaterial;
        public bool hideGameObjects;
        public bool keepSubmeshes;

        GameObject m_Result;

        public GameObject CreateNewObject()
        {
            var go = new GameObject("CSG");
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>
        /// Puts the operation's mesh on newObject, with the custom material or the target's, and
        /// keeps newObject for the next Execute.
        /// </summary>
        public GameObject PerformCSG(GameObject newObject)
        {
            m_Result = newObject;
            MeshFilter filter = newObject.GetComponent<MeshFilter>() ?? newObject.AddComponent<MeshFilter>();
            filter.sharedMesh = Execute();
            Renderer targetRenderer = Target.GetComponent<Renderer>();
            Renderer renderer = newObject.GetComponent<MeshRenderer>() ?? newObject.AddComponent<MeshRenderer>();
            if (useCustomMaterial)
                renderer.sharedMaterial = customMaterial;
            else if (targetRenderer != null)
                renderer.sharedMaterials = targetRenderer.sharedMaterials;
            if (hideGameObjects)
            {
                Target.SetActive(false);
                Brush?.SetActive(false);
            }
            return newObject;
        }

        /// <summary>
        /// A new mesh each call: the target's mesh moved into the space of the last PerformCSG's
        /// object; its sub-meshes are merged unless keepSubmeshes is set.
        /// </summary>
        public Mesh Execute()
        {
            var mesh = new Mesh();
            Mesh source = Target.GetComponent<MeshFilter>()?.sharedMesh;
            if (source == null)
                return mesh;
            Matrix4x4 toResult = (m_Result != null ? m_Result.transform.worldToLocalMatrix : Matrix4x4.identity) * Target.transform.localToWorldMatrix;
            Vector3[] vertices = source.vertices;
            Vector3[] normals = source.normals;
            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = toResult.MultiplyPoint3x4(vertices[i]);
            for (int i = 0; i < normals.Length; i++)
                normals[i] = toResult.MultiplyVector(normals[i]).normalized;
            mesh.name = source.name;
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = source.uv;
            if (keepSubmeshes)
            {
                mesh.subMeshCount = source.subMeshCount;
                for (int i = 0; i < source.subMeshCount; i++)
                    mesh.SetTriangles(source.GetTriangles(i), i);
            }
            else
            {
                var triangles = new System.Collections.Generic.List<int>();
                for (int i = 0; i < source.subMeshCount; i++)
                    triangles.AddRange(source.GetTriangles(i));
                mesh.triangles = triangles.ToArray();
            }
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
