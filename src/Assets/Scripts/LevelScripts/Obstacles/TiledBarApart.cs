/*
 * Builds a row of bar tiles cloned from middlePrefab under root, centred on z, with start and end
 * markers at the row's ends. Length changes, pool creation and prefab overrides all rebuild the
 * row through UpdateLength. Rebuilding then turns on one unified floor collider in place of the
 * per-tile colliders, sets the front and back caps and applies any rotation pattern. Destroying a
 * tile switches back to per-tile colliders and exposes the next tile's front.
 */
using System.Collections.Generic;
using UnityEngine;

public class TiledBarApart : LevelComponent, IPoolCallback, INestedPrefab
{
  public GameObject middlePrefab;
  public BoxCollider unifiedFloorCollider;
  public Transform startPos, endPos;
  public List<BarTile> bars;
  public List<GameObject> middles;
  public Transform root;

  [HideInInspector, SerializeField] bool _shouldHideFirstTileFront;

  [Override] public bool EverySecondTileRotate;
  [Override] public bool EveryTileRotate;

  public bool ShouldHideFirstTileFront
  {
    get
    {
      return _shouldHideFirstTileFront;
    }

    set
    {
      if (value != _shouldHideFirstTileFront)
      {
        _shouldHideFirstTileFront = value;
        UpdateBarParts();
      }
    }
  }

  [SerializeField] Slope attachedSlope;

  bool isUnifiedColliderEnabled;

  public bool IsUnifiedColliderEnabled
  {
    get
    {
      return isUnifiedColliderEnabled;
    }
    set
    {
      // Per-tile floor colliders are always the inverse of the unified one.
      isUnifiedColliderEnabled = value;

      var colliderSize = Vector3.zero;

      if (length > 0 )
      {
        var bar = bars[0];
        if (bar.floorCollider != null)
        {
          colliderSize = bar.floorCollider.size;
        }
      }

      SetupUnifiedFloorCollider(colliderSize, length, isUnifiedColliderEnabled);

      if (bars.Count > 0)
      {
        foreach (var bar in bars)
        {
          bar.IsFloorColliderEnabled = !isUnifiedColliderEnabled;
        }
      }
    }
  }

  [SerializeField, Override, HideInInspector] int length;
  public int Length
  {
    get
    {
      return length;
    }
    set
    {
      if (length != value)
      {
        length = value;
        UpdateLength();
      }
    }
  }

  void UpdateLength()
  {
    // Without middlePrefab, nothing is rebuilt.
    if (middlePrefab != null)
    {
      float MidleLength = length * midleHalfSize * 2f;
      if (middles == null)
      {
        middles = new List<GameObject>();
        bars = new List<BarTile>();
      }
      // In play mode, old tiles go back to the pool; in the editor, they are destroyed
      // immediately.
      if (Application.isPlaying)
      {
        foreach (var item in middles)
        {
          if (item != null)
            ObjectPoolHelper.ReturnToPool(item);
        }
      }
      else
      {
        middles.ForEach(DestroyImmediate);
      }

      middles.Clear();
      bars.Clear();

      for (int i = 0; i < length; i++)
      {
        var middle = ObjectPoolHelper.Clone(middlePrefab, true, null).transform;

        var poolableInfo = middle.GetComponent<PoolableObjectInfo>();
        if (poolableInfo != null)
        {
          poolableInfo.checkZ = false;
        }

        middle.parent = root;
        // Tiles are centred on the root. For example, a length of 3 and a half size of 1 give a
        // row length of 6 and centres at -2, 0 and 2, with markers at -3 and 3.
        middle.localPosition = Vector3.forward * (-MidleLength * 0.5f + (i + 0.5f) * midleHalfSize * 2f);
        middle.localScale = Vector3.one;
        middles.Add(middle.gameObject);
        BarTile barTile = middle.GetComponent<BarTile>();
        barTile.SetParent(gameObject);
        bars.Add(barTile);
      }

      startPos.localPosition = -Vector3.forward * MidleLength * 0.5f;
      endPos.localPosition = Vector3.forward * MidleLength * 0.5f;

      // The steps are ordered: collider first, then caps, then a full rotation reset before either
      // rotation pattern.
      IsUnifiedColliderEnabled = true;

      UpdateBarParts();
      ResetRotation();
      UpdateEverySecondRotation();
      UpdateEveryTileRotation();
    }
  }

  public bool IsDestroyed
  {
    get; set;
  }
  public float midleHalfSize = 1f;
  public float egdeSize = 1.1f;

  void UpdateBarParts()
  {
    // Every cap is hidden first, then the first tile's front is shown unless suppressed, and the
    // last tile's back is shown.
    if (bars.Count > 0)
    {
      foreach (var item in bars)
      {
        item.ShowFront(false);
        item.ShowBack(false);
      }
      bars[0].ShowFront(!ShouldHideFirstTileFront);
      bars[bars.Count - 1].ShowBack(true);
    }
  }

  public void ResetRotation()
  {
    foreach (var bar in bars)
    {
      bar.RotateTile(new Vector3(0f, 0f, 0f));
    }
  }

  public void UpdateEverySecondRotation()
  {
    // This applies only when this flag is set and EveryTileRotate is not. Even indices get a 180
    // degree yaw and odd ones get 0; for example, index 0 gives 180 * (1 - 0).
    if (EverySecondTileRotate && !EveryTileRotate && middles.Count > 0)
    {
      for (int i = 0; i < bars.Count; i++)
      {
        if (bars[i] != null)
        {
          bars[i].RotateTile(new Vector3(0, 180 * (1 - i % 2), 0f));
        }
      }
    }
  }

  public void UpdateEveryTileRotation()
  {
    // This applies only when this flag is set and EverySecondTileRotate is not; with both flags
    // set, the tiles keep the reset rotation.
    if (EveryTileRotate && !EverySecondTileRotate && middles.Count > 0)
    {
      foreach (var bar in bars)
      {
        bar.RotateTile(new Vector3(0, 180, 0f));
      }
    }
  }

  public void UpdateAfterTileDestroyed(BarTile destoyedTile)
  {
    // Per-tile colliders take over, and the tile after the destroyed one shows a damaged front;
    // the last tile has no follower.
    IsUnifiedColliderEnabled = false;

    for (int i = 0; i < bars.Count; i++)
    {
      if (destoyedTile == bars[i] && i + 1 < bars.Count)
      {
        bars[i+1].ShowDestroyedFront(true);
      }
    }
  }

  /// <summary>
  /// Returns true when the bar is at index 0 or the tile just before it is destroyed, and false
  /// when the bar is not in the list.
  /// </summary>
  public bool IsBarFirstUndestroyed(BarTile bar)
  {
    for (int i = 0; i < bars.Count; i++)
    {
      if (bars[i] == bar && i - 1 >= 0)
      {
        if (bars[i - 1].TileDestroyed())
        {
          return true;
        }
      }
      else if (bars[i] == bar && i == 0)
      {
        return true;
      }
    }

    return false;
  }

  public void OnCreateFromPool()
  {
    UpdateLength();
  }

  public void OnReturnToPool()
  {
    // The lengths and lists are emptied, so a rebuild on the next pool creation finds nothing to
    // remove.
    length = 0;
    IsDestroyed = false;
    middles.Clear();
    bars.Clear();
  }

  public void OnPop()
  {
  }
  public void OnPush()
  {
  }

  public override Bounds Bounds()
  {
    // The bounds start empty at the local origin, so the result always contains the origin; each
    // tile's mesh bounds are shifted by its local position.
    Bounds bounds = new Bounds();

    foreach (var bar in bars)
    {
      var localPos = bar.transform.localPosition;
      var barBounds = BoundsDataManager.MeshRenderBounds(bar.gameObject, true);
      barBounds.center += localPos;
      bounds.Encapsulate(barBounds);
    }

    return bounds;
  }

  private float ContentLength
  {
    get
    {
      // For example, 3 tiles with a half size of 1 and an edge of 1.1 give 7.1; an empty row gives
      // 0.
      return length > 0 ? (midleHalfSize * 2f * length + egdeSize) : 0f;
    }
  }

  public override void UpdateView()
  {
    base.UpdateView();

    // The location type is read at this object's world z and passed to every tile and to the
    // attached slope.
    DecorLocationType location = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner.GetLocationTypeAtDistance(CachedTransform.position.z);

    foreach (var bar in bars)
    {
      bar.UpdateView(location);
    }

    if (attachedSlope != null)
    {
      attachedSlope.UpdateView(location);
    }
  }

  private void SetupUnifiedFloorCollider(Vector3 colliderSize, int tileCount, bool enabled)
  {
    if (unifiedFloorCollider != null)
    {
      // The collider is on only with tiles and the flag, and its trigger state follows; its depth
      // is the content length, or 0 when off.
      unifiedFloorCollider.enabled = tileCount > 0 && enabled;
      unifiedFloorCollider.isTrigger = unifiedFloorCollider.enabled;

      float colliderDepth = 0f;

      if (tileCount > 0 && enabled)
      {
        colliderDepth = ContentLength;
      }

      Vector3 size = unifiedFloorCollider.size;
      size.z = colliderDepth;
      unifiedFloorCollider.size = size;
    }
  }

  public void OverridePrefab(GameObject oldPrefab)
  {
    TiledBarApart barApart = oldPrefab.GetComponent<TiledBarApart>();
    if (barApart != null)
    {
      // The rotation flags are combined with OR. Length is written to the field, not the property,
      // so the rebuild runs even when the value is unchanged.
      EverySecondTileRotate = EverySecondTileRotate || barApart.EverySecondTileRotate;
      EveryTileRotate = EveryTileRotate || barApart.EveryTileRotate;
      length = barApart.Length;
      UpdateLength();
    }
  }
}
