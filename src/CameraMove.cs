/*
 * Pans the camera by shifts from CameraShift messages, easing them in and keeping the camera
 * within maxDistance of where tracking would place it. It switches to other behaviours when the
 * target moves, when the camera comes back near that spot, on a home request, or after timeout
 * seconds without input.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraMove : CommonBehaviour
{
  public float maxDistance ;

  public float minDistance ;

  public float smoothness ;

  public float timeout ;

  public UnityEngine.MonoBehaviour timeoutBehaviour ;

  public UnityEngine.MonoBehaviour targetMovedBehaviour ;

  public CameraTrack returnBehaviour ;

  public UnityEngine.MonoBehaviour homeBehaviour ;

  private UnityEngine.Vector3 initialPosition ;

  private UnityEngine.Vector3 shift ;

  private float timestamp ;

  public CameraMove ()
  {
    this.maxDistance = 10f ;
    this.minDistance = 0.1f ;
    this.smoothness = 0.5f ;
    this.timeout = 5f ;
  }

  public override  void OnBehaviourStart ()
  {
    // The reference point is taken once, when this behaviour starts, and later target movement is
    // measured against it.
    this.initialPosition = this.returnBehaviour .CalculatePosition () ;
    this.timestamp = UnityEngine.Time .time ;
  }

  private  void OnCameraShift ( CameraShift msg )
  {
    if ( ! this .enabled )
      return ;
    this .shift = this .shift + msg .shift ;
    this.timestamp = UnityEngine.Time .time ;
  }

  private  void OnCameraHome ()
  {
    this .ChangeBehaviour ( (CommonBehaviour) this .homeBehaviour ) ;
  }

  private  void LateUpdate ()
  {
    float distance = this .Distance ( this .initialPosition ) ;
    if ( UnityEngine.Time .time - this .timestamp <= this .timeout )
    {
      if ( (this .returnBehaviour .CalculatePosition () - this .initialPosition) .magnitude > 0.1f )
      {
        this .ChangeBehaviour ( (CommonBehaviour) this .targetMovedBehaviour ) ;
      }
      else
      {
        // Each frame moves smoothness of the remaining shift; e.g. a shift of 4 at 0.5 moves 2 and
        // leaves 2 for the next frame.
        UnityEngine.Vector3 velocity = UnityEngine.Vector3 .Lerp ( UnityEngine.Vector3 .zero , this .shift , this .smoothness ) ;
        this .shift = this .shift - velocity ;
        this .transform .position = this .transform .position + velocity ;
        // Switching back needs the camera to cross inside minDistance on this frame, having
        // started the frame outside it.
        if ( distance > this .minDistance && this .Distance ( this .initialPosition ) < this .minDistance )
        {
          this .ChangeBehaviour ( (CommonBehaviour) this .returnBehaviour ) ;
        }
        else
        {
          if ( this .Distance ( this .initialPosition ) <= this .maxDistance )
            return ;
          this .transform .position = this .initialPosition + this .maxDistance * (this .transform .position - this .initialPosition) .normalized ;
        }
      }
    }
    else
    {
      // After the timeout, a camera still away from its reference goes to the timeout behaviour;
      // otherwise it goes back to tracking.
      this .ChangeBehaviour ( (CommonBehaviour) (!(distance > this .minDistance) ? this .returnBehaviour : this .timeoutBehaviour) ) ;
    }
  }

}
