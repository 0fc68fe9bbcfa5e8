/*
 * A base tile factory component whose creation and state-processing hooks return null, plus a
 * helper that gives a tile a lighting component.
 */
using System;
using UnityEngine;

[Serializable]
public class BasicFactory : MonoBehaviour, ITileFactory
{
  public string innerState ;

  public string outPutState ;

  public BasicFactory ()
  {
    this.innerState = string.Empty ;
    this.outPutState = string.Empty ;
  }

  public virtual  ITileFactory create ()
  {
    return null ;
  }

  public virtual  PlayerState proccessState ( PlayerState state ,  UnityEngine.GameObject sender ,  bool isUpdate )
  {
    return null ;
  }

  public virtual  void deselectTile ()
  {
  }

  public virtual  void refreshLightingScript ( Tile tile )
  {
    // Checking first keeps a tile from receiving a second LoaderLightingTile component.
    if ( tile .gameObject .GetComponent< LoaderLightingTile >() )
      return ;
    tile .gameObject .AddComponent ( typeof(LoaderLightingTile) ) ;
  }

}
