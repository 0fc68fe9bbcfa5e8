using System;using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AlignObject : MonoBehaviour
{
  [SerializeField]
  private  float objectPosY ;

  public AlignObject ()
  {
  }

  /// <summary>
  /// Snaps onto the centre of the tile below on X and Z, with a fixed height. With no tile below,
  /// the object stays where it is.
  /// </summary>
  public virtual  void Start ()
  {
    Tile tileUnder = (Tile) TileUtil .tileFromPosition ( ((Component) this) .transform .position ) ;
    if ( ! ((UnityEngine.Object) tileUnder) )
      return ;
    ((Component) this) .transform .position = (UnityEngine.Vector3) new UnityEngine.Vector3 ( (float) ((Component) tileUnder) .transform .position .x , (float) this .objectPosY , (float) ((Component) tileUnder) .transform .position .z ) ;
  }

  public virtual  void Main ()
  {
  }

}
