using UnityEngine;

public class BarTile : LevelComponentObstacle
{
  public BoxCollider floorCollider;

  [SerializeField] GameObject front;
  [SerializeField] GameObject back;
  [SerializeField] GameObject destroyedFront;

  TiledBarApart parentBar;

  public bool IsFloorColliderEnabled
  {
    get { return floorCollider != null && floorCollider.enabled; }
    set
    {
      if (floorCollider != null)
      {
        floorCollider.enabled = value;
      }
    }
  }

  public void SetParent(GameObject parent)
  {
    parentBar = parent.GetComponent<TiledBarApart>();
  }

  public void ShowFront(bool show)
  {
    front.SetActive(show);
  }

  public void ShowBack(bool show)
  {
    back.SetActive(show);
  }

  public void ShowDestroyedFront(bool show)
  {
    destroyedFront.SetActive(show);
  }

  public bool TileDestroyed()
  {
    return IsDestroyed;
  }

  public virtual void RotateTile(Vector3 rotate)
  {
    CachedTransform.localRotation = Quaternion.Euler(rotate);
  }

  public override void ApplyDamageByBullet(DamageInfo info)
  {
    if (parentBar == null || parentBar.IsBarFirstUndestroyed(this))
    {
      base.ApplyDamageByBullet(info);
    }
  }

  protected override void DestroyObstacle(bool isAoeDamage)
  {
    base.DestroyObstacle(isAoeDamage);
    if (parentBar != null)
    {
      parentBar.IsDestroyed = true;
      parentBar.UpdateAfterTileDestroyed(this);
    }
  }
}
