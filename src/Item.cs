/*
 * Holds per-item flags read by other components. A new item starts personal, active and with no
 * color.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
    public bool isPersonal;
    public ItemColor itemColor;
    public bool isActive;
    /// <summary>
    /// Backpack.useItem sets this back to false.
    /// </summary>
    public bool isUsed;
    public Item()
    {
        isPersonal = true;
        itemColor = ItemColor.NONE_COLOR;
        isActive = true;
    }
}
