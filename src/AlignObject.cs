/*
 * At startup, snaps the object onto the centre of the tile beneath it, at a configured height.
 */
using System;
using UnityEngine;

[Serializable]
public class AlignObject : MonoBehaviour
{
  [SerializeField]
  private  float objectPosY ;

  public AlignObject ()
  {
  }

  public virtual  void Start ()
  {
    Tile tileUnder = TileUtil .tileFromPosition ( this .transform .position ) ;
    // With no tile under the object, its position is left unchanged.
    if ( ! tileUnder )
      return ;
    this .transform .position = new UnityEngine.Vector3 ( tileUnder .transform .position .x , this .objectPosY , tileUnder .transform .position .z ) ;
  }

  public virtual  void Main ()
  {
  }

}
