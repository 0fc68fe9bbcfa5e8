/*
 * Brings the camera back to the tracking position at a speed read from a curve, using the fraction
 * of the starting distance still left. It hands over to tracking once it is within 0.1.
 */
using System;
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
    this.speed = UnityEngine.AnimationCurve .EaseInOut ( 0f , 0.1f , 1f , 1f ) ;
  }

  public override  void OnBehaviourStart ()
  {
    this.distance = this .Distance ( this .trackBehaviour .CalculatePosition () ) ;
  }

  private  void OnCameraShift ()
  {
    // A shift interrupts the return only when a move behaviour is set.
    if ( ! this .enabled || this .moveBehaviour == null )
      return ;
    this .ChangeBehaviour ( (CommonBehaviour) this .moveBehaviour ) ;
  }

  private  void LateUpdate ()
  {
    UnityEngine.Vector3 desiredTrackPosition = this .trackBehaviour .CalculatePosition () ;
    float distanceDelta = this .Distance ( desiredTrackPosition ) ;
    if ( distanceDelta > 0.1f )
    {
      // E.g. starting 10 away and now 5 away gives t 0.5; the cap at one covers a target that has
      // moved further off.
      float t = UnityEngine.Mathf .Min ( distanceDelta / this .distance , 1f ) ;
      float speed = this .speed .Evaluate ( t ) ;
      UnityEngine.Vector3 velocity = UnityEngine.Time .deltaTime * speed * this .Direction ( desiredTrackPosition ) ;
      this .transform .position = this .transform .position + velocity ;
    }
    else
    {
      this .ChangeBehaviour ( (CommonBehaviour) this .trackBehaviour ) ;
    }
  }

}
