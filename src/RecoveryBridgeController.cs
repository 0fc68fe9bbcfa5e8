/*
 * Once its animation clip has played, asks the parent object to instantiate the normal bridge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RecoveryBridgeController : MonoBehaviour
{
  public RecoveryBridgeController ()
  {
  }

  public virtual  IEnumerator Start ()
  {
    // Without an animation nothing is requested, so the bridge isn't replaced.
    if ( ! this .animation )
      yield break ;
    yield return new UnityEngine.WaitForSeconds ( this .animation .clip .length ) ;
    this .gameObject .transform .parent .SendMessage ( "instantiateBridge" , "Normal" ) ;
  }

  public virtual  void Main ()
  {
  }

}
