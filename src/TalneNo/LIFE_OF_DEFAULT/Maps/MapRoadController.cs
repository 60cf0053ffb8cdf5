using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// the road from this node to the next one: its parts are cut open from their start to their end angle
public class MapRoadController : MonoBehaviour
{
    [SerializeField]
    private List<MapRoadSlicer> roadParts;

    public event Action RoadCompleteEvent;
    public event Action RewardSpawnEvent;
    public event Action NodeOpenedEvent;

    private RoadSlicerConfig Config
    {
        get { return SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.RoadConfig; }
    }

    public void StartParams()
    {
        SetProgress(RoadType.Road, 0f);
    }

    public void EndParams()
    {
        SetProgress(RoadType.Road, 1f);
    }

    public void StartUnlockParams()
    {
        SetProgress(RoadType.UnlockedRoad, 0f);
    }

    public void EndUnlockParams()
    {
        SetProgress(RoadType.UnlockedRoad, 1f);
    }

    public void CompleteUnlockedRoad()
    {
        StartCoroutine(Grow(RoadType.UnlockedRoad, Config.unlockedRoadTime));
    }

    public void CompleteRoad(bool isUnlockedRoadOpened)
    {
        StartCoroutine(CompleteRoadCoroutine(isUnlockedRoadOpened));
    }

    private IEnumerator CompleteRoadCoroutine(bool isUnlockedRoadOpened)
    {
        if (!isUnlockedRoadOpened)
        {
            yield return StartCoroutine(Grow(RoadType.UnlockedRoad, Config.unlockedRoadTime));
        }
        yield return StartCoroutine(Grow(RoadType.Road, Config.roadTime));
        Fire(RoadCompleteEvent);

        yield return new WaitForSeconds(Config.rewardSpawnDelay);
        Fire(RewardSpawnEvent);

        yield return new WaitForSeconds(Config.nodeOpenDelay);
        Fire(NodeOpenedEvent);
    }

    private IEnumerator Grow(RoadType type, float time)
    {
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            SetProgress(type, t / time);
            yield return null;
        }
        SetProgress(type, 1f);
    }

    private void SetProgress(RoadType type, float progress)
    {
        foreach (MapRoadSlicer part in roadParts)
        {
            if (part.Type == type)
            {
                RoadAngles angles = Config.GetAngles(part.IsForward);
                part.Angle = Mathf.Lerp(angles.startAngle, angles.endAngle, progress);
            }
        }
    }

    private static void Fire(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
