using System;using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CheckPlayer : MonoBehaviour
{
  public CheckPlayer ()
  {
  }

  /// <summary>
  /// Returns true for the first tagged player that matches and sends setTarget to it. Assigning
  /// currentTarget only changes the local copy, so the caller never sees it.
  /// </summary>
  public virtual  bool checkTile ( Tile targetTile ,  bool isAccessor ,  UnityEngine.GameObject currentTarget )
  {
    UnityEngine.GameObject[] playerList = UnityEngine.GameObject .FindGameObjectsWithTag ( "Player" ) ;
    {
      for ( int i = 0 ;
      i < ((System.Array) playerList) .Length ; ++ i )
      {
        Player character = (Player) ((UnityEngine.GameObject) playerList [ i ]) .GetComponent< Player >() ;
        Tile currentTile = (Tile) character .currentTile ;
        // A player is also matched by the tile under its transform, which can differ from its
        // currentTile while it is moving.
        Tile orginTile = (Tile) TileUtil .tileFromPosition ( ((Component) character) .transform .position ) ;
        bool checkFlag ;
        // In accessor mode, a tile reachable from the player's current tile also counts as a
        // match.
        if ( (bool) isAccessor )
        {
          bool checkAccess = (bool) currentTile .isAccessibleTile ( (Tile) targetTile ) ;
          if ( !checkAccess )
          {
            checkAccess = (bool) ((UnityEngine.Object) currentTile == (UnityEngine.Object) targetTile) ;
            if ( !checkAccess )
            {
              checkAccess = (bool) ((UnityEngine.Object) targetTile == (UnityEngine.Object) orginTile) ;
            }
          }
          checkFlag = (bool) checkAccess ;
        }
        else
        {
          bool checkAccess = (bool) ((UnityEngine.Object) currentTile == (UnityEngine.Object) targetTile) ;
          if ( !checkAccess )
          {
            checkAccess = (bool) ((UnityEngine.Object) targetTile == (UnityEngine.Object) orginTile) ;
          }
          checkFlag = (bool) checkAccess ;
        }
        if ( (bool) checkFlag )
        {
          currentTarget = (UnityEngine.GameObject) ((Component) character) .gameObject ;
          this .gameObject .SendMessage ( "setTarget" , (object) ((Component) character) .gameObject ) ;
          return (bool) true ;
        }
      }
    }
    return (bool) false ;
  }

  /// <summary>
  /// With a null target the object uses its own position, so it looks at the tile it stands on.
  /// This throws if there is no tile there.
  /// </summary>
  public virtual  void rotateCharacter ( UnityEngine.GameObject target )
  {
    UnityEngine.GameObject characterTarget = (UnityEngine.GameObject) ((UnityEngine.Object) target == (UnityEngine.Object) null ? this .gameObject : target) ;
    Tile touchedTile = (Tile) TileUtil .tileFromPosition ( characterTarget .transform .position ) ;
    this .gameObject .transform .LookAt ( (UnityEngine.Vector3) ((Component) touchedTile) .gameObject .transform .position ) ;
  }

}
