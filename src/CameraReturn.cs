using System;using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CameraReturn : CommonBehaviour
{
  public UnityEngine.AnimationCurve speed ;

  public CameraTrack trackBehaviour ;

  public UnityEngine.MonoBehaviour moveBehaviour ;

  private float distance ;

  public CameraReturn ()
  {
    // The minimum speed of 0.1 keeps the return moving near the goal.
    this.speed = (UnityEngine.AnimationCurve) UnityEngine.AnimationCurve .EaseInOut ( (float) 0 , (float) 0.1f , (float) 1 , (float) 1 ) ;
  }

  public override  void OnBehaviourStart ()
  {
    // Starting gap, used so that t is the fraction of the trip still left.
    this.distance = (float) this .Distance ( (UnityEngine.Vector3) this .trackBehaviour .CalculatePosition () ) ;
  }

  private  void OnCameraShift ()
  {
    if ( ! ((Behaviour) this) .enabled || (UnityEngine.Object) this .moveBehaviour == (UnityEngine.Object) null )
      return ;
    this .ChangeBehaviour ( (CommonBehaviour) ((CommonBehaviour) this .moveBehaviour) ) ;
  }

  private  void LateUpdate ()
  {
    UnityEngine.Vector3 desiredTrackPosition = (UnityEngine.Vector3) this .trackBehaviour .CalculatePosition () ;
    float distanceDelta = (float) this .Distance ( (UnityEngine.Vector3) desiredTrackPosition ) ;
    if ( distanceDelta > 0.1f )
    {
      // The value is capped at 1 because the gap can grow past the starting gap if the target
      // moves.
      float t = (float) UnityEngine.Mathf .Min ( (float) (distanceDelta / this .distance) , (float) 1f ) ;
      float speed = (float) ((UnityEngine.AnimationCurve) this .speed) .Evaluate ( (float) t ) ;
      UnityEngine.Vector3 velocity = (UnityEngine.Vector3) (UnityEngine.Time .deltaTime * speed * this .Direction ( (UnityEngine.Vector3) desiredTrackPosition )) ;
      ((Component) this) .transform .position = (UnityEngine.Vector3) (((Component) this) .transform .position + velocity) ;
    }
    else
    {
      this .ChangeBehaviour ( (CommonBehaviour) ((CommonBehaviour) this .trackBehaviour) ) ;
    }
  }

}
