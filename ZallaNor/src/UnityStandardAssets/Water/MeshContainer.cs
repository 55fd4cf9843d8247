/*
 * Holds copies of a mesh's vertex and normal arrays so callers can edit them, then writes both
 * back to the mesh when Update is called.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class MeshContainer
    {
        public Mesh mesh;
        public Vector3[] vertices;
        public Vector3[] normals;

        public MeshContainer(Mesh m)
        {
            mesh = m;
            vertices = m.vertices;
            normals = m.normals;
        }

        public void Update()
        {
            mesh.vertices = vertices;
            mesh.normals = normals;
        }
    }
}
