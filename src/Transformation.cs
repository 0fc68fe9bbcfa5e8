using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
[System.Serializable]
public class Transformation : ScriptableObject
{
	public virtual void  Start ()
	{
	}
	public virtual void  Update ()
	{
	}
}
