/*
 * Base for behaviours that track pause state. isPaused follows OnPauseGame and OnResumeGame, which
 * PauseController broadcasts.
 */
using UnityEngine;

[System.Serializable]
public class PausableBehavior : CommonBehaviour
{
    protected bool isPaused;
    public PausableBehavior()
    {
    }

    public virtual void OnPauseGame()
    {
        isPaused = true;
    }

    public virtual void OnResumeGame()
    {
        isPaused = false;
    }
}
