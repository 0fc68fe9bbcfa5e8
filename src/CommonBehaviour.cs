/*
 * Base class that bundles helpers shared by game behaviours: scaled or unscaled time, distance and
 * direction to other objects, sound and effect playback, delayed execution through coroutines,
 * cloning, naming and editor-only logging. Control passes between subclasses through
 * ChangeBehaviour, which disables this component, enables the next, then calls this one's stop
 * hook and the next one's start hook in that order. Delayed work runs as coroutines on this
 * component, so DelayEvent, DelayEventRT and the timed PlayEffects need it to keep running
 * coroutines until the delay ends. Sound helpers read the volume from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

[System.Serializable]
public class CommonBehaviour : MonoBehaviour
{
    public bool debug = false;

    /// <summary>
    /// With realtime set, returns unscaled time, which keeps advancing while Time.timeScale is 0,
    /// for example during a pause.
    /// </summary>
    protected virtual float time (bool realtime)
    {
        return (!realtime) ? UnityEngine.Time.time : UnityEngine.Time.unscaledTime;
    }

    protected virtual float deltaTime (bool realtime)
    {
        return (!realtime) ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime;
    }

    protected virtual float Distance (GameObject to)
    {
        return Vector3.Distance (this.transform.position, to.transform.position);
    }
    
    protected virtual float Distance (MonoBehaviour to)
    {
        return Distance (to.gameObject);
    }

    protected virtual float Distance (Vector3 to)
    {
        return Vector3.Distance (this.transform.position, to);
    }

    /// <summary>
    /// Returns a unit vector, so only the heading is kept; when both positions coincide, normalized
    /// gives the zero vector.
    /// </summary>
    protected virtual Vector3 Direction (GameObject to)
    {
        return (to.transform.position - this.transform.position).normalized;
    }

    protected virtual Vector3 Direction (MonoBehaviour to)
    {
        return Direction (to.gameObject);
    }

    protected virtual Vector3 Direction (Vector3 to)
    {
        return (to - this.transform.position).normalized;
    }

    public virtual void OnBehaviourStart ()
    {
    }
    
    public virtual void OnBehaviourStart (object arg0)
    {
    }

    public virtual void OnBehaviourStart (object arg0, object arg1)
    {
    }

    public virtual void OnBehaviourStop ()
    {
    }

    /// <summary>
    /// Setting enabled before the hooks means Unity's own enable and disable callbacks can run
    /// before OnBehaviourStop and OnBehaviourStart; the next behaviour's start hook always comes
    /// last.
    /// </summary>
    public virtual void ChangeBehaviour (CommonBehaviour next)
    {
        this.enabled = false;
        next.enabled = true;
        OnBehaviourStop ();
        next.OnBehaviourStart ();
    }

    public virtual void ChangeBehaviour (CommonBehaviour next, object arg0)
    {
        this.enabled = false;
        next.enabled = true;
        OnBehaviourStop ();
        next.OnBehaviourStart (arg0);
    }

    public virtual void ChangeBehaviour (CommonBehaviour next, object arg0, object arg1)
    {
        this.enabled = false;
        next.enabled = true;
        OnBehaviourStop ();
        next.OnBehaviourStart (arg0, arg1);
    }

    protected virtual float soundVolume {
        get {
            // PlayerPrefs returns 0 when the "volume" key was never saved, so isSoundOn is false
            // until a volume is stored.
            return UnityEngine.PlayerPrefs.GetFloat ("volume");
        }
    }

    protected virtual bool isSoundOn {
        get {
            return soundVolume > 0;
        }
    }

    protected virtual void PlayOneShot (AudioClip clip)
    {
        // A null clip plays nothing; without an audio source on this object, the main camera's
        // source plays the clip instead.
        if (clip != null)
            if (audio)
                audio.PlayOneShot (clip);
            else
                UnityEngine.Camera.main.audio.PlayOneShot (clip);
    }

    protected virtual void PlayOneShot (AudioSource source, AudioClip clip)
    {
        if (clip != null)
            source.PlayOneShot (clip);
    }

    protected virtual void PlayAudio (AudioClip clip)
    {
        if (clip != null) {
            audio.clip = clip;
            audio.Play ();
        }
    }

    protected virtual void PlayRandomSound (AudioClip[] pack)
    {
        // RandomItem gives null for a null or empty pack, so an empty pack plays no sound.
        AudioClip clip = RandomItem (pack);
        if (clip)
            PlayOneShot (clip);
    }

    protected virtual void StopAudio ()
    {
        audio.Stop ();
    }

    protected virtual void PlayEffects (IEnumerable<GameObject> effects, bool state)
    {
        foreach (GameObject fx in effects) {
            fx.SetActive (state);
        }
    }

    protected virtual void PlayEffects (IEnumerable<GameObject> effects)
    {
        PlayEffects (effects, true);
    }

    /// <summary>
    /// The lambda keeps the same collection and enumerates it again when the delay ends, so effects
    /// added to it in the meantime are also turned off.
    /// </summary>
    protected virtual void PlayEffects (IEnumerable<GameObject> effects, float lengthSeconds)
    {
        PlayEffects (effects, true);
        ExecuteDelayed (() => PlayEffects (effects, false), lengthSeconds);
    }

    protected virtual void StopEffects (IEnumerable<GameObject> effects)
    {
        PlayEffects (effects, false);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so at timeScale 0 the action waits indefinitely; the
    /// returned Coroutine can be passed to StopCoroutine to cancel it.
    /// </summary>
    protected virtual Coroutine ExecuteDelayed (Action action, float delay)
    {
        return StartCoroutine (f());
        
        System.Collections.IEnumerator f() {
            yield return new UnityEngine.WaitForSeconds (delay);
            action ();
        }
    }

    /// <summary>
    /// Polls realtimeSinceStartup once per frame, so the action runs on the first frame after the
    /// delay has passed, whatever the time scale is.
    /// </summary>
    protected virtual Coroutine ExecuteDelayedRT (Action action, float delay)
    {
        return StartCoroutine (f());
        
        System.Collections.IEnumerator f() {
            float realtime = UnityEngine.Time.realtimeSinceStartup;
            while (UnityEngine.Time.realtimeSinceStartup - realtime < delay)
                yield return null;
            action ();
        }
    }

    public virtual void DelayEvent (Animator animator, int animatorTriggerId, AudioClip[] soundPack, 
                                     GameObject[] effects, float delay)
    {
        ExecuteDelayed (() => TriggerEvent (animator, animatorTriggerId, soundPack, effects), delay);
    }
    
    public virtual void DelayEventRT (Animator animator, int animatorTriggerId, AudioClip[] soundPack, 
                                     GameObject[] effects, float delay)
    {
        ExecuteDelayedRT (() => TriggerEvent (animator, animatorTriggerId, soundPack, effects), delay);
    }
    
    /// <summary>
    /// A null animator skips only the trigger; the sound and effects still play.
    /// </summary>
    public virtual void TriggerEvent (Animator animator, int animatorTriggerId, AudioClip[] soundPack, GameObject[] effects)
    {
        if (animator != null)
            animator.SetTrigger (animatorTriggerId); 
        PlayRandomSound (soundPack);
        PlayEffects (effects);
    }

    protected virtual GameObject Clone (GameObject prefab)
    {
        return Instantiate (prefab, this.transform.position, this.transform.rotation) as GameObject;
    }

    protected virtual GameObject Clone (GameObject prefab, Transform origin)
    {
        return Instantiate (prefab, origin.position, origin.rotation) as GameObject;
    }

    public static AudioClip RandomItem (AudioClip[] items)
    {
        // Random.Range with int bounds excludes the maximum, so the index stays within 0 to Length
        // - 1.
        if (items == null || items.Length <= 0)
            return null;
        return items[UnityEngine.Random.Range (0, items.Length)];
    }

    /// <summary>
    /// Builds the hierarchy path by prepending each parent's name, for example Gun under Player
    /// under Root gives "Root/Player/Gun".
    /// </summary>
    public virtual string fullName ()
    {
        string curName = gameObject.name;
        for (Transform parent = transform.parent; parent != null; parent = parent.transform.parent)
            curName = ((parent.gameObject.name) + ("/")) + (curName);
        return curName;
    }

    public virtual string typeName {
        get {
            return this.GetType ().Name;
        }
    }

    protected virtual string logPrefix {
        get {
            // Example: on frame 120, an object named Enemy gets the prefix "120. Enemy: ".
            return ((((Time.frameCount) + (". ")) + (gameObject.name)) + (": "));
        }
    }

    /// <summary>
    /// Calls are compiled in only when UNITY_EDITOR is defined, and the message is printed only
    /// when debug is also true.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string message)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (message)));
    }

    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string format, object arg0)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (string.Format (format, arg0))));
    }

    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string format, object arg0, object arg1)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (string.Format (format, arg0, arg1))));
    }

    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string format, object arg0, object arg1, object arg2)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (string.Format (format, arg0, arg1, arg2))));
    }

    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string format, object arg0, object arg1, object arg2, object arg3)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (string.Format (format, new object[] { arg0, arg1, arg2, arg3 }))));
    }

    [Conditional("UNITY_EDITOR")]
    protected virtual void Log (string format, object arg0, object arg1, object arg2, object arg3, object arg4)
    {
        if (debug)
            UnityEngine.Debug.Log (((logPrefix) + (string.Format (format, new object[] { arg0, arg1, arg2, arg3, arg4 }))));
    }
}
