/*
 * Bridge handling for monsters. Entering tells the bridge that a monster is on it and, if allowed,
 * that it may be destroyed; leaving clears that flag and forgets the bridge instead of running the
 * fall check.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterBridgeFSM : BridgeFSM
{
  public bool canDestroyBridge ;

  public MonsterBridgeFSM ()
  {
  }

  public virtual  void monsterEnterToTheBridge ( UnityEngine.GameObject bridge )
  {
    this.mBridgeTrap = bridge ;
    this.mBridgeTrap .SendMessage ( "monsterOnTheBridge" , true ) ;
    if ( ! this .canDestroyBridge )
      return ;
    this .mBridgeTrap .SendMessage ( "canIndianDestroy" , true ) ;
  }

  public override  void onBridgeLeave ( UnityEngine.GameObject bridge )
  {
    this.mBridgeTrap .SendMessage ( "monsterOnTheBridge" , false ) ;
    this.mBridgeTrap = null ;
  }

}
