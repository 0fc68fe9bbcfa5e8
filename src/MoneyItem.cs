/*
 * On Start, adds a MoneyItemFactory to the tile under this object, marks it as current, and points
 * it at this object.
 */
using UnityEngine;

[System.Serializable]
public class MoneyItem : MonoBehaviour
{
    public int cost;
    public MoneyItem()
    {
        
    }

    public virtual void Start()
    {
        Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
        // With a factory already present, nothing changes, so the first money item on a tile stays
        // the factory's object.
        if (tile.transform.gameObject.GetComponent<MoneyItemFactory>() == null)
        {
            tile.transform.gameObject.AddComponent(typeof(MoneyItemFactory));
            tile.currentFactory = "MoneyItemFactory";
            tile.transform.gameObject.GetComponent<MoneyItemFactory>().initialize(transform.gameObject);
        }
    }
}
