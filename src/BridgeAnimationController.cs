/*
 * Plays the bridge's animation. On destruction, it waits for the clip to finish and then tells the
 * bridge to destroy itself, directly or by message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BridgeAnimationController : MonoBehaviour
{
  public BridgeAnimationController ()
  {
  }

  public virtual  IEnumerator playDestroyingBridgeAnimation ()
  {
    if ( ! this .animation )
      yield break ;
    this .animation .Play () ;
    // The bridge is removed only after the clip has fully played.
    yield return new UnityEngine.WaitForSeconds ( this .animation .clip .length ) ;
    if ( this .gameObject .GetComponent< BridgeDestroying >() != null )
    {
      this .gameObject .GetComponent< BridgeDestroying >() .destroyBridge () ;
    }
    else
    {
      // Without a BridgeDestroying component, any destroyBridge method on the object's components
      // receives the message instead.
      this .gameObject .SendMessage ( "destroyBridge" ) ;
      UnityEngine.Debug .Log ( "Send message Destroy" ) ;
    }
  }

  public virtual  void playRecoveringBridgeAnimation ()
  {
    if ( ! this .animation )
      return ;
    this .animation .Play () ;
  }

}
