using System;using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RecoveryBridgeController : MonoBehaviour
{
  public RecoveryBridgeController ()
  {
  }

  /// <summary>
  /// After the recovery clip finishes, it asks the parent to restore the normal bridge.
  /// </summary>
  public virtual  IEnumerator Start ()
  {
    if ( ! ((UnityEngine.Object) ((Component) this) .animation) )
      yield break ;
    yield return (object) new UnityEngine.WaitForSeconds ( (float) ((Component) this) .animation .clip .length ) ;
    ((Component) ((Component) this) .gameObject .transform .parent) .SendMessage ( "instantiateBridge" , (object) "Normal" ) ;
  }

  public virtual  void Main ()
  {
  }

}
