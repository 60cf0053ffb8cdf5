using UnityEngine;

public class tmTextureRenderBase : MonoBehaviour
{
    public Mesh Mesh
    {
        get
        {
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            return meshFilter != null ? meshFilter.sharedMesh : null;
        }
    }
}
