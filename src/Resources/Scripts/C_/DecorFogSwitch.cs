using System.Collections.Generic;
using UnityEngine;

public class DecorFogSwitch : MonoBehaviour
{
    private const string FOG_COLOR_PROPERTY = "_FogColor";

    [System.Serializable]
    public class LocationFogPair : Pair<DecorLocationType, Color> {}

    [SerializeField]
    private List<LocationFogPair> fogColors = new List<LocationFogPair>();
    [SerializeField]
    private Material[] fogMaterials;

    public readonly List<Object> disableUpdateFog = new List<Object>();

    private DecorChunkSpawner spawner;

    private void Awake()
    {
        spawner = GetComponent<DecorChunkSpawner>();
    }

    private void Update()
    {
        if (disableUpdateFog.Count == 0 && spawner != null && spawner.currentChunk != null)
        {
            SetFog(spawner.currentChunk);
        }
    }

    public void SetFog(Chunk chunk)
    {
        LocationFogPair pair = fogColors.Find(p => p.key == chunk.Location);
        if (pair != null)
        {
            foreach (Material material in fogMaterials)
            {
                material.SetColor(FOG_COLOR_PROPERTY, pair.value);
            }
        }
    }
}
