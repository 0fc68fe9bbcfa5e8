/*
 * Counts the items a GameObject carries, keyed by the item object with an unsigned count.
 * pickUpItem adds one per call. useItem removes one and fires an FSM event on this object.
 * getItemsListOfGameObject reads the map of another object's Backpack, or gives a shared empty map
 * for a null owner.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Backpack : MonoBehaviour
{
    /// <summary>
    /// Maps an item object to how many are held. A key is present only while its count is at least
    /// one.
    /// </summary>
    private Dictionary<GameObject, uint> mItemMap;
    [System.NonSerialized]
    private static Dictionary<GameObject, uint> sEmptyItemMap = new Dictionary<GameObject, uint>();
    public Backpack()
    {
        mItemMap = new Dictionary<GameObject, uint>();
    }

    public virtual void pickUpItem(GameObject item)
    {
        if (mItemMap.ContainsKey(item))
            mItemMap[item] += 1;
        else
            mItemMap.Add(item, 1);
    }

    public virtual void useItem(GameObject item)
    {
        string useItemEvent;
        if (item != null && mItemMap.ContainsKey(item))
        {
            if (item.GetComponent<Item>())
                item.GetComponent<Item>().isUsed = false;
            uint objectCount = mItemMap[item];
            // A count of 1 removes the key instead of storing zero, which keeps hasItem true only
            // for items actually held.
            if (objectCount == 1)
                mItemMap.Remove(item);
            else
                mItemMap[item] -= 1;
            useItemEvent = "ItemUsed";
        }
        else
        {
            // A null or unheld item fires this other event name and leaves the map unchanged.
            useItemEvent = "ItemOrTriggerTrapEnter";
        }
        FSMUtil.fireEvent(gameObject, useItemEvent);
    }

    public virtual bool hasItem(GameObject item)
    {
        return item != null && mItemMap.ContainsKey(item);
    }

    public virtual Dictionary<GameObject, uint> getItemMap()
    {
        return mItemMap;
    }

    public static Dictionary<GameObject, uint> getItemsListOfGameObject(GameObject instance)
    {
        return instance == null ? sEmptyItemMap : instance.GetComponent<Backpack>().getItemMap();
    }
}
