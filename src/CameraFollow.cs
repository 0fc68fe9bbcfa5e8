using System;using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Follows the target at a fixed offset, plus an XZ shift from messages that is limited to
/// maxDistance.
/// </summary>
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
    this.shiftSmoothness = (float) 0.1f ;
    this.maxDistance = (float) 10f ;
    this.minDistance = (float) 0.1f ;
    return;
  }

  private  void OnValidate ()
  {
    this.MoveCamera () ;
  }

  private  void Start ()
  {
    ((Component) this) .transform .position = (UnityEngine.Vector3) (this .target .transform .position + this .direction) ;
    ((Component) this) .transform .LookAt ( (UnityEngine.Transform) this .target .transform , (UnityEngine.Vector3) UnityEngine.Vector3 .up ) ;
  }

  private  void LateUpdate ()
  {
    this.MoveCamera () ;
  }

  private  void OnCameraShift ( CameraShift msg )
  {
    CameraShift message = (CameraShift) (msg as CameraShift) ;
    if ( ! ((Behaviour) this) .enabled )
      return ;
    // clear resets the shift. Y is always dropped, so shifts stay horizontal. Example: with
    // maxDistance 10, a shift of (8,0,8) becomes about (7.07,0,7.07).
    this .shift = !(bool) message .clear ? (UnityEngine.Vector3) new UnityEngine.Vector3 ( (float) (this .shift .x + message .shift .x) , (float) 0 , (float) (this .shift .z + message .shift .z) ) : (UnityEngine.Vector3) UnityEngine.Vector3 .zero ;
    if ( this .shift .magnitude <= this .maxDistance )
      return ;
    this .shift = (UnityEngine.Vector3) (this .maxDistance * this .shift .normalized) ;
  }

  private  void MoveCamera ()
  {
    if ( ! ((UnityEngine.Object) this .target) )
      return ;
    UnityEngine.Vector3 desiredLocation = (UnityEngine.Vector3) (this .target .transform .position + this .direction) ;
    UnityEngine.Vector3 currentDistance = (UnityEngine.Vector3) (((Component) this) .transform .position - desiredLocation) ;
    // Snaps and re-aims only when there is no shift and the camera is already within minDistance.
    // Otherwise it eases toward the goal without re-aiming.
    if ( this .shift == UnityEngine.Vector3 .zero && ! (currentDistance .magnitude >= this .minDistance) )
    {
      ((Component) this) .transform .position = (UnityEngine.Vector3) desiredLocation ;
      ((Component) this) .transform .LookAt ( (UnityEngine.Transform) this .target .transform , (UnityEngine.Vector3) UnityEngine.Vector3 .up ) ;
    }
    else
    {
      ((Component) this) .transform .position = (UnityEngine.Vector3) UnityEngine.Vector3 .Lerp ( (UnityEngine.Vector3) ((Component) this) .transform .position , (UnityEngine.Vector3) (desiredLocation + this .shift) , (float) this .shiftSmoothness ) ;
    }
  }

  public virtual  void ValidateEditorMode ()
  {
    this.MoveCamera () ;
  }

}
