/*
 * Sleep variant of the wait state: hides the eyes, stays pinned to its tile, and wakes with an
 * animator trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class SavageSleep : SavageWait {

	public GameObject eyes;
	public string wakeupTrigger;
    private Tile tile;

	public SavageSleep() {
		wakeupTrigger = "WakeupTrigger";
	}

	public override void OnBehaviourStart(object arg0) {
		base.OnBehaviourStart(arg0);
		eyes.SetActive(false);
        tile = TileUtil.tileFromPosition(transform.position);
	}

    public override void OnBehaviourStop() {
        base.OnBehaviourStop();
        eyes.SetActive(true);
        if(wakeupTrigger.Length > 0)
            animator.SetTrigger(wakeupTrigger);
    }

    public override void Update() {
        base.Update();
        // Each frame closes 10% of the remaining gap to the tile centre.
        transform.position = Vector3.Lerp(transform.position, tile.transform.position, 0.1f);
    }

}
