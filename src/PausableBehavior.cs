using UnityEngine;

/// <summary>
/// Base class that tracks pause state through the pause messages.
/// </summary>
[System.Serializable]
public class PausableBehavior : CommonBehaviour
{
    protected bool isPaused;
    public PausableBehavior()
    {
    }

    public override void OnPauseGame()
    {
        isPaused = true;
    }

    public override void OnResumeGame()
    {
        isPaused = false;
    }
}
