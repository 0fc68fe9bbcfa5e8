/*
 * The path of waypoints between two map levels. Unlock turns the child waypoint toggles on one at
 * a time with a sound, then unlocks the next level or clicks the intro button. Show turns all of
 * them on at once, silently. The shown flag lets only the first of these calls act. An intro
 * button carries its own LevelTransition, and NextLevel returns that transition's next level when
 * nextLevel is unset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class LevelTransition : CommonBehaviour
{
	public LevelButton nextLevel;
	public Button intro;
	public float waypointDelay;
	public AudioClip waypointAudio;

	private bool shown;

	public LevelTransition()
	{
	}

	public virtual void Unlock()
	{
		if (!shown)
		{
			shown = true;
			StartCoroutine(AnimateWaypoints());
		}
	}

	public virtual void Show()
	{
		if (!shown)
		{
			shown = true;
			for (int i = 0; i < transform.childCount; i++)
				SetWaypoint(transform.GetChild(i).gameObject);
			if (intro)
			{
				intro.interactable = true;
				// The intro's own transition shows its waypoints too.
				intro.GetComponent<LevelTransition>().Show();
			}

		}
	}

	public virtual LevelButton NextLevel()
	{
		return (!nextLevel ? (!intro ? null : intro.GetComponent<LevelTransition>().nextLevel) : nextLevel);
	}

	private void SetWaypoint(GameObject waypoint)
	{
		Toggle toggle = waypoint.GetComponent<Toggle>();
		if (toggle && !toggle.isOn)
			toggle.isOn = true;
	}

	internal IEnumerator AnimateWaypoints()
	{
		int i = 0;
		while (i < transform.childCount)
		{
			// Each waypoint waits waypointDelay first; 4 children at 0.5 s finish in 2 s, followed
			// by one more delay before the final step.
			yield return new WaitForSeconds(waypointDelay);
			SetWaypoint(transform.GetChild(i).gameObject);
			PlayOneShot(waypointAudio);
			i++;
		}

		yield return new WaitForSeconds(waypointDelay);

		if (nextLevel)
		{
			nextLevel.Unlock();
			gameObject.SendMessageUpwards("ScrollTo", nextLevel.gameObject);
		}
		else if (intro)
		{
			intro.interactable = true;
			intro.onClick.Invoke();
		}
		else Debug.LogWarning("No intro or next level defined for transition", this);
	}
}
