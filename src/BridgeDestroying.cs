/*
 * Removes the whole game object this component sits on when destroyBridge is called.
 */
using System;
using UnityEngine;

[Serializable]
public class BridgeDestroying : MonoBehaviour
{
  public BridgeDestroying ()
  {
  }

  public virtual  void destroyBridge ()
  {
    UnityEngine.Object .Destroy ( this .gameObject ) ;
  }

}
