/*
 * Starts the object's animation after a random delay, so identical objects don't play in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ControllerDefaultAnimation : MonoBehaviour
{
  public ControllerDefaultAnimation ()
  {
  }

  public virtual  IEnumerator Start ()
  {
    if ( ! this .animation )
      yield break ;
    // The integer overload of Range gives 0, 1 or 2 whole seconds.
    float randomValue = UnityEngine.Random .Range ( 0 , 3 ) ;
    yield return new UnityEngine.WaitForSeconds ( randomValue ) ;
    this .animation .Play () ;
  }

  public virtual  void Main ()
  {
  }

}
