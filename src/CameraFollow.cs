/*
 * Keeps the camera at a fixed offset from a target and eases it toward an extra horizontal shift
 * that CameraShift messages build up. It faces the target at start and whenever it snaps.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFollow : MonoBehaviour
{
  public  UnityEngine.GameObject target ;

  public  UnityEngine.Vector3 direction ;

  public  float shiftSmoothness ;

  public  float maxDistance ;

  public  float minDistance ;

  public  UnityEngine.Vector3 shift ;

  public CameraFollow ()
  {
    this.shiftSmoothness = 0.1f ;
    this.maxDistance = 10f ;
    this.minDistance = 0.1f ;
  }

  private  void OnValidate ()
  {
    this.MoveCamera () ;
  }

  private  void Start ()
  {
    this .transform .position = this .target .transform .position + this .direction ;
    this .transform .LookAt ( this .target .transform , UnityEngine.Vector3 .up ) ;
  }

  private  void LateUpdate ()
  {
    this.MoveCamera () ;
  }

  private  void OnCameraShift ( CameraShift msg )
  {
    if ( ! this .enabled )
      return ;
    // A clear message resets the shift; otherwise only the x and z parts add up, so the shift
    // stays horizontal.
    this .shift = !msg .clear ? new UnityEngine.Vector3 ( this .shift .x + msg .shift .x , 0f , this .shift .z + msg .shift .z ) : UnityEngine.Vector3 .zero ;
    if ( this .shift .magnitude <= this .maxDistance )
      return ;
    // Longer shifts are scaled back to maxDistance in the same direction; e.g. (30,0,40) with a
    // limit of 10 becomes (6,0,8).
    this .shift = this .maxDistance * this .shift .normalized ;
  }

  private  void MoveCamera ()
  {
    if ( ! this .target )
      return ;
    UnityEngine.Vector3 desiredLocation = this .target .transform .position + this .direction ;
    UnityEngine.Vector3 currentDistance = this .transform .position - desiredLocation ;
    // It snaps and turns to the target only when there is no shift and it is already within
    // minDistance. Otherwise it moves shiftSmoothness of the way each frame without turning.
    if ( this .shift == UnityEngine.Vector3 .zero && ! (currentDistance .magnitude >= this .minDistance) )
    {
      this .transform .position = desiredLocation ;
      this .transform .LookAt ( this .target .transform , UnityEngine.Vector3 .up ) ;
    }
    else
    {
      this .transform .position = UnityEngine.Vector3 .Lerp ( this .transform .position , desiredLocation + this .shift , this .shiftSmoothness ) ;
    }
  }

  public virtual  void ValidateEditorMode ()
  {
    this.MoveCamera () ;
  }

}
