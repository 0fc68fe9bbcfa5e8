/*
 * When an object with a Backpack holding key enters, one key is used up; anything else entering
 * blocks the blockedNeighborhoods tiles. Any object leaving unblocks them.
 */
using UnityEngine;

[System.Serializable]
public class AdvancedItemTrap : ItemTrap
{
    public GameObject[] blockedNeighborhoods;

    public override void OnTriggerEnter(Collider other)
    {
        Backpack backpack = other.gameObject.GetComponent(typeof(Backpack)) as Backpack;

        // The as-cast yields null for a collider with no Backpack, so that collider takes the
        // blocking branch.
        if (backpack && backpack.hasItem(key))
        {
            backpack.useItem(key);
        }
        else
        {
            TileUtil.setTilesBlocked(blockedNeighborhoods, true);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        TileUtil.setTilesBlocked(blockedNeighborhoods, false);
    }
}
