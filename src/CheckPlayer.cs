/*
 * Finds a player that stands on, or optionally can reach, a given tile, and marks that player as
 * this object's target by message. It also turns the object to face the tile under a target.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckPlayer : MonoBehaviour
{
  public CheckPlayer ()
  {
  }

  public virtual  bool checkTile ( Tile targetTile ,  bool isAccessor ,  UnityEngine.GameObject currentTarget )
  {
    // Players are tested in the order the tag search returns them, and the first match wins.
    UnityEngine.GameObject[] playerList = UnityEngine.GameObject .FindGameObjectsWithTag ( "Player" ) ;
    {
      for ( int i = 0 ;
      i < playerList .Length ; ++ i )
      {
        Player character = playerList [ i ] .GetComponent< Player >() ;
        Tile currentTile = character .currentTile ;
        Tile originTile = TileUtil .tileFromPosition ( character .transform .position ) ;
        bool checkFlag ;
        if ( isAccessor )
        {
          // With access checking, a player matches if its current tile can reach the target, is
          // the target, or the tile under its position is the target.
          bool checkAccess = currentTile .isAccessibleTile ( targetTile ) ;
          if ( !checkAccess )
          {
            checkAccess = currentTile == targetTile ;
            if ( !checkAccess )
            {
              checkAccess = targetTile == originTile ;
            }
          }
          checkFlag = checkAccess ;
        }
        else
        {
          bool checkAccess = currentTile == targetTile ;
          if ( !checkAccess )
          {
            checkAccess = targetTile == originTile ;
          }
          checkFlag = checkAccess ;
        }
        if ( checkFlag )
        {
          currentTarget = character .gameObject ;
          this .gameObject .SendMessage ( "setTarget" , character .gameObject ) ;
          return true ;
        }
      }
    }
    return false ;
  }

  public virtual  void rotateCharacter ( UnityEngine.GameObject target )
  {
    // A null target makes the object face the tile under itself.
    UnityEngine.GameObject characterTarget = target == null ? this .gameObject : target ;
    Tile touchedTile = TileUtil .tileFromPosition ( characterTarget .transform .position ) ;
    this .gameObject .transform .LookAt ( touchedTile .gameObject .transform .position ) ;
  }

}
