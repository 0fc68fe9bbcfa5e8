/*
 * Counts nested pause requests. The first Pause saves Time.timeScale, sets it to 0 and broadcasts
 * OnPauseGame. The Resume that matches the last open Pause restores the scale and broadcasts
 * OnResumeGame. Each Pause needs a matching Resume.
 */
using UnityEngine;

[System.Serializable]
public class PauseController : MonoBehaviour
{
    /// <summary>
    /// The number of Pause calls not yet matched by a Resume.
    /// </summary>
    private int queryNumber;
    private float timeScale;
    public PauseController()
    {
    }

    public virtual void Pause()
    {
        ++queryNumber;
        // Pause, Pause, Resume leaves the count at 1, so the game stays paused until a second
        // Resume.
        if (queryNumber == 1)
        {
            timeScale = Time.timeScale;
            Debug.Log("Time stop!");
            Time.timeScale = 0.0F;
            Broadcast("OnPauseGame");
        }
    }

    public virtual void Resume()
    {
        // Extra Resume calls are ignored, so the count never goes below zero.
        if (queryNumber <= 0) return;
        --queryNumber;
        if (queryNumber == 0)
        {
            Time.timeScale = timeScale;
            Broadcast("OnResumeGame");
        }
    }

    public virtual void Broadcast(string funcName)
    {
        // FindObjectsOfType returns only active objects. Sending only to roots with
        // BroadcastMessage reaches each child once.
        GameObject[] gameObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
        for (int i = 0, n = gameObjects.Length; i < n; ++i)
        {
            GameObject item = gameObjects[i];
            if (item && (item.transform.parent == null))
                item.gameObject.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void OnDestroy()
    {
        // Restores the time scale when the controller goes while paused, so the game does not stay
        // frozen.
        if (queryNumber > 0)
            Time.timeScale = timeScale;
    }
}
