/*
 * Reads a CSV flow table into per-key node settings and uses them to pick chunk links by custom
 * mask bits. ChunkCustomMaskParser loads the table through the ResourceManager and fills NodesInfo
 * with one ChunkCustomMaskNodeInfo per integer key from the first column. A node's RandomizeWeight
 * draws whether its custom flow applies and exposes the result as CanBeUsedByWeight. GetChunk
 * drops links with excluded bits, groups the rest by weighted mask bits, picks a group by weight
 * and then a link from that group at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Used as a dictionary key in GetChunk, so default struct equality applies: entries with the same
/// enum value, mask and weight count as one key.
/// </summary>
public struct ChunkCustomMaskWeightInfo
{
    public ChunkCustomMaskWeightInfo(ChunkCustomMask customMaskEnumValue, long customMaskParam, float weightParam)
    {
        this.CustomMaskEnumValue = customMaskEnumValue;
        this.CustomMask = customMaskParam;
        this.Weight = weightParam;
    }

    public ChunkCustomMask CustomMaskEnumValue { get; private set; }
    public long CustomMask { get; private set; }
    public float Weight { get; private set; }
}

public class ChunkCustomMaskNodeInfo
{
    /// <summary>
    /// Bits of chunks that this node rules out.
    /// </summary>
    private long exceptedMask;
    private List<ChunkCustomMaskWeightInfo> weightsInfo;
    private float ordinaryFlowWeight;
    private float customFlowWeight;

    public ChunkCustomMaskNodeInfo(float ordinaryFlowWeightParam, float customFlowWeightParam, long exceptedMaskParam, List<ChunkCustomMaskWeightInfo> weightsInfoParam)
    {
        this.ordinaryFlowWeight = ordinaryFlowWeightParam;
        this.customFlowWeight = customFlowWeightParam;
        this.exceptedMask = exceptedMaskParam;
        this.weightsInfo = weightsInfoParam;
    }

    public bool CanBeUsedByWeight { get; private set; }
    /// <summary>
    /// Removes excluded links from the caller's list itself, so the caller sees the filtered list
    /// afterwards.
    /// </summary>
    public ChunkResourceLink GetChunk(List<ChunkResourceLink> availableChunks)
    {
        ChunkResourceLink resultChunk = null;
        // Iterates a copy because entries are removed from availableChunks during the loop.
        ChunkResourceLink[] chunks = availableChunks.ToArray();
        for (int index = 0; index < chunks.Length; index++)
        {
            if ((chunks[index].CustomMask & this.exceptedMask) > 0)
            {
                availableChunks.Remove(chunks[index]);
            }
        }
        if (availableChunks.Count > 0)
        {
            Dictionary<ChunkCustomMaskWeightInfo, List<ChunkResourceLink>> filterDictionary = new Dictionary<ChunkCustomMaskWeightInfo, List<ChunkResourceLink>>();
            // A link whose mask shares bits with several entries joins each of their groups; an
            // entry that matches no link gets no group.
            foreach (ChunkCustomMaskWeightInfo weightInfo in this.weightsInfo)
            {
                foreach (ChunkResourceLink availableChunk in availableChunks)
                {
                    if ((availableChunk.CustomMask & weightInfo.CustomMask) > 0)
                    {
                        if (!filterDictionary.ContainsKey(weightInfo))
                        {
                            filterDictionary.Add(weightInfo, new List<ChunkResourceLink>());
                        }
                        filterDictionary[weightInfo].Add(availableChunk);
                    }
                }
            }
            // With no matching group the result is null, even when links remain.
            if (filterDictionary.Keys.Count > 0)
            {
                float maxValue = 0;
                foreach (ChunkCustomMaskWeightInfo key in filterDictionary.Keys)
                {
                    maxValue += key.Weight;
                }
                // Roulette pick over the group weights: with weights 1 and 3 the range is 0 to 4,
                // and a draw of 2.5 passes the first running total of 1 and stops at 4, choosing
                // the second group.
                float randomValue = UnityEngine.Random.Range(0, maxValue);
                float currentValue = 0;
                foreach (ChunkCustomMaskWeightInfo key in filterDictionary.Keys)
                {
                    currentValue += key.Weight;
                    if (currentValue >= randomValue)
                    {
                        // RandomObject then picks one link from the chosen group.
                        resultChunk = filterDictionary[key].RandomObject();
                        break;
                    }
                }
            }
        }

        return resultChunk;
    }

    public void RandomizeWeight()
    {
        float maxValue = this.ordinaryFlowWeight + this.customFlowWeight;
        float randomValue = UnityEngine.Random.Range(0, maxValue);
        // The custom flow is chosen with probability custom / (ordinary + custom); ordinary 3 and
        // custom 1 give about one in four. With both at zero the draw is 0 and the result is
        // false.
        this.CanBeUsedByWeight = randomValue < this.customFlowWeight;
    }
}

public class ChunkCustomMaskParser
{
    const string RESOURCES_FOLDER_NAME = "CSVData/ChunksData";
    const string FLOW_FILE_NAME = "CustomMaskFlow";
    const string EXCEPTED_MASK_MARKER = "-";
    const string EMPTY_VALUE = "0";

    public ChunkCustomMaskParser()
    {
        // Created before loading so that the load callback can fill it.
        this.NodesInfo = new Dictionary<int, ChunkCustomMaskNodeInfo>();
        this.LoadFlowFile();
    }

    public Dictionary<int, ChunkCustomMaskNodeInfo> NodesInfo { get; private set; }

    private void LoadFlowFile()
    {
        SingletonMonoBehaviour<ResourceManager>.Instance.LoadResourceForPath(FLOW_FILE_NAME, this.ParseAndUnloadFlowFile, false, RESOURCES_FOLDER_NAME);
    }

    private void ParseAndUnloadFlowFile( UnityEngine.Object loadedFile)
    {
        if (loadedFile != null)
        {
            TextAsset textAsset = loadedFile as TextAsset;
            if (textAsset != null)
            {
                string[,] array = CSVReader.SplitCsvGrid(textAsset.text);
                // The grid is indexed [column, row]; it is read only when both upper bounds are
                // above zero.
                if (array != null && array.GetUpperBound(1) > 0 && array.GetUpperBound(0) > 0)
                {
                    for (int i = 0; i < array.GetUpperBound(1); i++)
                    {
                        // Column 0 holds the node key and columns 1 and 2 the ordinary and custom
                        // chances; a cell that does not parse throws.
                        int weight = int.Parse(array[0, i]);
                        float ownerFlowChance = float.Parse(array[1, i]);
                        float customFlowChance = float.Parse(array[2, i]);
                        long exceptedMask = 0;
                        long weightMask = 0;
                        // This enum value is only a starting value; no weight is stored until a
                        // name cell has set weightMask.
                        ChunkCustomMask customMask = ChunkCustomMask.HasPortal;
                        List<ChunkCustomMaskWeightInfo> weightsInfo = new List<ChunkCustomMaskWeightInfo>();
                        // From column 3 cells are read left to right. A "-Name" cell adds that
                        // enum's bit to the excluded mask, and a plain name selects the mask for
                        // the numbers that follow. A number adds a weight entry for the selected
                        // mask, so the cells HasPortal, 2 give an entry with weight 2 for bit
                        // (int)HasPortal.
                        for (int j = 3; j < array.GetUpperBound(0); j++)
                        {
                            string element = array[j, i];
                            // Empty cells and "0" are skipped.
                            if (!string.IsNullOrEmpty(element) && element != EMPTY_VALUE)
                            {
                                if (element.Contains(EXCEPTED_MASK_MARKER))
                                {
                                    ChunkCustomMask chunkCustomMask = (ChunkCustomMask)Enum.Parse(typeof(ChunkCustomMask), element.Substring(EXCEPTED_MASK_MARKER.Length));
                                    exceptedMask |= (1L << (int)chunkCustomMask);
                                }
                                else
                                {
                                    float floatElement;
                                    if (float.TryParse(element, out floatElement))
                                    {
                                        // A number that comes before any name cell is ignored.
                                        if (weightMask > 0)
                                        {
                                            weightsInfo.Add(new ChunkCustomMaskWeightInfo(customMask, weightMask, floatElement));
                                        }
                                    }
                                    else
                                    {
                                        customMask = (ChunkCustomMask)Enum.Parse(typeof(ChunkCustomMask), element);
                                        weightMask = 1L << (int)customMask;
                                    }
                                }
                            }
                        }
                        // The first row for a key wins; later rows with the same key are dropped.
                        if (!this.NodesInfo.ContainsKey(weight))
                        {
                            this.NodesInfo.Add(weight, new ChunkCustomMaskNodeInfo(ownerFlowChance, customFlowChance, exceptedMask, weightsInfo));
                        }
                    }
                }
                
            }
            // The file is unloaded after parsing, whether or not it was a text asset.
            SingletonMonoBehaviour<ResourceManager>.Instance.UnloadResource(FLOW_FILE_NAME);
        }
    }
}
