/*
 * Turns pointer input into player movement and camera panning. Each unpaused frame Update handles
 * at most one of press, drag or release. A press on the hero's tile begins path drawing; a drag
 * past the threshold pans the camera unless drawing; a release walks the drawn path or, for a tap,
 * walks a searched path to the tapped tile. Screen positions are projected onto the ground plane
 * at y = 0 before tile lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class InputController : MonoBehaviour {
	
	public GameObject player;
	public SearchPathComponent pathfinder;
	public float sensivity;
	public float dragThreshold;
	
	PathManager pathManager;
	MainPlayerFSM automata;
	bool touchWalk;
	bool drawing;
	
	Vector3 inputPosition;
	
	float trajectory;
	
	UnityEngine.UI.Text debugInfo;
	string debugString;
	
	public InputController()
	{
		sensivity = 1.0f;
		dragThreshold = 1.0f;
		inputPosition = Vector3.zero;
	}

	[NonSerialized]
	static Plane groundZero = new Plane(Vector3.down, Vector3.zero);

	void Start() {
		Input.simulateMouseWithTouches = true;
		pathManager = player.GetComponent<PathManager>();
		automata = player.GetComponent<MainPlayerFSM>();
		debugInfo = GameObject.Find("DebugInfo").GetComponent<UnityEngine.UI.Text>();
	}

	bool touch;

	void Update() {
		// While paused, input is ignored and the touch flag is cleared, so a touch ending during
		// the pause is not reported as a touch release.
		if (Time.timeScale == 0) {
			if (touch) touch = false;
			return;
		}

		// Press, move and release are checked in that order, and only the first that holds is
		// handled this frame.
		if (InputBegin())
		{
			touch = true;
			OnTouchDown();
		}
		else if (InputMoving())
			OnPointerMoved();
		else if (InputReleased())
		{
			OnRelease();
			touch = false;
		}
	}

	bool InputBegin() {
		// Touch devices use the first touch's Began phase; otherwise a left click counts only when
		// the pointer is not over a UI element.
		return Input.touchSupported ? 
			(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
			: (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown((int)MOUSE_BUTTON.LEFT));
	}

	bool InputMoving() {
		bool isMoving = false;
		if (Input.GetMouseButton((int)MOUSE_BUTTON.LEFT) || (Input.touchCount > 0)) {
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null){
				var dx = Input.GetAxis("Mouse X");
				var dy = Input.GetAxis("Mouse Y");
				var dist = Mathf.Sqrt (dx * dx + dy * dy);
				// trajectory sums mouse-axis movement since the press; with dragThreshold 1 and
				// per-frame deltas of (0.3, 0.4), each frame adds 0.5, so the third frame (1.5) is
				// the first reported as moving.
				trajectory += dist;

				isMoving = trajectory > dragThreshold;
			}
		}
		return isMoving;
	}

	bool InputReleased() {
		bool released = Input.GetMouseButtonUp((int)MOUSE_BUTTON.LEFT);
		// On touch devices a release is also reported once a tracked touch leaves no touches;
		// clearing touch here makes it fire once.
		if (Input.touchSupported && touch && Input.touchCount == 0) {
			released = true;
			touch = false;
		}
		return released;
	}

	void OnTouchDown() {
		// Restarts the drag measure and treats the press as a tap until a move clears touchWalk.
		trajectory = 0;
		inputPosition = InputPosition();
		touchWalk = true;
		// A press on the hero's own tile starts drawing a path from it.
		drawing = automata.state != "Run" && TileUtil.tileFromPosition(inputPosition) == TileUtil.tileFromPosition(player.transform.position);
		if (drawing) pathManager.beginPath();
	}

	void OnPointerMoved() {
		var pos = InputPosition();
		// Ground-space delta between successive pointer positions; any reported move turns the
		// gesture from a tap into a drag.
		var dpos = pos - inputPosition;
		inputPosition = pos;
		touchWalk = false;
		if (!drawing) CameraShift.Send(this, Camera.main.gameObject, sensivity * dpos);
	}

	void OnRelease() {
		// A drawn path is walked on release.
		if (drawing && !touchWalk) pathManager.walkPath();
		drawing = false;
		// A tap on the hero's own tile stops the player, a tap on another tile walks the searched
		// path, and an empty path or a point on no tile does nothing.
		if (touchWalk) {
			Tile currTile = TileUtil.tileFromPosition (player.transform.position);
			Tile targetTile = TileUtil.tileFromPosition (InputPosition());
			if(targetTile) {
				if(currTile == targetTile) {
					StopPlayer(currTile);
				} else {
					List<Node> path = pathfinder.StartSearch(currTile, targetTile);
					
					if (path.Count > 0) {
						pathManager.setPath(path);
						pathManager.walkPath ();
					}
				}
			}
			touchWalk = false;
		}

	}

	Vector3 InputPosition() {
		Vector3 pos = Vector3.zero;
		if(Input.touchSupported) {
			if(Input.touchCount > 0)
				pos = Input.touches[0].position;
		}
		else {
			pos = Input.mousePosition;
		}
		// With touch support but no touches, screen point (0,0,0) is projected.
		return raycastGroundZero(pos);
	}

	public virtual void ForceWalk(Tile start, Tile target) {
		pathManager.setPath(pathfinder.StartSearch(start, target), true);
		pathManager.walkPath();
	}

	Vector3 raycastGroundZero(Vector3 position) {
		var res = Vector3.zero;
		float distance;
		Ray cameraRay = Camera.main.ScreenPointToRay(position);
		// Ground hit point, or Vector3.zero when the ray does not hit the plane.
		if(groundZero.Raycast(cameraRay, out distance))
			res = cameraRay.origin + distance * cameraRay.direction.normalized;
		return res;
	}
			
	void StopPlayer(Tile tile) {
		// Restores path drawing and idle animation, returns the FSM to SearchPath, updates the
		// next tile and clears any pending path.
		player.GetComponent<DrawPath>().enabled = true;
		player.GetComponent<RandomAnimationSwitcher>().restartMoving = true;
		player.animation.CrossFade ("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
		automata.fireEvent ("SearchPath");
		
		if (tile)
			player.GetComponent<MovementManager>().updateNextTile ( tile );
		
		pathManager.clearPath ();
	}
}
