/*
 * Manages four directional touch zones around a current tile and decides which neighbouring tile a
 * touched zone selects. activateTile moves the listener onto a tile, switches off zones that face
 * a map edge, and keeps only zones over passable successor tiles. validateTileForObject and
 * contains check a touched zone against that tile. deactivateListenZones turns off every zone
 * except one lying over a given previous tile. Start records the starting tile and then
 * deactivates the listener's own object.
 */
using UnityEngine;

[System.Serializable]
public class TouchZoneListener : MonoBehaviour
{
	
	public GameObject leftObject = null;
	public GameObject topObject = null;
	public GameObject rightObject = null;
	public GameObject bottomObject = null;
	
	private Tile mCurrentTile = null;
	
	public virtual void  Start ()
	{
		mCurrentTile = TileUtil.tileFromPosition(gameObject.transform.position);
		
		gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Returns the tile under the touched zone, or null. The tile must be active, passable, a
	/// successor of the current tile and different from it. It must also be accessible, or an
	/// inaccessible tile whose factory is "DoorFactory", so doors still count.
	/// </summary>
	public virtual Tile validateTileForObject(GameObject @object) 
	{
		Tile returnTile = null;
		if(contains(@object)){
		
			Tile tempTile = TileUtil.tileFromPosition(@object.transform.position);
			
			if (tempTile){
				if(tempTile.gameObject.activeInHierarchy){
					if(!tempTile.impassable){
						if(mCurrentTile.isSuccessor(tempTile)){
							if(!mCurrentTile.isAccessibleTile(tempTile) && tempTile.currentFactory == "DoorFactory" ||
								mCurrentTile.isAccessibleTile(tempTile)){
								if(tempTile!=mCurrentTile){
									returnTile = tempTile;	
								}
							}
						}
					}
				}
			}
			
		}
		return returnTile;
	}
	
	/// <summary>
	/// Called before mCurrentTile changes, so edge tests use the new tile. Example on a map 8 wide:
	/// x 0 turns the left zone off and the right zone on, x 7 the reverse, and the Y tests handle
	/// bottom and top the same way.
	/// </summary>
	public virtual void refreshCollision(Tile tile){
		
		if(tile.locationX==0){
			leftObject.SetActive(false);
		}
		
		if(tile.locationY==0){
			bottomObject.SetActive(false);
		}
		
		if(tile.locationX == TileMap.getSingleton().tileMapWidth-1 ){
			rightObject.SetActive(false);
		}
		
		if(tile.locationY == TileMap.getSingleton().tileMapHeight-1 ){
			topObject.SetActive(false);
		}
		
		if((int)mCurrentTile.locationX>=0 && tile.locationX!=0){
			leftObject.SetActive(true);
		}
		
		if((int)mCurrentTile.locationY>=0 && tile.locationY!=0){
			bottomObject.SetActive(true);
		}
		
		if(tile.locationX < TileMap.getSingleton().tileMapWidth -1 ){
			rightObject.SetActive(true);
		}
		
		if(tile.locationY < TileMap.getSingleton().tileMapHeight -1 ){
			topObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only the active zone matching the object is checked, and as a side effect it is switched off
	/// when its tile is not a successor. An object matching no active zone leaves tempTile null and
	/// returns false.
	/// </summary>
	public virtual bool contains(GameObject @object)
	{
		bool containing = false;
		Tile tempTile = null;
		
		if((leftObject==@object)&&leftObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(leftObject.transform.position);
			leftObject.SetActive(mCurrentTile.isSuccessor(tempTile));
		}
		
		if((topObject==@object)&&topObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(topObject.transform.position);
			topObject.SetActive(mCurrentTile.isSuccessor(tempTile));
		}

		if((rightObject==@object)&&rightObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(rightObject.transform.position);
			rightObject.SetActive(mCurrentTile.isSuccessor(tempTile));
		}

		if((bottomObject==@object)&&bottomObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(bottomObject.transform.position);
			bottomObject.SetActive(mCurrentTile.isSuccessor(tempTile));
		}
		
		if(tempTile && !tempTile.impassable && mCurrentTile.isSuccessor(tempTile) && tempTile!=mCurrentTile){
			containing = true;
		}
		else{
			containing = false;
		}
		
		return containing;	
	}
	
	public virtual void activateTile(Tile tile) 
	{
		
		refreshCollision(tile);
		
		// The listener is moved first so the zone children sit over the new tile's neighbours
		// before revalidate reads their positions.
		gameObject.transform.position = tile.gameObject.transform.position;
		mCurrentTile  = tile;
	   	revalidate(tile);
	}

	/// <summary>
	/// Keeps an already active zone only if the tile under it is passable and a successor of the
	/// given tile; zones switched off at map edges stay off.
	/// </summary>
	private void revalidate(Tile tile) 
	{	
	
		Tile rTile = null;
		if(leftObject.activeInHierarchy){
			rTile = TileUtil.tileFromPosition(leftObject.transform.position);
			
			leftObject.SetActive(!rTile.impassable && tile.isSuccessor(rTile));
		}
		
		if(bottomObject.activeInHierarchy){
			rTile = TileUtil.tileFromPosition(bottomObject.transform.position);
			
			bottomObject.SetActive(!rTile.impassable && tile.isSuccessor(rTile));
		}
		
		if(rightObject.activeInHierarchy){
			rTile = TileUtil.tileFromPosition(rightObject.transform.position);
			
			rightObject.SetActive(!rTile.impassable && tile.isSuccessor(rTile));
		}
		
		if(topObject.activeInHierarchy){
			rTile = TileUtil.tileFromPosition(topObject.transform.position);
			
			topObject.SetActive(!rTile.impassable && tile.isSuccessor(rTile));
		}
		
		
	}
	
	public virtual void deactivateListenZones(Tile prevTile)
	{	
		
		// A null previous tile leaves every zone as it is.
		if ((prevTile == null))
		{
			return;
		}
		
		Tile tempTile = null;
		
		if(leftObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(leftObject.transform.position);
			if(tempTile!=prevTile)leftObject.SetActive(false);
		}
		
		if(topObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(topObject.transform.position);
			if(tempTile!=prevTile)topObject.SetActive(false);
		}
		
		if(rightObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(rightObject.transform.position);
			if(tempTile!=prevTile)rightObject.SetActive(false);
		}
		
		if(bottomObject.activeInHierarchy){
			tempTile = TileUtil.tileFromPosition(bottomObject.transform.position);
			if(tempTile!=prevTile)bottomObject.SetActive(false);
		}
		
		
	}
	
}
