using System;using Boo.Lang.Runtime;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DrawPath : PathProtocol
{

  public  TouchZoneListener touchListener ;

  public  UnityEngine.AudioClip addAudioClip ;

  public DrawPath ()
  {
    this.mDoorTiles = (List<Tile>) new List<Tile>() ;
    this.mCanContinue = (bool) true ;
    return;
  }

  private  List<Tile> mDoorTiles ;

  private  bool mCanContinue ;

  /// <summary>
  /// Builds the path while the touch is held on the player zone. Moving back onto the tile before
  /// the last one removes the last tile.
  /// </summary>
  public virtual  void Update ()
  {
    RaycastUtil raycast = (RaycastUtil) this .mPathManager .raycast ;
    bool hitOnBranch = raycast .screenRaycast ( "PlayerTouchZone" ) ;
    if ( ! (bool) hitOnBranch || ! UnityEngine.Input .GetMouseButton ( (int) 0 ) )
      return ;
    Tile point = (Tile) TileUtil .tileFromPosition ( raycast .hit .collider .transform .position ) ;
    List<Tile> currentPath = (List<Tile>) this .mPathManager .path ;
    if ( currentPath .Count > 1 && (UnityEngine.Object) currentPath [ currentPath .Count - 2 ] == (UnityEngine.Object) point )
    {
      this .mPathManager .popBack () ;
      if ( (bool) this .touchListener )
      {
        this .touchListener .activateTile ( (Tile) point ) ;
      }
    }
    // A path of 0 or 1 tiles always allows extension again.
    if ( (object) currentPath != null && currentPath .Count <= 1 )
    {
      this.mCanContinue = (bool) true ;
    }
    // After the first step, each new tile must pass the FSM check.
    bool canGo = !(bool) this .mCanContinue ? (bool) ((PlayerPathFSM) ((Component) this) .gameObject .GetComponent< PlayerPathFSM >()) .validateNextTile ( (Tile) point ) : (bool) this .mCanContinue ;
    if ( (bool) point && ! (bool) point .impassable && (bool) canGo )
    {
      Tile parentTile = (Tile) (currentPath .Count <= 0 ? point : currentPath [ currentPath .Count - 1 ]) ;
      // New tiles must be neighbours of the path end. An empty or single-tile path also accepts
      // the touched tile.
      if ( ((UnityEngine.Object) parentTile != (UnityEngine.Object) point && (bool) parentTile .isSuccessor ( (Tile) point )) || currentPath .Count == 0 || currentPath .Count == 1 )
      {
        if ( (bool) this .touchListener )
        {
          this .touchListener .activateTile ( (Tile) point ) ;
        }
        // The add sound plays only from the third tile on, so the starting tile is silent.
        if ( currentPath .Count > 1 )
        {
          this .PlayOneShot ( (AudioClip) this .addAudioClip ) ;
        }
        this .mPathManager .pushBack ( (Tile) point ) ;
        ((Component) this) .gameObject .GetComponent< PlayerPathFSM >() .addTile ( (Tile) point ) ;
      }
    }
    else
    {
      // Listen zones are switched off only when the next tile is refused on a path of 1 or 2 tiles
      // and the touched tile is not already its end.
      if ( (bool) canGo || currentPath .Count <= 0 || currentPath .Count > 2 || (UnityEngine.Object) currentPath [ currentPath .Count - 1 ] == (UnityEngine.Object) point )
      {
        if ( (object) currentPath != null && currentPath .Count > 0 && (UnityEngine.Object) currentPath [ currentPath .Count - 1 ] == (UnityEngine.Object) point )
          this .touchListener .activateTile ( (Tile) point ) ;
        return ;
      }
      this .touchListener .deactivateListenZones ( (Tile) (currentPath .Count <= 0 ? null : (object) currentPath [ currentPath .Count - 1 ]) ) ;
    }
  }

  public virtual  bool canContinue {
    get {
      return (bool) this .mCanContinue ;
    }
    set {
      this.mCanContinue = (bool) value ;
    }
  }

}
