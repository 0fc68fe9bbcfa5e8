/*
 * Runs the chest minigame that spends keys on weighted random prizes, with the key count stored in
 * PlayerPrefs under "items.key". TryPlay grants one key and opens the window once per level, only
 * after a win with more than two stars. Each chest click then spends a key on a prize picked by
 * weight. Awake must sum the prize weights before any click, because the pick is scaled by that
 * total.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ChestGame : CommonBehaviour
{
	public Button exitButton;
	public Text keyCount;
	public ChestPrize[] prizes;
	public GameObject moreKeysWindow;

	private float totalWeight;

	public ChestGame()
	{
	}

	public virtual void Awake()
	{
		for (int i = 0; i < prizes.Length; i++)
			totalWeight += prizes[i].probability;
	}

	public virtual void LateUpdate()
	{
		keyCount.text = PlayerPrefs.GetInt("items.key", 0).ToString();
	}

	public virtual bool TryPlay()
	{
		var isActive = gameObject.active;
		var hasPrizes = prizes.Length > 0;
		// True only while this level's prize is not yet marked.
		var isEarned = !Persistance.GetLevelPrize(Application.loadedLevelName);
		var hasVictory = GameController.sharedInstance().score.stars > 2;
		var isPlayable = !isActive && hasPrizes && isEarned && hasVictory;

		var active = isPlayable;
		if (active)
		{
			var oldcount = PlayerPrefs.GetInt("items.key", 0);
			var newcount = oldcount + 1;
			PlayerPrefs.SetInt("items.key", newcount);
			// Marking the prize here makes later calls for this level return false.
			Persistance.SetLevelPrize(Application.loadedLevelName);
			gameObject.SetActive(true);
		}
		return active;
	}

	public virtual void OnChestClick(RectTransform chestTransform)
	{
		var oldcount = PlayerPrefs.GetInt("items.key");
		var newcount = oldcount - 1;

		if (newcount > -1)
		{
			// Rounds a value in 0..totalWeight and walks the running sums; with weights 1 and 3
			// (total 4), picks 0 and 1 choose the first prize and picks 2, 3 and 4 choose the
			// second.
			var pick = Mathf.RoundToInt(Random.value * totalWeight);
			var dist = 0;
			ChestPrize prize = null;
			for (var i = 0; i < prizes.Length; i++)
			{
				dist += prizes[i].probability;
				if (pick <= dist)
				{
					prize = prizes[i];
					break;
				}
			}

			// If no prize was chosen, or the chosen one is still playing, the key count is left
			// unchanged.
			if (prize != null)
			{
				// The exit button is enabled once any prize is picked, whether or not its play
				// starts.
				exitButton.interactable = true;
				if (prize.PlayOnce(chestTransform))
					PlayerPrefs.SetInt("items.key", newcount);
			}
		}
		else if (moreKeysWindow) moreKeysWindow.SetActive(true);
	}
}
