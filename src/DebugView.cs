/*
 * Debug buttons: one broadcasts OnDebugUnlock through the map view, and the other clears saved
 * progress, adds 100 lives and reloads the current scene.
 */
using UnityEngine;

[System.Serializable]
public class DebugView : CommonBehaviour
{
	public GameObject mapView;

	public DebugView()
	{
	}

	void Awake()
	{
	}

	public virtual void OnOpenMapClick()
	{
		if (mapView != null)
			mapView.BroadcastMessage("OnDebugUnlock", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnResetClick()
	{
		Persistance.Clear();
		Persistance.AddLife(100);
		Application.LoadLevel(Application.loadedLevelName);
	}
}
