/*
 * Keeps the ordered list of tiles a character will walk, beginning with the tile it stands on, and
 * reacts to state-machine callbacks for searching, idling, stopping and dying. Paths are built
 * either by setPath from pathfinder nodes or by beginPath from a screen touch, and walkPath turns
 * a built path into a Run event or cancels it. MovementManager consumes the list from the front
 * through popFront while walking. Each clear walks the old tiles to fire removeTileMessage,
 * deselect them and notify PlayerPathFSM before emptying the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PathManager : PausableBehavior
{
	private readonly Vector3 MARKER_OFFSET = new Vector3(0f, 0.164062f, 0f);
	public GameObject pathMarker;

	public string appendTileMessage = "AddPathFrom*CharacterName*";

	public string removeTileMessage = "RemovePathFrom*CharacterName*";

	public string characterFolderName = "Lara";

	public bool isNeedStartSearch;

	public string tapHeroKey = "g_Lara_tap_hero_";

	/// <summary>
	/// Index 0 is the start or most recently reached tile; later entries are the tiles still to
	/// visit, in order.
	/// </summary>
	private List<Tile> mPath = new List<Tile>();

	private RaycastUtil mRaycastUtil = new RaycastUtil();

	/// <summary>
	/// Last tile returned by popFront; pushFront reinserts this tile at the head.
	/// </summary>
	private Tile mTempTile;

	private bool mNeedDestroyLast;

	public virtual void setPath(List<Node> nodes, bool isSilence)
	{
		// Captured before clearing, so the new path starts from the tile under the character.
		Tile tile = TileUtil.tileFromPosition(base.transform.position);
		this.mRaycastUtil = new RaycastUtil();
		this.clearPath();
		FSMUtil.fireEvent(base.gameObject, "SearchPath");
		this.pushBack(tile, isSilence);
		// Nodes are appended from last to first. Example: nodes [C, B, A] with the character on S
		// gives the path [S, A, B, C].
		for (int i = nodes.Count - 1; i > -1; i--)
		{
			this.pushBack(nodes[i].SelectedTile);
		}
	}

	public virtual void setPath(List<Node> nodes)
	{
		this.setPath(nodes, false);
	}

	public virtual void walkPath()
	{
		TouchZoneListener touchListener = base.gameObject.GetComponent<DrawPath>().touchListener;
		if (touchListener)
		{
			touchListener.gameObject.SetActive(false);
		}
		this.drawLineMgr.canContinue = true;
		// Count above 1 means at least one tile beyond the start tile; a path of one tile is
		// cancelled.
		if (this.mPath.Count > 1 && this.canRun())
		{
			if (base.gameObject.GetComponent<TotemMoving>().totem == null || this.validateTotemOnStart())
			{
				this.validatePath();
				FSMUtil.fireEvent(base.gameObject, "Run");
				this.isNeedStartSearch = false;
				return;
			}
		}
		// Any rejection ends here: the path is discarded and CanceledSearch is fired instead of
		// Run.
		this.clearPath();
		this.isNeedStartSearch = false;
		FSMUtil.fireEvent(base.gameObject, "CanceledSearch");
	}

	private bool validateTotemOnStart()
	{
		bool result = true;
		if (base.gameObject.GetComponent<TotemMoving>().totem != null)
		{
			Tile tile = TileUtil.tileFromPosition(base.gameObject.GetComponent<TotemMoving>().totem.transform.position);
			// A path of one tile or less, or one whose first or second tile holds the totem, is
			// checked by the totem's controller; any other path passes, as does a totem with no
			// TotemController.
			if (this.mPath.Count <= 1 || this.mPath[0] == tile || this.mPath[1] == tile)
			{
				if (base.gameObject.GetComponent<TotemMoving>().totem.GetComponent<TotemController>() != null)
				{
					TotemController totemController = base.gameObject.GetComponent<TotemMoving>().totem.GetComponent<TotemController>();
					result = totemController.isCanStartPath(this.mPath);
				}
			}
			else
			{
				result = true;
			}
			return result;
		}
		return result;
	}

	public virtual bool beginPath()
	{
		// The inner result is discarded, so this overload returns false in every case.
		this.beginPath(null);
		return false;
	}

	private bool beginPath(Tile selectedTile)
	{
		this.drawLineMgr.canContinue = true;
		// The touch zone is tried first; the general screen raycast runs only when it misses.
		bool touchZoneHit = this.mRaycastUtil.screenRaycast("PlayerTouchZone");
		bool begun;
		if (!touchZoneHit && !this.mRaycastUtil.screenRaycast())
		{
			begun = false;
		}
		else
		{
			Tile tile = ((selectedTile != null) ? selectedTile : TileUtil.tileFromPosition(base.transform.position));
			// A touch-zone hit starts from the tile directly; otherwise the ray must have hit the
			// start tile's own object.
			if (tile && ((tile.gameObject == this.mRaycastUtil.hit.collider.gameObject && !touchZoneHit) || (touchZoneHit && tile)))
			{
				TouchZoneListener touchListener = base.gameObject.GetComponent<DrawPath>().touchListener;
				if (touchListener)
				{
					base.gameObject.GetComponent<DrawPath>().touchListener.gameObject.SetActive(true);
					base.gameObject.GetComponent<DrawPath>().touchListener.gameObject.transform.position = base.gameObject.transform.position;
				}
				// Starting a path resets it to just the start tile and re-enters SearchPath.
				this.clearPath();
				this.pushBack(tile);
				base.gameObject.GetComponent<PlayerPathFSM>().startPath(tile);
				FSMUtil.fireEvent(base.gameObject, "SearchPath");
				begun = true;
			}
			else
			{
				begun = false;
			}
		}
		return begun;
	}

	public virtual RaycastUtil raycast
	{
		get
		{
			return this.mRaycastUtil;
		}
	}

	public virtual void onEnterStateSearchPath()
	{
		base.enabled = true;
		this.mNeedDestroyLast = false;
		this.drawLineMgr.enabled = true;
		this.drawLineMgr.canContinue = true;
		this.clearPath();
		// Snaps x and z to the tile centre while keeping height, so the new path begins from an
		// aligned position.
		Tile tile = TileUtil.tileFromPosition(base.transform.position);
		if (tile)
		{
			base.transform.position = new Vector3(tile.transform.position.x, base.transform.position.y, tile.transform.position.z);
		}
	}

	public virtual void onLeaveStateSearchPath()
	{
		base.enabled = false;
		this.drawLineMgr.enabled = false;
	}

	private DrawPath drawLineMgr
	{
		get
		{
			return base.gameObject.GetComponent<DrawPath>();
		}
	}

	public virtual void onEnterStateIdle()
	{
		Tile tile = TileUtil.tileFromPosition(base.transform.position);
		if (tile)
		{
			base.transform.position = new Vector3(tile.transform.position.x, base.transform.position.y, tile.transform.position.z);
		}
		base.enabled = true;
		// With isNeedStartSearch the path is kept and the state goes straight back to SearchPath;
		// otherwise reaching idle drops the path.
		if (!this.isNeedStartSearch)
		{
			this.clearPath();
		}
		else
		{
			base.animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
			FSMUtil.fireEvent(base.gameObject, "SearchPath");
		}
	}

	public virtual void onLeaveStateIdle()
	{
		base.enabled = false;
	}

	public virtual List<Tile> path
	{
		get
		{
			return this.mPath;
		}
	}

	public virtual void clearPath()
	{
		this.clearPath(null);
	}

	public virtual void clearPath(Tile newTile)
	{
		PlayerPathFSM playerPathFSM = base.gameObject.GetComponent<PlayerPathFSM>();
		this.mNeedDestroyLast = false;
		foreach (Tile tile in this.mPath)
		{
			FSMUtil.fireEvent(tile.gameObject, this.removeTileMessage);
			// The factory is looked up by the component type name stored on the tile; a tile
			// without that component is not deselected.
			ITileFactory tileFactory = tile.transform.gameObject.GetComponent(tile.currentFactory) as ITileFactory;
			if (tileFactory != null)
			{
				tileFactory.deselectTile();
			}
			tile.transform.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			if (playerPathFSM)
			{
				playerPathFSM.removeTile(tile, false);
			}
			tile.gameObject.BroadcastMessage("forceDropLighting", SendMessageOptions.DontRequireReceiver);
		}
		// Emptied only after every tile has been notified, so the loop never sees the list change.
		this.mPath.Clear();
		if (this.drawLineMgr)
		{
			this.drawLineMgr.canContinue = true;
		}
		if (newTile)
		{
			this.pushBack(newTile, true);
		}
	}

	public virtual void pushBack(Tile tile)
	{
		this.pushBack(tile, false);
	}

	public virtual void pushBack(Tile tile, bool isSilence)
	{
		this.mPath.Add(tile);
	}

	public virtual void pushFront(Tile tile)
	{
		if (this.mTempTile)
		{
			this.mPath.Insert(0, this.mTempTile);
		}
	}

	public virtual Tile popFront()
	{
		Tile tile = null;
		if (this.mPath.Count > 0)
		{
			// The removed head is remembered for pushFront.
			tile = (this.mTempTile = this.mPath[0]);
			this.mPath.RemoveAt(0);
		}
		else if (base.gameObject.GetComponent<TotemMoving>().totem == null && this.mPath.Count == 1 && this.mPath[0].isBridge)
		{
			tile = null;
			this.mPath.RemoveAt(0);
		}
		return tile;
	}

	public virtual void popBack()
	{
		this.popBack(false);
	}

	public virtual void popBack(bool isSilence)
	{
		Tile item = null;
		if (this.mPath.Count > 0)
		{
			int last = this.mPath.Count - 1;
			item = this.mPath[last];
			base.gameObject.GetComponent<PlayerPathFSM>().removeTile(this.mPath[last], isSilence);
			FSMUtil.fireEvent(this.mPath[last].gameObject, this.removeTileMessage);
			this.mPath.RemoveAt(last);
		}
		// popBack never leaves the path empty: removing the only tile re-adds it after its removal
		// notices have fired. Example: [A] sends notices for A and ends as [A] again.
		if (this.mPath.Count == 0 && item)
		{
			this.pushBack(item);
		}
	}

	public virtual void onEnterStateRun()
	{
	}

	private void validatePath()
	{
	}

	private bool canRun()
	{
		return true;
	}

	public virtual void onEnterStateDeath()
	{
		this.clearPath();
	}

	public virtual void onEnterStateStop()
	{
		this.clearPath();
	}

	public virtual void LogPath()
	{
		// Prints the tiles joined by dashes, using each tile's ToString.
		Debug.Log(string.Join("-", this.mPath));
	}
}
