/*
 * Forwards magic, pause and resume to other components and reloads or advances scenes. Awake sets
 * timeScale to 1 so that each scene load starts at normal speed, even if timeScale was left
 * changed.
 */
using UnityEngine;

[System.Serializable]
public class GameplayController : MonoBehaviour
{
	public GameplayController()
	{
	}

	void Awake()
	{
		Time.timeScale = 1;
	}

	public virtual void ToggleMagic(bool state)
	{
		GameController.sharedInstance().isMagicObject(state);
	}

	public virtual void Pause()
	{
		GetComponent<PauseController>().Pause();
	}

	public virtual void Resume()
	{
		GetComponent<PauseController>().Resume();
	}

	public virtual void Restart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public virtual void NextLevel()
	{
		// Past the last scene in the build it wraps to index 0.
		int nextLevel = Application.loadedLevel + 1;
		if (nextLevel >= Application.levelCount)
			nextLevel = 0;
		Application.LoadLevel(nextLevel);
	}
}
