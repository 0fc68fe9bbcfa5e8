/*
 * Moves a UI element's anchored position along two scaled animation curves, restarting on every
 * enable. Time advances by scaled or unscaled frame time and either loops or stops at the end.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatePosition2D : CommonBehaviour
{
  public AnimatePosition2D ()
  {
    this.y = UnityEngine.AnimationCurve .Linear ( 0f , 0f , 1f , 1f ) ;
    this.scale = UnityEngine.Vector2 .one ;
    this.length = 1f ;
    this.loop = true ;
    this.realtime = true ;
    this.t = float.MaxValue ;
  }

  public  UnityEngine.AnimationCurve x ;

  public  UnityEngine.AnimationCurve y ;

  public  UnityEngine.Vector2 scale ;

  public  float length ;

  public  bool loop ;

  public  bool realtime ;

  private  UnityEngine.RectTransform rectTransform ;

  private  float t ;

  private  void OnEnable ()
  {
    this.rectTransform = this .GetComponent< UnityEngine.RectTransform >() ;
    this.t = 0f ;
    // Applying the curves at t zero here puts the element at its start pose before the first
    // Update.
    this .UpdatePosition () ;
  }

  private  void Update ()
  {
    if ( this .t >= this .length )
      return ;
    this .UpdateTime () ;
    this .UpdatePosition () ;
  }

  private  void UpdateTime ()
  {
    // Unscaled time keeps the animation running when the time scale is changed, for example set to
    // zero.
    this.t = this .t + (! this .realtime ? UnityEngine.Time .deltaTime : UnityEngine.Time .unscaledDeltaTime) ;
    if ( ! this .loop )
      return ;
    if ( this .t <= this .length )
      return ;
    this.t = 0f ;
  }

  private  void UpdatePosition ()
  {
    this.rectTransform .anchoredPosition = new UnityEngine.Vector2 ( this .scale .x * this .x .Evaluate ( this .t ) , this .scale .y * this .y .Evaluate ( this .t ) ) ;
  }

}
