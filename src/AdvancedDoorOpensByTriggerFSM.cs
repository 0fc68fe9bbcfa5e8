/*
 * Extends the trigger door so the tiles in blockedNeighborhoods are blocked while something is
 * inside the trigger and the door is closed, and unblocked while it is open. mIsTriggerStay
 * records that something is inside. The Opened enter and leave hooks change the blocking only
 * while that flag is set.
 */
using UnityEngine;

[System.Serializable]
public class AdvancedDoorOpensByTriggerFSM : DoorOpensByTriggerFSM
{
    public GameObject[] blockedNeighborhoods;

    private bool mIsTriggerStay;

    public override void OnTriggerEnter(Collider other)
    {
        mIsTriggerStay = true;
        // Blocking and the base event happen only while the door is closed and an array is
        // assigned, but the flag above is set in every case.
        if (mDoorClosed && blockedNeighborhoods != null)
        {
            TileUtil.setTilesBlocked(blockedNeighborhoods, true);
            base.OnTriggerEnter(other);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        mIsTriggerStay = false;
        TileUtil.setTilesBlocked(blockedNeighborhoods, false);
    }

    public override void onEnterStateOpened()
    {
        base.onEnterStateOpened();
        if (mIsTriggerStay)
            TileUtil.setTilesBlocked(blockedNeighborhoods, false);
    }

    public override void onLeaveStateOpened()
    {
        base.onLeaveStateOpened();
        // If the door closes while something is still inside the trigger, the neighbourhood is
        // blocked again.
        if (mIsTriggerStay)
            TileUtil.setTilesBlocked(blockedNeighborhoods, true);
    }
}
