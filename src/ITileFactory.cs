/*
 * Tile contract: create an instance, map a player state, and deselect.
 */
using UnityEngine;

public interface ITileFactory
{
	ITileFactory create();
	
	PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate);
	
	void deselectTile();
}
