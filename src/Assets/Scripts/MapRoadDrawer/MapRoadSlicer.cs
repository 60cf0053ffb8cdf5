/*
 * Cuts a copy of a source mesh against a plane and keeps only the triangles, or parts of
 * triangles, on one side of it. OnSlice runs from Update and OnValidate and rebuilds the slice
 * only while isDirty is set. It derives the plane normal and calls Slice, which rebuilds
 * currentMesh from OriginalMesh. Triangles fully on the kept side are copied whole. Triangles that
 * straddle the plane are clipped at the crossing points found by RayPoint, with UVs and normals
 * interpolated by the same fraction. Every output triangle gets three new vertices, so the output
 * index list simply counts 0, 1, 2 and so on.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Start and end angle pair, serializable so it can be edited in the inspector.
/// </summary>
[System.Serializable]
public struct RoadAngles
{
    public float startAngle;
    public float endAngle;

    public RoadAngles(float s, float e)
    {
        startAngle = s;
        endAngle = e;
    }
}

/// <summary>
/// Update also runs in the editor, so the slice is rebuilt and previewed without entering play
/// mode.
/// </summary>
[ExecuteInEditMode]
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MapRoadSlicer : MonoBehaviour
{
    /// <summary>
    /// Scratch record for one triangle corner: its vertex index and whether it lies on the kept
    /// side of the plane.
    /// </summary>
    private struct IndexTest
    {
        public int Index;
        public bool IsGood;
        
    }
    #region member data
    [SerializeField]
    private Mesh OriginalMesh;
    /// <summary>
    /// Flips which side is kept: false keeps vertices on the side the normal points to, true keeps
    /// the other side.
    /// </summary>
    [SerializeField]
    private bool Side;
    [SerializeField]
    private Vector3 SliceNormal;
    
    [SerializeField]
    private Vector3 SlicePosition;
    [SerializeField]
    private float angle;

    [SerializeField]
    private bool sliceByXandZ;
    [SerializeField]
    private bool sliceByYandZ;

    [SerializeField]
    private RoadType type;
    
    [SerializeField]
    private bool isForward;

    /// <summary>
    /// Mesh that receives the sliced result and is assigned to the MeshFilter by Clear.
    /// </summary>
    private Mesh currentMesh;
    private List<Vector3> newVertices = new List<Vector3>();
    private List<Vector2> newUVs = new List<Vector2>();
    private List<Vector3> newNormals = new List<Vector3>();
    private List<int> newTriangles = new List<int>();

    /// <summary>
    /// Per-triangle scratch state shared between Slice and AddPoint; goodIndex and failIndex hold
    /// the last kept and last dropped corner seen.
    /// </summary>
    private int goodCount;
    private int failIndex;
    private int goodIndex;
    /// <summary>
    /// Next output vertex index; AddPoint and the whole-triangle copy both post-increment it.
    /// </summary>
    private int currentIndex;
    
    private IndexTest[] indexTest = new IndexTest[3];
    private Plane localPLane = new Plane();
    /// <summary>
    /// Starts true so the first OnSlice call builds the slice.
    /// </summary>
    private bool isDirty = true;
    #endregion

    #region properties
    public float Angle
    {
        get
        {
            return angle;
        }
        set
        {
            angle = value;
            // Marks the slice for rebuilding on the next OnSlice call, from Update or OnValidate.
            isDirty = true;
        }
    }

    public bool CanUpdateSlice { get; set; }

    public RoadType Type
    {
        get
        {
            return type;
        }
    }

    public Mesh CurrentMesh
    {
        get
        {
            return currentMesh;
        }
    }
    
    public bool IsForward
    {
        get
        {
            return isForward;
        }
    }

    #endregion
    



    
    #region unity lifecycle
    void OnEnable()
    {
        currentMesh = new Mesh();
    }
    void OnDisable()
	{
	}
    
    void OnDestroy()
    {
    }
    
    public void OnValidate()
    {
        OnSlice();
    }

    void Update()
    {
        OnSlice();
    }
    #endregion

    #region public

    public void Clear()
    {
        // With no working mesh or no source, the MeshFilter's current shared mesh is reused as the
        // target, and MarkDynamic flags it for frequent updates.
        if(currentMesh == null || OriginalMesh == null)
        {
            currentMesh = GetComponent<MeshFilter>().sharedMesh;
            currentMesh.MarkDynamic();
        }

        // Triangles are emptied before vertices so the index list never points past a shorter
        // vertex array.
        currentMesh.triangles = new int[0];
        currentMesh.vertices = new Vector3[0];
        currentMesh.normals = new Vector3[0];

        GetComponent<MeshFilter>().sharedMesh = currentMesh;
    }
    
    public void Slice(Vector3 worldNormal, Vector3 worldPoint)
    {
        // The plane is built from the given values and tested against the mesh's vertex
        // coordinates as they are stored.
        localPLane = new Plane(worldNormal, worldPoint);

        Clear();

        Vector3[] origVert = OriginalMesh.vertices;
        Vector2[] origUV = OriginalMesh.uv;
        int[] origTris = OriginalMesh.triangles;
        Vector3[] origNormals = OriginalMesh.normals;
        
        bool useNormal = origNormals != null && origNormals.Length > 0;

        newVertices.Clear();
        newUVs.Clear();
        newTriangles.Clear();
        newNormals.Clear();
        
        currentIndex = 0;

        for (int i = 0; i < origTris.Length; i += 3)
        {
            goodCount = 0;
            failIndex = 0;
            
            for (int j = 0; j < 3; j++)
            {
                int index = origTris[i + j];

                // GetSide is true on the side the normal points to; XOR with Side picks which of
                // the two sides counts as kept.
                if (localPLane.GetSide(origVert[index]) ^ Side)
                {
                    indexTest[j].Index = index;
                    indexTest[j].IsGood = true;
                    goodCount++;
                    goodIndex = j;
                }
                else
                {
                    indexTest[j].Index = index;
                    indexTest[j].IsGood = false;
                    failIndex = j;
                }
            }

            // All three corners are kept, so the triangle is copied with its own three new
            // vertices.
            if(goodCount == 3)
            {
                for(int v = 0; v < 3; v++)
                {
                    int index = indexTest[v].Index;

                    newVertices.Add(origVert[index]);
                    newUVs.Add(origUV[index]);
                    if (useNormal)
                        newNormals.Add(origNormals[index]);

                    newTriangles.Add(currentIndex++);
                }
            }
            else if(goodCount == 0)
            {
                continue;
            }
            else if(goodCount == 1)
            {
                int goodTri = indexTest[goodIndex].Index;
                int badVertIndex1 = indexTest[(goodIndex + 2) % 3].Index;
                int badVertIndex2 = indexTest[(goodIndex + 1) % 3].Index;
                float goodToBad1 = 0.0f;
                float goodToBad2 = 0.0f;
                
                Vector3 bad1 = RayPoint(localPLane, origVert[goodTri], origVert[badVertIndex1], out goodToBad1);
                Vector3 bad2 = RayPoint(localPLane, origVert[goodTri], origVert[badVertIndex2], out goodToBad2);

                // UVs are interpolated by the same fraction RayPoint returned for each edge.
                Vector2 uvPkt1 = origUV[goodTri] + (origUV[badVertIndex1] - origUV[goodTri]) * goodToBad1;
                Vector2 uvPkt2 = origUV[goodTri] + (origUV[badVertIndex2] - origUV[goodTri]) * goodToBad2;

                Vector3 b1Normal = Vector3.zero;
                Vector3 b2Normal = Vector3.zero;
                Vector3 gNormal = Vector3.zero;
                if (useNormal)
                {
                    gNormal = origNormals[goodTri];

                    b1Normal = origNormals[goodTri] + (origNormals[badVertIndex1] - origNormals[goodTri]) * goodToBad1;
                    b2Normal = origNormals[goodTri] + (origNormals[badVertIndex2] - origNormals[goodTri]) * goodToBad2;
                }
                // Order is kept corner, then the crossing toward the next corner, then toward the
                // previous one, which keeps the source triangle's winding.
                AddPoint(origVert[goodTri], origUV[goodTri], gNormal, useNormal);
                AddPoint(bad2, uvPkt2, b2Normal, useNormal);
                AddPoint(bad1, uvPkt1, b1Normal, useNormal);
                
            }
            else if(goodCount == 2)
            {

                int badTri = indexTest[failIndex].Index;
                int goodVertIndex1 = indexTest[(failIndex + 2) % 3].Index;
                int goodVertIndex2 = indexTest[(failIndex + 1) % 3].Index;
                
                float badToGood1 = 0.0f;
                float badToGood2 = 0.0f;
                
                Vector3 good1 = RayPoint(localPLane, origVert[badTri], origVert[goodVertIndex1], out badToGood1);
                Vector3 good2 = RayPoint(localPLane, origVert[badTri], origVert[goodVertIndex2], out badToGood2);
                
                Vector2 uvPkt1 = origUV[badTri] + (origUV[goodVertIndex1] - origUV[badTri]) * badToGood1;
                Vector2 uvPkt2 = origUV[badTri] + (origUV[goodVertIndex2] - origUV[badTri]) * badToGood2;

                Vector3 g1Normal = Vector3.zero;
                Vector3 g2Normal = Vector3.zero;
                Vector3 b1Normal = Vector3.zero;
                Vector3 b2Normal = Vector3.zero;
                if (useNormal)
                {
                    // b1Normal and b2Normal hold the kept corners' own normals; g1Normal and
                    // g2Normal are interpolated at the crossing points.
                    b1Normal = origNormals[goodVertIndex1];
                    b2Normal = origNormals[goodVertIndex2];
                
                    g1Normal = origNormals[badTri] + (origNormals[goodVertIndex1] - origNormals[badTri]) * badToGood1;
                    g2Normal = origNormals[badTri] + (origNormals[goodVertIndex2] - origNormals[badTri]) * badToGood2;
                }
                
                //triangle 1
                AddPoint(good1, uvPkt1, g1Normal, useNormal);
                AddPoint(origVert[goodVertIndex2], origUV[goodVertIndex2], b2Normal, useNormal);
                AddPoint(origVert[goodVertIndex1], origUV[goodVertIndex1], b1Normal, useNormal);
                
                //triangle 2
                AddPoint(good1, uvPkt1, g1Normal, useNormal);
                AddPoint(good2, uvPkt2, g2Normal, useNormal);
                AddPoint(origVert[goodVertIndex2], origUV[goodVertIndex2], b2Normal, useNormal);
            }
        }

        // Vertices are assigned before triangles so the new indices are in range when the triangle
        // list is set.
        currentMesh.vertices = newVertices.ToArray();
        currentMesh.triangles = newTriangles.ToArray();
        currentMesh.uv = newUVs.ToArray();
        currentMesh.colors = OriginalMesh.colors;
        if(useNormal)
            currentMesh.normals = newNormals.ToArray();

            currentMesh.Optimize();
        currentMesh.RecalculateBounds();
    }

    /// <summary>
    /// Casts a ray from p0 toward p1 and returns where it meets the plane, with percent as the
    /// fraction of the p0 to p1 length. Example: p0 (0,0,0), p1 (4,0,0) and the plane x = 1 give
    /// enter 1, distance 4, percent 0.25 and point (1,0,0). Both callers pass endpoints on opposite
    /// sides, so the plane crosses the segment and distance is above zero.
    /// </summary>
    public Vector3 RayPoint(Plane plane, Vector3 p0, Vector3 p1, out float percent)
    {
        Ray r = new Ray(p0, p1 - p0);
        float enter = 0.0f;
        plane.Raycast(r, out enter);
        
        float distance = (p1 - p0).magnitude;
        percent = enter / distance;
        return r.GetPoint(enter);
    }
    #endregion

    #region helpers
   
    /// <summary>
    /// Appends one unshared vertex with its UV, optional normal and the next sequential index.
    /// </summary>
    private void AddPoint(Vector3 p, Vector2 uv, Vector3 normal, bool useNormal)
    {
        newVertices.Add(p);
        newUVs.Add(uv);
        if (useNormal)
            newNormals.Add(normal);

        newTriangles.Add(currentIndex++);
    }

    private void OnSlice()
    {
        // A lost mesh, for example after a reload, is recreated and forces a rebuild.
        if(currentMesh == null)
        {
            currentMesh = new Mesh();
            isDirty = true;
        }

        // Only the Angle setter or a recreated mesh set isDirty again, so after a rebuild, edits
        // to other fields do not rebuild the slice by themselves.
        if (isDirty && OriginalMesh != null)
        {
            SliceNormal.Normalize();
            // Angle is in radians. With sliceByXandZ, 0 gives the normal (1,0,0) and π/2 gives
            // (0,0,1). If both flags are set, sliceByYandZ wins because it is applied second.
            if (sliceByXandZ)
                SliceNormal = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
            if (sliceByYandZ)
                SliceNormal = new Vector3(0.0f, Mathf.Cos(angle), Mathf.Sin(angle));

            Slice(SliceNormal, SlicePosition);
        
            isDirty = false;
        }

    }
    #endregion
}
