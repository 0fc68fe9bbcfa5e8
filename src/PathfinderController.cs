/*
 * Turns pointer or touch input into character paths. A press while the character runs stops it;
 * otherwise pressing and dragging project the pointer onto the y = 0 plane, find the tile there
 * and, when that tile changes, run the pathfinder from the player's tile and pass the nodes to
 * PathManager.setPath. Releasing calls walkPath, which starts or cancels the run, whenever a tile
 * was under the pointer, then hides the marker. Presses and drags are ignored while a magic item
 * is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class PathfinderController : MonoBehaviour
{
	public GameObject player;

	public SearchPathComponent pathfinder;

	public GameObject pointer;

	private Tile target;

	private PathManager pathManager;

	private MainPlayerFSM automata;

	/// <summary>
	/// Horizontal plane at y = 0, used to turn a screen point into a ground position.
	/// </summary>
	[NonSerialized]
	private static Plane groundZero = new Plane(Vector3.down, Vector3.zero);

	private void Start()
	{
		// Lets touches also raise mouse input.
		Input.simulateMouseWithTouches = true;
		this.pathManager = player.GetComponent<PathManager>();
		this.automata = player.GetComponent<MainPlayerFSM>();
	}

	private void Update()
	{
		if (this.InputBegin() && !GameController.sharedInstance().isMagicItemActivated)
		{
			// A new press during a run acts as a stop, not as a new target.
			if (this.automata.state == "Run")
			{
				this.StopCharacter();
			}
			else
			{
				this.UpdateInputTarget();
			}
		}
		else if (this.InputMoving() && !GameController.sharedInstance().isMagicItemActivated)
		{
			this.UpdateInputTarget();
		}
		else if (this.InputReleased())
		{
			// target is null only when no tile lay under the pointer; walkPath itself cancels a
			// path of one tile or fewer.
			if (this.target)
			{
				this.pathManager.walkPath();
			}
			this.pointer.SetActive(false);
			this.target = null;
		}
	}

	private void UpdateInputTarget()
	{
		Vector3 origin = this.raycastGroundZero();
		Tile tile = TileUtil.tileFromPosition(origin);
		// Work happens only when the pointer enters a different tile, so holding still does not
		// rerun the search each frame.
		if (tile != this.target)
		{
			Tile playerTile = TileUtil.tileFromPosition(this.player.transform.position);
			// Stored even when null or the player's own tile, so later frames over the same spot
			// do nothing.
			this.target = tile;
			if (tile && playerTile != tile)
			{
				List<Node> path = this.pathfinder.StartSearch(playerTile, tile);
				this.pathManager.setPath(path);
				if (this.pointer)
				{
					this.pointer.transform.position = tile.transform.position;
					if (!this.pointer.activeSelf)
					{
						this.pointer.SetActive(true);
					}
				}
			}
			else
			{
				// Pointing at nothing or at the player's own tile drops the path and hides the
				// marker.
				this.pathManager.clearPath();
				this.pointer.SetActive(false);
			}
		}
	}

	private bool InputBegin()
	{
		bool result;
		if (Input.touchSupported)
		{
			result = Input.touchCount > 0;
			if (result)
			{
				result = Input.touches[0].phase == TouchPhase.Began;
			}
		}
		else
		{
			// With a mouse, input over UI elements is not reported; -1 is the left mouse pointer
			// id.
			result = !EventSystem.current.IsPointerOverGameObject(-1);
			if (result)
			{
				result = Input.GetMouseButtonDown((int)MOUSE_BUTTON.LEFT);
			}
		}
		return result;
	}

	private bool InputMoving()
	{
		bool result;
		if (Input.touchSupported)
		{
			result = Input.touchCount > 0;
			if (result)
			{
				result = Input.touches[0].phase == TouchPhase.Moved;
			}
		}
		else
		{
			result = !EventSystem.current.IsPointerOverGameObject(-1);
			if (result)
			{
				result = Input.GetMouseButton((int)MOUSE_BUTTON.LEFT);
			}
		}
		return result;
	}

	private bool InputReleased()
	{
		bool result;
		if (Input.touchSupported)
		{
			result = Input.touchCount > 0;
			if (result)
			{
				// Both Ended and Canceled count as a release.
				result = Input.touches[0].phase == TouchPhase.Ended;
				if (!result)
				{
					result = Input.touches[0].phase == TouchPhase.Canceled;
				}
			}
		}
		else
		{
			result = !EventSystem.current.IsPointerOverGameObject(-1);
			if (result)
			{
				result = Input.GetMouseButtonUp((int)MOUSE_BUTTON.LEFT);
			}
		}
		return result;
	}

	private Vector3 InputPosition()
	{
		Vector3 result;
		if (Input.touchSupported)
		{
			// With no touch active the position falls back to the screen origin.
			result = ((Input.touchCount <= 0) ? Vector3.zero : ((Vector3)Input.touches[0].position));
		}
		else
		{
			result = Input.mousePosition;
		}
		return result;
	}

	private void StopCharacter()
	{
		// While running this is the tile being walked to.
		Tile currentTile = player.GetComponent<Player>().currentTile;
		// Tile under this controller's own object, not under the player.
		Tile tile = TileUtil.tileFromPosition(base.gameObject.transform.position);
		// On a bridge tile the stop request is ignored.
		if (!tile || !tile.isBridge)
		{
			this.player.GetComponent<DrawPath>().enabled = true;
			player.GetComponent<RandomAnimationSwitcher>().restartMoving = true;
			player.animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
			this.automata.fireEvent("SearchPath");
			this.pathManager.clearPath();
			// If the step in progress targets a different tile, the tween is redirected to this
			// tile.
			if (currentTile && tile && currentTile.gameObject != tile.gameObject)
			{
				player.GetComponent<MovementManager>().updateNextTile(tile);
			}
		}
	}

	private Vector3 raycastGroundZero()
	{
		Vector3 result = Vector3.zero;
		float distance;
		Ray ray = Camera.main.ScreenPointToRay(this.InputPosition());
		// If the ray misses the plane, Vector3.zero is returned and used as the lookup point.
		if (PathfinderController.groundZero.Raycast(ray, out distance))
		{
			result = ray.origin + distance * ray.direction.normalized;
		}
		return result;
	}
}
