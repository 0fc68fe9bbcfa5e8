/*
 * On Awake, clones the avatar prefab picked by the stored avatar index and gives the clone to the
 * camera, pathfinder, input controller and, if set, the view.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpawner : CommonBehaviour
{
	public GameplayView view;
	public CameraTrack mainCamera;
	public PathfinderController pathfinder;
	public InputController controller;

	public GameObject[] avatars;
	
	private void Awake()
	{
		var avatar = Persistance.GetAvatar();
		// The stored index, 0 by default, must lie within avatars or indexing throws.
		var player = base.Clone(avatars[avatar]);
		mainCamera.target = player;
		pathfinder.player = player;
		controller.player = player;
		if(view) view.OnPlayerSpawned(player);
	}
}
