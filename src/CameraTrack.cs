/*
 * Follows a target at a fixed offset, easing across smoothness of the gap each frame, and hands
 * over to the move behaviour on a CameraShift message. Other camera behaviours use
 * CalculatePosition as their goal.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTrack : CommonBehaviour
{
  public UnityEngine.GameObject target ;

  public UnityEngine.Vector3 direction ;

  public float smoothness ;

  public UnityEngine.MonoBehaviour moveBehaviour ;

  public CameraTrack ()
  {
    this.smoothness = 0.5f ;
  }

  private  void OnValidate ()
  {
    if ( ! this .target )
      return ;
    this .transform .position = this .CalculatePosition () ;
    this .transform .LookAt ( this .target .transform , UnityEngine.Vector3 .up ) ;
  }

  private  void Start ()
  {
    this .transform .position = this .CalculatePosition () ;
    if ( this .target )
      this .transform .LookAt ( this .target .transform , UnityEngine.Vector3 .up ) ;
  }

  private  void LateUpdate ()
  {
    // Only the position eases here; the facing set at start or on validation is kept.
    this .transform .position = UnityEngine.Vector3 .Lerp ( this .transform .position , this .CalculatePosition () , this .smoothness ) ;
  }

  private  void OnCameraShift ()
  {
    if ( ! this .enabled )
      return ;
    this .ChangeBehaviour ( (CommonBehaviour) this .moveBehaviour ) ;
  }

  public virtual  UnityEngine.Vector3 CalculatePosition ()
  {
    // With no target, the offset itself, measured from the world origin, is the position.
    return (this .target == null ? UnityEngine.Vector3 .zero : this .target .transform .position) + this .direction ;
  }

}
