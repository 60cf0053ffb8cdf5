/*
 * Changes which texture coordinates a mesh renders with, by level. Level 0 restores a saved set,
 * levels 1 to 3 copy the mesh's second to fourth UV channels into the first, and levels 4 and 5
 * load sets from a JSON TextAsset. It works on the MeshFilter's per-object mesh instance, so other
 * objects sharing the mesh are unaffected.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class MeshUV : MonoBehaviour
{
    public TextAsset uvData;
    private List<List<Vector2>> dUvs;
    private Mesh mesh;

    private Vector2[] tempSave;
    public int MeshLevel
    {
        set
        {
            try
            {
                if (mesh == null)
                {
                    mesh = gameObject.GetComponent<MeshFilter>().mesh;
                }
                int valut = value;
                switch (valut)
                {
                    case 0:
                        // The saved set is taken the first time level 0 is set, so it holds the
                        // original UVs only if level 0 comes before any other level.
                        if (tempSave == null)
                        {
                            tempSave = mesh.uv;
                        }
                        mesh.uv = tempSave;
                        break;
                    case 1:
                        mesh.uv = mesh.uv2;
                        break;
                    case 2:
                        mesh.uv = mesh.uv3;
                        break;
                    case 3:
                        mesh.uv = mesh.uv4;
                        break;
                    case 4:
                    case 5:
                        // Level 4 reads JSON set 0 and level 5 reads set 1. A missing set leaves
                        // the UVs as they are, and other levels do nothing.
                        var data = UVDatas(valut - 4);
                        if (data != null)
                        {
                            // The length is the mesh's UV count, or the data's count when the mesh
                            // has none. Data shorter than that throws; the catch below logs it and
                            // the UVs stay unchanged.
                            int len = mesh.uv.Length == 0 ? data.Count : mesh.uv.Length;
                            Vector2[] uvs = new Vector2[len];
                            for (int i = 0; i < len; ++i)
                            {
                                uvs[i] = data[i];
                            }
                            mesh.uv = uvs;
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("----------ex : " + ex);
            }

        }

    }
    List<Vector2> UVDatas(int index)
    {
        if (uvData != null)
        {
            // The JSON is parsed on first use and cached. A missing asset or an index past the
            // parsed sets returns null.
            if (dUvs == null)
            {
                dUvs = Json.Deserialize<List<List<Vector2>>>(uvData.text);
            }

            if (dUvs != null && index < dUvs.Count)
            {
                return dUvs[index];
            }

        }
        return null;
    }


}
