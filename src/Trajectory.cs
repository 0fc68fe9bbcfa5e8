using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
[System.Serializable]
public class Trajectory : MonoBehaviour
{
	public virtual void  Main ()
	{
	}
}
