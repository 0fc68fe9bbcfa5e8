/*
 * An empty MonoBehaviour whose constructor, Start, Update and Main do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LevelIntro : MonoBehaviour
{
	public LevelIntro()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
