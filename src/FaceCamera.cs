/*
 * Aligns the object once at start with the main camera's forward direction.
 */
using UnityEngine;

[System.Serializable]
public class FaceCamera : MonoBehaviour {
    
	
    public FaceCamera(){}
    
	// Use this for initialization
	public virtual void Start () {
		transform.forward = Camera.main.transform.forward;
	}
}
