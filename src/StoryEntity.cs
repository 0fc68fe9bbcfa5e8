/*
 * MonoBehaviour whose Start, Update and Main methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class StoryEntity : MonoBehaviour
{
	public void Start()
	{
	}
	
	public void Update()
	{
	}
	
	public void Main()
	{
	}
}
