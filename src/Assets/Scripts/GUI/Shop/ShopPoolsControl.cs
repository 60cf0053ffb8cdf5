/*
 * Holds pre-built shop cells in three lists, one per ShopCellsPoolType, plus references to the
 * featured item node. GetCellForPoolID takes a cell out of the matching list and activates it.
 * ReturnCellToPool puts a cell back, reparents it under this object at the local origin and
 * deactivates it, so cells move between the shop and the pool.
 */
using UnityEngine;
using System.Collections.Generic;


public class ShopPoolsControl :SingletonMonoBehaviour<ShopPoolsControl>
{
    [SerializeField]
    GameObject featuredItemNode;
    public GameObject FeaturedItemNode {
        get {
            return this.featuredItemNode;
        }
    }
    [SerializeField]
    Transform featuredItemTransform;
    public Transform FeaturedItemTransform {
        get {
            return this.featuredItemTransform;
        }
    }
        
    [SerializeField]
    List<GameObject> coinsCellsPool;
    [SerializeField]
    List<GameObject> gemsCellsPool;
    [SerializeField]
    List<GameObject> itemsCellsPool;

    /// <summary>
    /// Takes the first cell and returns null when the pool is empty, so callers must handle null.
    /// Removing by value drops the first match, which is index 0.
    /// </summary>
    GameObject GetCellFromPool(List<GameObject> pool)
    {
        if (pool.Count > 0) {
            GameObject item = pool [0];
            pool.Remove (item);
            item.SetActive (true);
            return item;
        }
        return null;
    }

    /// <summary>
    /// Any type other than the three handled ones returns null.
    /// </summary>
    public GameObject GetCellForPoolID(ShopCellsPoolType type)
    {
        if (type == ShopCellsPoolType.Coins)
            return GetCellFromPool (coinsCellsPool);
        if (type == ShopCellsPoolType.Gems)
            return GetCellFromPool (gemsCellsPool);
        if (type == ShopCellsPoolType.Items)
            return GetCellFromPool (itemsCellsPool);
        return null;
    }

    /// <summary>
    /// Returning the same cell twice adds it twice. An unhandled type adds it to no list but still
    /// parks and deactivates it.
    /// </summary>
    public void ReturnCellToPool(ShopCellsPoolType type, GameObject cell)
    {
        if (type == ShopCellsPoolType.Coins)
            coinsCellsPool.Add (cell);
        else if (type == ShopCellsPoolType.Gems)
            gemsCellsPool.Add (cell);
        else if (type == ShopCellsPoolType.Items)
            itemsCellsPool.Add (cell);
        
        cell.transform.parent = transform;
        cell.transform.localPosition = Vector3.zero;
        cell.SetActive (false);
    }
}
