/*
 * Swaps a platform for a falling-bridge model loaded and hidden at Start. Two seconds after
 * destroyBridge, the platform's tile is marked blocked and the platform object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlatformDestroyer : MonoBehaviour
{
	public GameObject normal;
	private GameObject bridge;

	void Start()
	{
		// The cast yields null if the loaded asset is not a GameObject.
		bridge = Instantiate( Resources.Load("Core/FBX/n_jungle_t_4_4_fall") ) as GameObject;
		bridge.transform.parent = gameObject.transform;
		bridge.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		// Zeroing the local transform lines the bridge model up with this platform.
		bridge.transform.localPosition = new Vector3(0f, 0f, 0f);
		bridge.SetActive(false);
	}

	public void destroyBridge()
	{
		StartCoroutine(playDestroyingBridgeAnimation());
	}
	
	public IEnumerator playDestroyingBridgeAnimation()
	{
		normal.SetActive(false);
		bridge.SetActive(true);
		yield return new WaitForSeconds(2);
		clearTile();
	}

	public void clearTile()
	{
		// The tile is looked up from this object's position, so it must run before Destroy removes
		// the object.
		Tile tile = TileUtil.tileFromPosition(transform.position);
		if(tile) tile.tileCost = Tile.BLOCKED_TILE;
		Destroy(gameObject);
	}
}
