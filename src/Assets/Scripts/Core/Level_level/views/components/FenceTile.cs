/*
 * Tile view that breaks its fence under area damage by swapping the normal child for the broken
 * one and playing the destroy effect; pool creation restores the intact child.
 */
using UnityEngine;

/// <summary>
/// View update for tile with fence.
/// </summary>
public class FenceTile : BarTile
{
    [SerializeField]
    protected GameObject normalTile;

    [SerializeField]
    protected GameObject brokenTile;

    public override void ApplyDamageByBullet(DamageInfo info)
    {
        // Only area damage breaks the fence. Other bullet hits are ignored, and the base handler
        // is not called.
        if (info.isAoeDamage)
        {
            normalTile.SetActive(false);
            brokenTile.SetActive(true);
            PlayDestroyFx(DestroyFxTemplate);
        }
    }

    public override void OnCreateFromPool()
    {
        base.OnCreateFromPool();

        normalTile.SetActive(true);
        brokenTile.SetActive(false);
    }

    public override void RotateTile(Vector3 rotate)
    {
        gameObject.transform.rotation = Quaternion.Euler(rotate);
    }
}
