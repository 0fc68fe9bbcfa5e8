/*
 * Keeps this object across scene loads. Focus changes go to OnApplicationPause, whose body takes
 * no action for either value.
 */
using UnityEngine;

[System.Serializable]
public class PauseListener : MonoBehaviour
{
    public PauseListener()
    {
    }

    public virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
    }

    public virtual void OnApplicationFocus(bool focusStatus)
    {
        OnApplicationPause(focusStatus);
    }
}
