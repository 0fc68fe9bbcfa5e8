/*
 * Places one step marker on each tile of a path and picks each marker's prefab from the direction
 * the path enters and leaves that tile. appendTileForObject creates a placeholder marker for the
 * newest tile and adds it to the caller's marker list. recalculateStepList then revisits the first
 * tile, the last tile and every middle tile. stepTypeForSelectedTile compares grid coordinates to
 * choose a StepsType. setupTile swaps in a new instance only when the existing marker's name does
 * not already match that type. The marker list and the path list are owned by the caller and must
 * stay index-aligned, marker i belonging to tile i.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TileStepsController : MonoBehaviour
{
 
	private byte mStepsType;
	private List<GameObject> mStepsLayers = new List<GameObject>();
	
	/// <summary>
	/// Lifts every marker 0.29 units above its tile's position so it sits on the tile surface.
	/// </summary>
	readonly Vector3 MARKER_OFFSET = new Vector3(0,.29f,0);
	
	/// <summary>
	/// Adds a marker for a tile just appended to the path, then re-derives every marker. markerList
	/// must already hold one entry per earlier path tile, because the new marker is added at the
	/// end to stay aligned with the path.
	/// </summary>
	public virtual void  appendTileForObject(GameObject tile, GameObject character, List<GameObject> markerList, List<Tile> path, string messageName, bool isTotem)
	{
		
		// Enum ToString yields the member name, so the placeholder loads from
		// "Core/Prefabs/Steps/<messageName>/TYPE_EMPTY"; recalculateStepList replaces it unless
		// its name already matches.
		var prefabPath = ("Core/Prefabs/Steps/" + messageName) + "/" + StepsType.TYPE_EMPTY;
		
		var prefab = Resources.Load (prefabPath) as GameObject;
		var step = (GameObject)Instantiate(prefab);
		
		step.transform.position = tile.transform.position + MARKER_OFFSET;
		step.transform.rotation = new Quaternion(1,0,0,180);
		step.transform.localScale = new Vector3(2,2,2);
				
		var animation = step.GetComponent(typeof(TileAnimationController)) as TileAnimationController;
		animation.finishAlpha = 1;
		
		markerList.Add(step);
		
		recalculateStepList(markerList,path,messageName,isTotem);
	}
	
	/// <summary>
	/// Does nothing until there are at least two markers, since an end marker needs a neighbour to
	/// have a direction. stepList must be at least as long as markerList, because index i + 1 is
	/// read for every middle marker.
	/// </summary>
	private void  recalculateStepList(List<GameObject> markerList, List<Tile> stepList, string messageName, bool isTotem)
	{
		if ((markerList.Count > 1))
		{
			
			var numberOfSteps = stepList.Count;
			
			// The first tile has no previous tile and is never animated.
			setupTile(markerList,stepList,null,stepList[0],stepList[1],0,messageName,false,false);
			// Only the last tile is animated and can use the TOTEM prefab; its neighbour is
			// numberOfSteps - 2, so the path length decides which marker is treated as the end.
			setupTile(markerList,stepList,stepList[numberOfSteps - 2],stepList[numberOfSteps - 1],null,numberOfSteps - 1,messageName,true,isTotem);
			
			if ((markerList.Count > 2))
			{
				// Middle markers run from index 1 to Count - 2, each typed from both neighbours;
				// with exactly two markers this loop is skipped.
				for (int i = 1;i < (markerList.Count - 1);i++)
				{
					setupTile(markerList,stepList,stepList[i - 1],stepList[i],stepList[i + 1],i,messageName,false,false);
				}
			}
			
		}
	}
	
	
	/// <summary>
	/// Replaces markerList[indexToDelete] with a fresh instance of the prefab for the computed
	/// type. A null previous or next tile marks the path start or end.
	/// </summary>
	private void  setupTile(List<GameObject> markerList, List<Tile> stepList, Tile previous, Tile selected, Tile next, int indexToDelete, string messageName, bool animated, bool isTotem)
	{
		
		var type = stepTypeForSelectedTile(previous,selected,next);
		
		var prefabPath = ((("Core/Prefabs/Steps/" + messageName) + "/") + ((!isTotem) ? type.ToString() : "TOTEM"));
		
		// Unity names instantiated copies "<prefab name>(Clone)", so a marker already created from
		// the prefab named after this type is kept and not rebuilt.
		var prefabName = type + "(Clone)";
		
		if ((prefabName != markerList[indexToDelete].name))
		{
			var prefab = Resources.Load (prefabPath) as GameObject;
			var stepObject = (GameObject)Instantiate(prefab);
			
			stepObject.transform.position = selected.gameObject.transform.position + MARKER_OFFSET;
			
			// Animated markers start fully transparent; the TileAnimationController is given
			// finishAlpha 1 as its target.
			if (animated)
			{
				var tempColor = stepObject.renderer.material.color;
				tempColor.a = 0;
				
				stepObject.renderer.material.color = tempColor;
			}
			
			var animation = stepObject.GetComponent(typeof(TileAnimationController)) as TileAnimationController;
			animation.finishAlpha = 1;
			animation.animated = animated;
			
			// The old marker is destroyed and the new one is inserted at the same index, so list
			// positions keep matching path positions.
			Destroy(markerList[indexToDelete]);
			
			markerList.RemoveAt(indexToDelete);
			markerList.Insert(indexToDelete,stepObject);
		}
	}
	
	/// <summary>
	/// Returns TYPE_EMPTY when no rule matches, for example when neighbouring tiles share both
	/// coordinates. A larger Y counts as top.
	/// </summary>
	private StepsType  stepTypeForSelectedTile(Tile previous, Tile selected, Tile next)
	{
		StepsType type = StepsType.TYPE_EMPTY;
		
		// Unity objects convert to false when null, so a missing previous tile selects the start
		// rule. Example: selected (2,3) and next (3,3) give TYPE_CENTER_RIGHT.
		if ((!previous))
		{
			if ((selected.locationX < next.locationX))
			{
				type = StepsType.TYPE_CENTER_RIGHT;
			}
			else if ((selected.locationX > next.locationX))
			{
				type = StepsType.TYPE_CENTER_LEFT;
			}
			else if ((selected.locationY > next.locationY))
			{
				type = StepsType.TYPE_CENTER_BOTTOM;
			}
			else if ((selected.locationY < next.locationY))
			{
				type = StepsType.TYPE_CENTER_TOP;
			}
								
		}
		else if ((!next))
		{
			if ((selected.locationX < previous.locationX))
			{
				type = StepsType.TYPE_RIGHT_CENTER;
			}
			else if ((selected.locationX > previous.locationX))
			{
				type = StepsType.TYPE_LEFT_CENTER;
			}
			else if ((selected.locationY > previous.locationY))
			{
				type = StepsType.TYPE_BOTTOM_CENTER;
			}
			else if ((selected.locationY < previous.locationY))
			{
				type = StepsType.TYPE_TOP_CENTER;
			}
			
		}
		else 
		{
			// The straight checks run first. The corner chain below is a separate if, so a match
			// there overwrites them. Example: previous (1,1), selected (2,1) and next (2,2) match
			// no straight rule, then give TYPE_LEFT_TOP.
			if (((previous.locationX < selected.locationX) && (selected.locationX < next.locationX)))
			{
				type = StepsType.TYPE_LEFT_RIGHT;
			}
			else if (((previous.locationX > selected.locationX) && (selected.locationX > next.locationX)))
			{
				type = StepsType.TYPE_RIGHT_LEFT;
			}
			else if (((previous.locationY < selected.locationY) && (selected.locationY < next.locationY)))
			{
				type = StepsType.TYPE_BOTTOM_TOP;
			}				
			else if (((previous.locationY > selected.locationY) && (selected.locationY > next.locationY)))
			{
				type = StepsType.TYPE_TOP_BOTTOM;
			}
				
			/** Angle edge */ 
			if (((previous.locationX < selected.locationX) && (selected.locationY < next.locationY)))
			{
				type = StepsType.TYPE_LEFT_TOP;
			}
			else if (((previous.locationX < selected.locationX) && (selected.locationY > next.locationY)))
			{
				type = StepsType.TYPE_LEFT_BOTTOM;
			}
			else if (((previous.locationY < selected.locationY) && (selected.locationX > next.locationX)))
			{
				type = StepsType.TYPE_BOTTOM_LEFT;
			}
			else if (((previous.locationY > selected.locationY) && (selected.locationX > next.locationX)))
			{
				type = StepsType.TYPE_TOP_LEFT;
			}
			else if (((previous.locationX > selected.locationX) && (selected.locationY < next.locationY)))
			{
				type = StepsType.TYPE_RIGHT_TOP;
			}
			else if (((previous.locationY > selected.locationY) && (selected.locationX < next.locationX)))
			{
				type = StepsType.TYPE_TOP_RIGHT;
			}
			else if (((previous.locationX > selected.locationX) && (selected.locationY > next.locationY)))
			{
				type = StepsType.TYPE_RIGHT_BOTTOM;
			}
			else if (((previous.locationY < selected.locationY) && (selected.locationX < next.locationX)))
			{
				type = StepsType.TYPE_BOTTOM_RIGHT;
			}
			
		}
		
		return type;
	}
	
}
