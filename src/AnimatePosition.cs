/*
 * Drives the object's local position from three animation curves, each scaled per axis. The time
 * window restarts on every enable and either loops or stops at its end.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatePosition : CommonBehaviour
{
  public AnimatePosition ()
  {
    this.y = UnityEngine.AnimationCurve .Linear ( 0f , 0f , 1f , 1f ) ;
    this.scale = UnityEngine.Vector3 .one ;
    this.length = 1f ;
    this.loop = true ;
    // Starting t at the maximum float keeps Update idle until OnEnable resets it to zero.
    this.t = float.MaxValue ;
  }

  public  UnityEngine.AnimationCurve x ;

  public  UnityEngine.AnimationCurve y ;

  public  UnityEngine.AnimationCurve z ;

  public  UnityEngine.Vector3 scale ;

  public  float length ;

  public  bool loop ;

  private  float t ;

  private  void OnEnable ()
  {
    this.t = 0f ;
  }

  private  void Update ()
  {
    // Without looping, the last position set stays in place once t reaches length.
    if ( this .t >= this .length )
      return ;
    this .UpdateTime () ;
    this .UpdatePosition () ;
  }

  private  void UpdateTime ()
  {
    this.t = this .t + UnityEngine.Time .deltaTime ;
    if ( ! this .loop )
      return ;
    // Looping restarts at zero once t passes length, dropping the overshoot; e.g. with length 1, a
    // t of 1.02 becomes 0.
    if ( this .t <= this .length )
      return ;
    this.t = 0f ;
  }

  private  void UpdatePosition ()
  {
    this .transform .localPosition = new UnityEngine.Vector3 ( this .scale .x * this .x .Evaluate ( this .t ) , this .scale .y * this .y .Evaluate ( this .t ) , this .scale .z * this .z .Evaluate ( this .t ) ) ;
  }

}
