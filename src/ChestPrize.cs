/*
 * One weighted chest prize. PlayOnce moves it onto the clicked chest, plays its animation and a
 * random sound, and after the clip's length moves it back under its original parent. Only then
 * does it add count to the stored total for its item type. Update also advances the clip time each
 * frame by deltaTime(true).
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ChestPrize : CommonBehaviour
{
	public string itemType;
	public int count;
	[Range(1, 1000)]
	public int probability;
	public AudioClip[] soundPack;

	private string storageKey;
	private RectTransform rectTransform;
	private RectTransform hideout;
	private bool isPlaying;

	public ChestPrize()
	{
	}

	public virtual void Update()
	{
		if (enabled)
			animation[animation.clip.name].time = animation[animation.clip.name].time + deltaTime(true);
	}

	public virtual bool PlayOnce(RectTransform chest)
	{
		// Cached on the first call; hideout is the parent the prize returns to after each play.
		if (rectTransform == null)
		{
			storageKey = Persistance.ItemsKey + itemType;
			rectTransform = GetComponent<RectTransform>();
			hideout = (RectTransform)rectTransform.parent;
		}

		// Ignores clicks while a play is running, so one play never grants its reward twice; only a
		// play that starts answers true.
		if (!isPlaying)
		{
			isPlaying = true;

			Button button = chest.GetComponent<Button>();
			if (button != null)
				button.interactable = false;

			rectTransform.SetParent(chest, false);
			rectTransform.localPosition = Vector2.zero;
			animation.Play();
			PlayRandomSound(soundPack);
			ExecuteDelayedRT(() => {
					transform.position = hideout.position;
					rectTransform.SetParent(hideout, false);
					animation.Rewind();

					// The item is granted only when the animation ends, though ChestGame spends
					// the key as soon as this returns true.
					PlayerPrefs.SetInt(storageKey, PlayerPrefs.GetInt(storageKey, 0) + count);

					isPlaying = false;
				}, animation.clip.length);
			return true;
		}
		return false;
	}
}
