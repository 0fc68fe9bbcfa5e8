/*
 * A pickup in the world. On Start it can register an ItemFactory on the tile it stands on, and it
 * makes sure an AudioSource exists. When the Player enters, it plays a sound and may hand the item
 * to a backpack owner. It then adds any money, tells the tile's generator, strips factory
 * components from the item's tile, and starts the item's ItemFX if it has one.
 */
using UnityEngine;

[System.Serializable]
public class Loot : CommonBehaviour
{
    /// <summary>
    /// The item handed over. When null, the loot object itself is the item; see realItem.
    /// </summary>
    public GameObject item;
    [SerializeField]
    private bool isAddFactory;
    private Item mItem;
    public AudioClip[] pickUpItemAudio;
    public Loot()
    {
    }

    public virtual void Start()
    {
        if (isAddFactory)
        {
            Tile tile = TileUtil.tileFromPosition(this.gameObject.transform.position);
            tile.transform.gameObject.AddComponent(typeof(ItemFactory));
            // The string matches the component added above.
            tile.currentFactory = "ItemFactory";
            tile.transform.gameObject.GetComponent<ItemFactory>().initialize(this.transform.gameObject);
        }

        if (this.gameObject.GetComponent<AudioSource>() == null)
        {
            this.gameObject.AddComponent(typeof(AudioSource));
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        Loot self = this;
        if (other.gameObject.tag == "Player")
        {
            PlayRandomSound(pickUpItemAudio);

            GameObject realItem = this.realItem;
            // Non-personal items go to the GameController's object. Personal items, and items with
            // no Item component, go to the entering player.
            GameObject sender = realItem.GetComponent<Item>() && !realItem.GetComponent<Item>().isPersonal ? GameController.sharedInstance().gameObject : other.gameObject;
            // The Backpack check is made on the entering object, even when the message goes to the
            // controller. An item with an ItemFX never goes into a backpack; it runs its effect
            // below instead.
            if (other.gameObject.GetComponent<Backpack>() && !realItem.GetComponent<ItemFX>())
            {
                mItem = realItem.GetComponent<Item>();
                if (realItem.GetComponent<Item>())
                    realItem.GetComponent<Item>().isActive = false;
                // SendMessage with default options requires a receiver, so Unity logs an error if
                // the target has no pickUpItem handler.
                sender.SendMessage("pickUpItem", realItem);

                // Deactivating the loot keeps it from being picked up a second time.
                this.gameObject.SetActive(false);
            }

            // Money is added whichever branch ran above. A cost of 5 raises the score by 5.
            MoneyItem iMoneyItem = realItem.GetComponent<MoneyItem>();
            if (iMoneyItem != null)
            {
                GameController.sharedInstance().updateScore(iMoneyItem.cost);
            }

            Tile tile = TileUtil.tileFromPosition(gameObject.transform.position);
            if (tile.GetComponent<TileGenerator>() != null)
            {
                tile.GetComponent<TileGenerator>().takeItem();
            }

            // Works from realItem's position, which can be a different tile from the loot's own
            // when item is a separate object.
            self.removeItemFactory(realItem);

            if (realItem.GetComponent<ItemFX>())
                realItem.GetComponent<ItemFX>().startEffects(realItem.GetComponent<Item>(), sender, realItem, other.gameObject);
        }
    }

    private void removeItemFactory(GameObject item)
    {
        if (item)
        {
            Tile tile = TileUtil.tileFromPosition(item.transform.position);
            if (tile)
            {
                Destroy(tile.transform.gameObject.GetComponent(typeof(ItemFactory)));
                Destroy(tile.transform.gameObject.GetComponent(typeof(MoneyItemFactory)));
                Destroy(tile.transform.gameObject.GetComponent(typeof(LoaderLightingTile)));
            }
        }
    }

    public virtual GameObject realItem
    {
        get
        {
            // Uses Unity's null comparison, so a destroyed item also falls back to this object.
            return item == null ? (GameObject)this.gameObject : (GameObject)item;
        }
    }
}
