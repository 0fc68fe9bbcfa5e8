using System;using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Plays curves as a local position, scaled per axis. Curve x and z have no default, so they must
/// be set in the inspector.
/// </summary>
[Serializable]
public class AnimatePosition : CommonBehaviour
{
  public AnimatePosition ()
  {
    this.y = (UnityEngine.AnimationCurve) UnityEngine.AnimationCurve .Linear ( (float) 0 , (float) 0 , (float) 1 , (float) 1 ) ;
    this.scale = (UnityEngine.Vector3) UnityEngine.Vector3 .one ;
    this.length = (float) 1 ;
    this.loop = (bool) true ;
    // MaxValue keeps Update idle until OnEnable sets t to 0.
    this.t = (float) float.MaxValue ;
    return;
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
    this.t = (float) 0 ;
  }

  private  void Update ()
  {
    AnimatePosition animatePosition = this;
    // A non-looping run stops once t passes length, leaving the last evaluated frame.
    if ( this .t >= this .length )
      return ;
    animatePosition .UpdateTime () ;
    animatePosition .UpdatePosition () ;
  }

  private  void UpdateTime ()
  {
    this.t = (float) (this .t + UnityEngine.Time .deltaTime) ;
    if ( ! (bool) this .loop )
      return ;
    // A looping run resets to 0 rather than wrapping, so the overshoot past length is dropped.
    if ( this .t <= this .length )
      return ;
    this.t = (float) 0 ;
  }

  private  void UpdatePosition ()
  {
    ((Component) this) .transform .localPosition = (UnityEngine.Vector3) new UnityEngine.Vector3 ( (float) ((float) (this .scale .x * ((UnityEngine.AnimationCurve) this .x) .Evaluate ( (float) this .t )) ) , (float) ((float) (this .scale .y * ((UnityEngine.AnimationCurve) this .y) .Evaluate ( (float) this .t )) ) , (float) ((float) (this .scale .z * ((UnityEngine.AnimationCurve) this .z) .Evaluate ( (float) this .t )) ) ) ;
  }

}
