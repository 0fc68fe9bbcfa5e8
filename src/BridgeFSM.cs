/*
 * Remembers the bridge its owner steps on and, a delay after the owner leaves it, decides whether
 * the owner falls. Later state hooks send messages to that remembered bridge.
 */
using System;
using UnityEngine;

[Serializable]
public class BridgeFSM : MonoBehaviour
{
  public float trapTimeOut ;

  protected  UnityEngine.GameObject mBridgeTrap ;

  private  BridgeTrap mBridgeTrapComponent ;

  public BridgeFSM ()
  {
    this.trapTimeOut = 1.5f ;
  }

  public virtual  void onBridgeEnter ( UnityEngine.GameObject bridge )
  {
    this.mBridgeTrap = bridge ;
    this.mBridgeTrapComponent = this .mBridgeTrap .GetComponent< BridgeTrap >() ;
  }

  public virtual  void onBridgeLeave ( UnityEngine.GameObject bridge )
  {
    // The check runs trapTimeOut seconds later, 1.5 by default, so the bridge state is read after
    // the delay, not at the moment of leaving.
    CoroutineUtil .runWithDelay ( this , this .trapTimeOut , this .trapAction ) ;
  }

  private  void trapAction ()
  {
    // The owner dies only if the bridge still exists, its durability is below one and no monster
    // is on it.
    if ( this .mBridgeTrapComponent .durability >= 1 || !this .mBridgeTrap || this .mBridgeTrapComponent .getIsMonsterOnTheBridge () )
      return ;
    this .GetComponent< Player >() .isDied = true ;
    this .mBridgeTrapComponent .blockTilesUnderBridge () ;
  }

  public virtual  void onEnterStateFallingOnTheBridge ()
  {
    if ( ! this .mBridgeTrap )
      return ;
    this .mBridgeTrap .SendMessage ( "instantiateBridge" , "Destroyed" ) ;
  }

  public virtual  void onEnterStateEnterExit ()
  {
    if ( ! this .mBridgeTrap )
      return ;
    this .mBridgeTrap .BroadcastMessage ( "playerExit" , UnityEngine.SendMessageOptions .DontRequireReceiver ) ;
  }

}
