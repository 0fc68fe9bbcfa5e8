/*
 * Hides the animated object at start, then after half a second registers this object's Tile with
 * TileDestroyController under stepIndex. startDestroyAnimation shows the animated object again.
 * finishAnimationAndDestroy sends it destroyBridge and makes the tile impassable.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TileDestroyer : MonoBehaviour
{
    public GameObject animatedObject;
    public int stepIndex;

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        if (animatedObject != null)
            animatedObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        TileDestroyController.instance().registerTileForStep(stepIndex, gameObject.GetComponent<Tile>());
    }

    public virtual void finishAnimationAndDestroy()
    {
        if (animatedObject != null)
            animatedObject.BroadcastMessage("destroyBridge", SendMessageOptions.DontRequireReceiver);

        // Needs a Tile on this same object, as the registration in Start does.
        gameObject.GetComponent<Tile>().tileCost = Tile.BLOCKED_TILE;
    }

    public virtual void startDestroyAnimation()
    {
        if (animatedObject != null)
            animatedObject.SetActive(true);
    }
}
