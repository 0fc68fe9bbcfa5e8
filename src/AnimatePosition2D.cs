using System;using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// UI version of AnimatePosition: it drives anchoredPosition and by default uses unscaled time, so
/// it keeps running while timeScale is 0.
/// </summary>
[Serializable]
public class AnimatePosition2D : CommonBehaviour
{
  public AnimatePosition2D ()
  {
    this.y = (UnityEngine.AnimationCurve) UnityEngine.AnimationCurve .Linear ( (float) 0 , (float) 0 , (float) 1 , (float) 1 ) ;
    this.scale = (UnityEngine.Vector2) UnityEngine.Vector2 .one ;
    this.length = (float) 1 ;
    this.loop = (bool) true ;
    this.realtime = (bool) true ;
    this.t = (float) float.MaxValue ;
    return;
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
    AnimatePosition2D animatePosition2D = this;
    this.rectTransform = (UnityEngine.RectTransform) ((Component) this) .GetComponent< UnityEngine.RectTransform >() ;
    this.t = (float) 0 ;
    // Applies frame 0 at once so the element does not show a stale position for a frame.
    animatePosition2D .UpdatePosition () ;
  }

  private  void Update ()
  {
    AnimatePosition2D animatePosition2D = this;
    if ( this .t >= this .length )
      return ;
    animatePosition2D .UpdateTime () ;
    animatePosition2D .UpdatePosition () ;
  }

  private  void UpdateTime ()
  {
    this.t = (float) (this .t + (! (bool) this .realtime ? UnityEngine.Time .deltaTime : UnityEngine.Time .unscaledDeltaTime)) ;
    if ( ! (bool) this .loop )
      return ;
    if ( this .t <= this .length )
      return ;
    this.t = (float) 0 ;
  }

  private  void UpdatePosition ()
  {
    this.rectTransform .anchoredPosition = (UnityEngine.Vector2) new UnityEngine.Vector2 ( (float) ((float) (this .scale .x * ((UnityEngine.AnimationCurve) this .x) .Evaluate ( (float) this .t )) ) , (float) ((float) (this .scale .y * ((UnityEngine.AnimationCurve) this .y) .Evaluate ( (float) this .t )) ) ) ;
  }

}
