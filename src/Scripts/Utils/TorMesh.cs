using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class TorMesh : MonoBehaviour
{
    [SerializeField]
    private float innerRadius = 0.8f;

    [SerializeField]
    private float outerRadius = 1f;

    [SerializeField]
    private int segmentsPerCircle = 64;

    [SerializeField]
    private float startAngle;

    [SerializeField]
    private float segmentAngle = 360f;

    private Mesh mesh;

    public float StartAngle
    {
        get { return startAngle; }
        set { startAngle = value; }
    }

    public float SegmentAngle
    {
        get { return segmentAngle; }
        set { segmentAngle = value; }
    }

    public void UpdateMesh()
    {
        int steps = Mathf.Max(1, Mathf.CeilToInt(segmentsPerCircle * Mathf.Abs(segmentAngle) / 360f));
        Vector3[] vertices = new Vector3[(steps + 1) * 2];
        int[] triangles = new int[steps * 6];
        for (int i = 0; i <= steps; i++)
        {
            float angle = (startAngle + segmentAngle * i / steps) * Mathf.Deg2Rad;
            Vector3 direction = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0f);
            vertices[i * 2] = direction * innerRadius;
            vertices[i * 2 + 1] = direction * outerRadius;
            if (i < steps)
            {
                int t = i * 6;
                triangles[t] = i * 2;
                triangles[t + 1] = i * 2 + 1;
                triangles[t + 2] = i * 2 + 3;
                triangles[t + 3] = i * 2;
                triangles[t + 4] = i * 2 + 3;
                triangles[t + 5] = i * 2 + 2;
            }
        }
        if (mesh == null)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;
        }
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
    }
}
