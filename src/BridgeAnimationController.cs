using System;using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BridgeAnimationController : MonoBehaviour
{
  public BridgeAnimationController ()
  {
  }

  /// <summary>
  /// Plays the clip, waits its length, then destroys. If there is no BridgeDestroying component,
  /// destroyBridge is sent as a message, which fails if nothing receives it.
  /// </summary>
  public virtual  IEnumerator playDestroyingBridgeAnimation ()
  {
    if ( ! ((UnityEngine.Object) ((Component) this) .animation) )
      yield break ;
    ((Component) this) .animation .Play () ;
    yield return (object) new UnityEngine.WaitForSeconds ( (float) ((Component) this) .animation .clip .length ) ;
    if ( ((UnityEngine.Object) ((Component) this) .gameObject .GetComponent< BridgeDestroying >()) != (UnityEngine.Object) null )
    {
      ((Component) this) .gameObject .GetComponent< BridgeDestroying >() .destroyBridge () ;
    }
    else
    {
      ((Component) this) .gameObject .SendMessage ( "destroyBridge" ) ;
      UnityEngine.Debug .Log ( (object) "Send message Destroy" ) ;
    }
  }

  public virtual  void playRecoveringBridgeAnimation ()
  {
    if ( ! ((UnityEngine.Object) ((Component) this) .animation) )
      return ;
    ((Component) this) .animation .Play () ;
  }

}
