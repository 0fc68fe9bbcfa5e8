/*
 * Plays a pickup effect. startEffects records a checkpoint action and shows fxEffects. Update then
 * moves the effect's parent, or this object's parent when there is no fxEffects, toward a fixed
 * point. hideEffect, scheduled two seconds later, stops the movement and deactivates the parent.
 */
using UnityEngine;

[System.Serializable]
public class ItemFX : MonoBehaviour
{
    public GameObject fxEffects;
    public MoneyItem moneyItem;
    private bool mIsStarted;
    private Rect mTextureRect;
    private Item mItem;
    private GameObject mRealItem;
    private float mFinishFXY;
    private Rect mLastSuccessRect;
    private Vector3 startPosition;
    public ItemFX()
    {
        mTextureRect = ScreenController.convertRect(new Rect(300, 300, 154, 135));
    }

    public virtual void Awake()
    {
        // Captured once, at Awake. The checkpoint action later assigns this value to the parent's
        // position.
        startPosition = this.transform.position;
    }

    public virtual void startEffects(Item item, GameObject target, GameObject realItem, GameObject collision)
    {
        // The recorded action puts the parent back at the start position, subtracts the item's
        // cost from the score, and reactivates the parent. This undoes the score added by Loot on
        // pickup.
        GameController.checkpointRecord(() =>
        {
            this.transform.parent.position = this.startPosition;
            GameController.sharedInstance().updateScore(-moneyItem.cost);
            this.transform.parent.gameObject.SetActive(true);
        });

        mItem = item;
        mRealItem = realItem;
        if (fxEffects != null)
            fxEffects.SetActive(true);
        mIsStarted = true;
        mFinishFXY = ScreenController.convertHeight(30);
        // CoroutineUtil calls hideEffect by name after 2 seconds.
        CoroutineUtil.runWithDelay(this, 2f, "hideEffect");
    }

    public virtual void Update()
    {
        // The speed is 35 units per second, about 0.58 units per frame at 60 fps. MoveTowards
        // stops exactly at the target rather than overshooting it.
        if (mIsStarted && fxEffects != null)
            fxEffects.transform.parent.position = Vector3.MoveTowards(fxEffects.transform.parent.position, new Vector3(-17, 0, -22), Time.deltaTime * 35);
        else if (mIsStarted)
            this.transform.parent.position = Vector3.MoveTowards(this.gameObject.transform.parent.position, new Vector3(-17, 0, -22), Time.deltaTime * 35);
    }

    public virtual void hideEffect()
    {
        // Clearing the flag stops the movement in Update.
        mIsStarted = false;
        this.transform.parent.gameObject.SetActive(false);
        if (fxEffects != null)
            fxEffects.SetActive(false);
    }
}
