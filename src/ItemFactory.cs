/*
 * Tile factory that, when processing player state, adds the realItem of the Loot on the object
 * given to initialize.
 */
using UnityEngine;

[System.Serializable]
public class ItemFactory : BasicFactory
{
    private GameObject mCurrentObject;
    public ItemFactory()
    {
        
    }

    public override ITileFactory create()
    {
        return new ItemFactory();
    }

    public virtual void initialize(GameObject trap)
    {
        mCurrentObject = trap;
    }

    public override PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate)
    {
        // Outside an update it works on a clone, so the caller's state stays unchanged. On an
        // update it changes the passed state in place.
        PlayerState result = !isUpdate ? state.clone() : state;
        // initialize must have been called first, with an object that has a Loot.
        Loot loot = mCurrentObject.GetComponent<Loot>();
        result.addState(loot.realItem);
        return result;
    }
}
