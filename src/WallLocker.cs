/*
 * Blocks movement between the two tiles under the beforeWall and afterWall objects when the scene
 * starts, clearing their direction bits toward each other if they are successors.
 */
using UnityEngine;

[System.Serializable]
public class WallLocker : MonoBehaviour
{
    public GameObject beforeWall;
    public GameObject afterWall;

    public WallLocker()
    {
    }


    public virtual void Start()
    {
        var list = new System.Collections.Generic.List<Tile>();
        list.Add(TileUtil.tileFromPosition(beforeWall.transform.position));
        list.Add(TileUtil.tileFromPosition(afterWall.transform.position));
        TileUtil.lockTransitionBetweenTiles(list, false);
    }
}
