using System;using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Base camera mode: it eases toward target plus offset each frame and passes to the move behaviour
/// on a shift.
/// </summary>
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
    if ( ! ((UnityEngine.Object) this .target) )
      return ;
    ((Component) this) .transform .position = (UnityEngine.Vector3) this .CalculatePosition () ;
    ((Component) this) .transform .LookAt ( (UnityEngine.Transform) this .target .transform , (UnityEngine.Vector3) UnityEngine.Vector3 .up ) ;
  }

  private  void Start ()
  {
    ((Component) this) .transform .position = (UnityEngine.Vector3) this .CalculatePosition () ;
    if ( (bool) ((UnityEngine.Object) this .target) )
      ((Component) this) .transform .LookAt ( (UnityEngine.Transform) this .target .transform , (UnityEngine.Vector3) UnityEngine.Vector3 .up ) ;
  }

  private  void LateUpdate ()
  {
    ((Component) this) .transform .position = (UnityEngine.Vector3) UnityEngine.Vector3 .Lerp ( (UnityEngine.Vector3) ((Component) this) .transform .position , (UnityEngine.Vector3) this .CalculatePosition () , (float) this .smoothness ) ;
  }

  private  void OnCameraShift ()
  {
    if ( ! ((Behaviour) this) .enabled )
      return ;
    this .ChangeBehaviour ( (CommonBehaviour) ((CommonBehaviour) this .moveBehaviour) ) ;
  }

  public virtual  UnityEngine.Vector3 CalculatePosition ()
  {
    // With no target the offset is taken from the world origin.
    return (UnityEngine.Vector3) ((this .target == null ? UnityEngine.Vector3 .zero : this .target .transform .position) + this .direction) ;
  }

}
