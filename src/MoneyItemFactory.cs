/*
 * Tile factory that adds one to the player state's moneyItemCount, once per activation.
 */
using UnityEngine;

[System.Serializable]
public class MoneyItemFactory : BasicFactory
{
    private GameObject mCurrentObject;
    private bool mIsActivated;
    public MoneyItemFactory()
    {
    }

    public override ITileFactory create()
    {
        return new MoneyItemFactory();
    }

    public virtual void initialize(GameObject trap)
    {
        mCurrentObject = trap;
    }

    public override PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate)
    {
        PlayerState result = !isUpdate ? state.clone() : state;

        // The first non-update pass adds one and latches. Later passes add nothing until
        // deselectTile clears the latch. Update passes never count.
        if ((!isUpdate) && (!mIsActivated))
        {
            result.moneyItemCount += 1;
            mIsActivated = true;
        }

        return result;
    }

    public override void deselectTile()
    {
        mIsActivated = false;
    }
}
