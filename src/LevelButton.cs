/*
 * A map button for one level, whose look Start picks from saved progress: completed with stars,
 * unlocked, locked next to an open previous level, or hidden. Awake links each next level back to
 * this one through its transitions, so Start can check the previous level. OnEnable reruns Start
 * after the first run to refresh the look. When this is the level just completed, its transitions
 * animate and unlock the following buttons. A level with an item cost must spend those items
 * before it opens.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelButton : CommonBehaviour
{
	public string id;
	public bool initiallyOpen;


	public string unlockItem;
	public int unlockAmount;
	public LevelTransition[] transitions;
	public GameObject[] stars;
	public GameObject locked;
	public GameObject itemLocked;
	public GameObject completed;
	public AnimationClip activeMotion;
	public AudioClip unlockAudio;

	private Button button;
	/// <summary>
	/// Set by the previous level's Awake; stays null when no transition leads here, so such a level
	/// starts hidden unless it is saved as unlocked, completed or initiallyOpen.
	/// </summary>
	private LevelButton previous;
	private bool started;

	public LevelButton()
	{
	}

	void Awake()
	{
		button = GetComponent<Button>();

		foreach (var transition in transitions)
		{
			var next = transition.NextLevel();
			if (next) next.previous = this;
		}
	}

	void Start()
	{
		var levelUnlocked = Persistance.GetLevelUnlocked(id);
		var levelStars = Persistance.GetLevelStars(id);
		var prevUnlocked =
			previous != null
			&& (
				Persistance.GetLevelUnlocked(previous.id)
				|| previous.initiallyOpen
			);

		// Checked in priority order; any stars value of 0 or more counts as completed and wins
		// over the unlocked and locked states.
		if (levelStars > -1)
			StartCompleted(levelStars);
		else if (levelUnlocked || initiallyOpen)
			StartUnlocked();
		else if (prevUnlocked)
			StartLocked();
		else StartHidden();

		started = true;
	}

	void OnEnable()
	{
		// Skipped on the first enable, which comes before Start; later re-enables rebuild the look
		// from saved progress.
		if (started)
			Start();
	}

	public virtual void OnPlayClick()
	{
		gameObject.SendMessageUpwards("OnLevelClick", id);
	}

	void StartCompleted(int stars)
	{
		button.interactable = true;
		button.targetGraphic.enabled = true;
		locked.SetActive(false);
		itemLocked.SetActive(false);
		completed.SetActive(true);
		UpdateStars(stars);
		// Only the level just completed scrolls into view and animates its paths, then clears the
		// marker so this runs once; other completed levels show their paths at once.
		if (id == Persistance.GetLevelCompleted())
		{
			gameObject.SendMessageUpwards("ScrollTo", gameObject);
			UnlockTransitions();
		}
		else ShowTransitions();
	}

	void StartUnlocked()
	{
		button.interactable = true;
		button.targetGraphic.enabled = true;
		locked.SetActive(false);
		itemLocked.SetActive(false);
		completed.SetActive(false);
		UpdateStars(0);
		AnimateActive();
		gameObject.SendMessageUpwards("ScrollTo", gameObject);
	}

	void StartHidden()
	{
		button.interactable = false;
		button.targetGraphic.enabled = false;
		locked.SetActive(false);
		itemLocked.SetActive(false);
		completed.SetActive(false);
	}

	void StartLocked()
	{
		button.interactable = false;
		button.targetGraphic.enabled = true;
		locked.SetActive(true);
		itemLocked.SetActive(false);
		completed.SetActive(false);
		UpdateStars(0);
	}

	public virtual bool ItemLocked
	{
		get
		{
			// A level needs items only when both an item name and a positive amount are set.
			return !string.IsNullOrEmpty(unlockItem) && unlockAmount > 0;
		}
	}

	public virtual void Unlock()
	{
		locked.SetActive(false);

		// With an item cost, the button stays non-interactive and shows the item lock until
		// UnlockItem succeeds.
		if (ItemLocked)
		{
			itemLocked.SetActive(true);
		}
		else
		{
			button.interactable = true;
			PlayOneShot(unlockAudio);
			Persistance.SetLevelUnlocked(id, true);
			StartNextLevels();
			AnimateActive();
		}
	}

	public virtual void OnUnlockClick()
	{
		UnlockItem();
	}

	public virtual void UnlockItem()
	{
		// Nothing changes when the items cannot be removed; on success the unlock is saved and the
		// following levels are re-evaluated.
		if (Persistance.TryRemoveItem(unlockItem, unlockAmount))
		{
			button.interactable = true;
			itemLocked.SetActive(false);
			PlayOneShot(unlockAudio);
			Persistance.SetLevelUnlocked(id, true);
			StartNextLevels();
		}
	}

	void UpdateStars(int count)
	{
		// Stars with an index below count are shown; a count of 2 with three stars shows the first
		// two.
		for (var i = 0; i < stars.Length; i++)
			stars[i].SetActive(i < count);
	}

	void UnlockTransitions()
	{
		foreach (var transition in transitions)
			transition.Unlock();
		Persistance.ClearLevelCompleted();
	}

	void ShowTransitions()
	{
		foreach (var transition in transitions)
			transition.Show();
	}

	void StartNextLevels()
	{
		foreach (var transition in transitions)
		{
			var next = transition.NextLevel();
			// Rerunning Start on the next levels lets them go from hidden to locked now that this
			// one is unlocked.
			if (next) next.Start();
		}
	}

	void AnimateActive()
	{
		// The Animation component is added on the first call only.
		if (!animation)
			gameObject.AddComponent<Animation>();
		animation.AddClip(activeMotion, activeMotion.name);
		animation.Play(activeMotion.name);
	}

	void OnDebugUnlock()
	{
		button.interactable = true;
		button.targetGraphic.enabled = true;
		locked.SetActive(false);
		itemLocked.SetActive(false);
		completed.SetActive(false);
	}
}
