/*
 * Delays either a message or a delegate by running a WaitForSeconds coroutine on the given
 * MonoBehaviour, so the delay stops if that behaviour's coroutines stop.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class CoroutineUtil
{
    public CoroutineUtil()
    {
    }

    public static void runWithDelay(MonoBehaviour target, float delay, string triggerName)
    {
        target.StartCoroutine(waitAndTigger(target.gameObject, delay, triggerName));
    }

    private static IEnumerator waitAndTigger(GameObject gameObject, float delay, string triggerName)
    {
        yield return new WaitForSeconds(delay);
        // The object may be destroyed during the wait, so the message is sent only if it still
        // exists.
        if (gameObject)
        {
            gameObject.SendMessage(triggerName);
        }
    }

    public static void runWithDelay(MonoBehaviour target, float delay, Action func)
    {
        target.StartCoroutine(waitAndInvoke(delay, func));
    }

    /// <summary>
    /// Unlike the message variant, this one has no liveness check before func is invoked.
    /// </summary>
    private static IEnumerator waitAndInvoke(float delay, Action func)
    {
        yield return new WaitForSeconds(delay);
        func();
    }
}
