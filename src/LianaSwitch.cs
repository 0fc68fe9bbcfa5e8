/*
 * When the Player enters the trigger, every box is hidden. The target liana becomes the exit's
 * first finish, and the active liana switches from the start one to the target one.
 */
using UnityEngine;

[System.Serializable]
public class LianaSwitch : MonoBehaviour
{
    public GameObject ExitLevel;
    public GameObject TargetLiana;
    public GameObject StartLiana;
    public GameObject[] boxes;
    public LianaSwitch()
    {
        
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            for (int _i = 0; _i < boxes.Length; _i++)
            {
                boxes[_i].gameObject.SetActive(false);
            }

            FinishSelector finishSelector = (FinishSelector)ExitLevel.GetComponent(typeof(FinishSelector));
            FinishTile finishTile = (FinishTile)TargetLiana.GetComponent(typeof(FinishTile));
            // Overwrites entry 0, so finishList must already have at least one slot.
            finishSelector.finishList[0] = finishTile;
            TargetLiana.gameObject.SetActive(true);
            // The start liana is turned off after the target is shown, so one of the two is active
            // throughout.
            StartLiana.gameObject.SetActive(false);
        }
    }

    public virtual void Main()
    {

    }
}
