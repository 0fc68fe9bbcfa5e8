/*
 * Sets this renderer's material render queue from an inspector value.
 */
using UnityEngine;

[System.Serializable]
public class RenderQueue : MonoBehaviour
{
	public float queueValue;
	
	void Start()
	{
		renderer.material.renderQueue = (int) queueValue;
	}
	
	public void Main()
	{
	}
}
