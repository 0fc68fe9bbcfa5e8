/*
 * Builds the player's path as the pointer drags over touch zones. The tile under the pointer is
 * popped as a step back, appended when it continues the path end, or refused, which may deactivate
 * zones. Added tiles go to both the path manager and PlayerPathFSM.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DrawPath : PathProtocol
{

  public  TouchZoneListener touchListener ;

  public  UnityEngine.AudioClip addAudioClip ;

  public DrawPath ()
  {
    this.mDoorTiles = new List<Tile>() ;
    this.mCanContinue = true ;
  }

  private  List<Tile> mDoorTiles ;

  private  bool mCanContinue ;

  public virtual  void Update ()
  {
    RaycastUtil raycast = this .mPathManager .raycast ;
    bool hitOnBranch = raycast .screenRaycast ( "PlayerTouchZone" ) ;
    if ( ! hitOnBranch || ! UnityEngine.Input .GetMouseButton ( (int) MOUSE_BUTTON.LEFT ) )
      return ;
    Tile point = TileUtil .tileFromPosition ( raycast .hit .collider .transform .position ) ;
    List<Tile> currentPath = this .mPathManager .path ;
    // Touching the second-last tile pops the last one, so dragging back undoes steps.
    if ( currentPath .Count > 1 && currentPath [ currentPath .Count - 2 ] == point )
    {
      this .mPathManager .popBack () ;
      if ( this .touchListener )
      {
        this .touchListener .activateTile ( point ) ;
      }
    }
    if ( currentPath != null && currentPath .Count <= 1 )
    {
      this.mCanContinue = true ;
    }
    // While canContinue is false, PlayerPathFSM decides whether the tile may be added. With one
    // tile or fewer in the path, that gate is lifted again.
    bool canGo = !this .mCanContinue ? this .gameObject .GetComponent< PlayerPathFSM >() .validateNextTile ( point ) : this .mCanContinue ;
    if ( point && ! point .impassable && canGo )
    {
      Tile parentTile = currentPath .Count <= 0 ? point : currentPath [ currentPath .Count - 1 ] ;
      // A tile is appended when the path has at most one tile or the tile is a successor of the
      // last one; e.g. after [A,B], only B's successors are accepted.
      if ( (parentTile != point && parentTile .isSuccessor ( point )) || currentPath .Count == 0 || currentPath .Count == 1 )
      {
        if ( this .touchListener )
        {
          this .touchListener .activateTile ( point ) ;
        }
        if ( currentPath .Count > 1 )
        {
          this .PlayOneShot ( this .addAudioClip ) ;
        }
        this .mPathManager .pushBack ( point ) ;
        this .gameObject .GetComponent< PlayerPathFSM >() .addTile ( point ) ;
      }
    }
    else
    {
      // Deactivation happens only when canGo refused the tile, the path holds one or two tiles and
      // the tile isn't the last one. Touching the last tile highlights it again.
      if ( canGo || currentPath .Count <= 0 || currentPath .Count > 2 || currentPath [ currentPath .Count - 1 ] == point )
      {
        if ( currentPath != null && currentPath .Count > 0 && currentPath [ currentPath .Count - 1 ] == point )
          this .touchListener .activateTile ( point ) ;
        return ;
      }
      this .touchListener .deactivateListenZones ( currentPath .Count <= 0 ? null : currentPath [ currentPath .Count - 1 ] ) ;
    }
  }

  public virtual  bool canContinue {
    get {
      return this .mCanContinue ;
    }
    set {
      this.mCanContinue = value ;
    }
  }

}
