/*
 * Tile factory whose behaviour depends on the name of the trap object passed to initialize:
 * FireTrap, LightingTrap or WaterTrap. initialize records which state the trap outputs or sets.
 * proccessState applies the trap to a player state, using the state's wet flag. It also calls
 * loadLightingTile on traps found in the scene by name. deselectTile routes the three known names
 * to processDeselectTrap; other names do nothing.
 */
using UnityEngine;

[System.Serializable]
public class TrapFactory : BasicFactory
{
		
		private GameObject mCurrentTrap = null;
		private readonly string WET;
		
		private bool mIsValid = false;
		
		public TrapFactory()
		{
			// WET is readonly, so it can only be assigned here or at its declaration.
			WET = "wet";
		}
		
		public override ITileFactory create()
		{
			return new TrapFactory();
		}
		
		/// <summary>
		/// Must be called before deselectTile or proccessState, which read mCurrentTrap's name.
		/// </summary>
		public virtual void initialize(GameObject trap)
		{
			
			mIsValid = false;
			
			mCurrentTrap = trap;
			
			var trapName = mCurrentTrap.name;
			
			if ((trapName == "FireTrap"))
			{
				outPutState = WET;
			}
			else if ((trapName == "LightingTrap"))
			{
				outPutState = WET;
			}
			else if ((trapName == "WaterTrap"))
			{
				innerState = WET;
			}
			
		}
		
		public override void deselectTile()
		{
			var trapName = mCurrentTrap.name;
			if ((trapName == "FireTrap"))
			{
				processDeselectTrap();
			}
			else if ((trapName == "LightingTrap"))
			{
				processDeselectTrap();
			}
			else if ((trapName == "WaterTrap"))
			{
				processDeselectTrap();
			}
		}
		
		public override PlayerState proccessState(PlayerState state,GameObject sender,bool isUpdate)
		{
			// A normal call works on a clone and leaves the caller's state untouched; with
			// isUpdate the given state is changed in place.
			PlayerState newState = !isUpdate ? ((PlayerState)state.clone()) : state;
			
			var trapName = mCurrentTrap.name;
			if ((trapName == "FireTrap"))
			{
				// A dry player makes fire valid and passes the red constant for this tile. A wet
				// player is dried and the FireTrap objects get the green constant.
				if (!newState.wet)
				{
					newState.isValid = true;
					mIsValid = false;
					processFireTrap();
				}
				else
				{
					newState.wet = false;	
					mIsValid = true;
					processWaterAndLightingTrap("FireTrap",LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
				}
				
			}
			else if ((trapName == "LightingTrap"))
			{
				// A wet player turns lightning invalid and passes red for LightingTrap objects and
				// green for FireTrap objects.
				if (!newState.wet)
				{
					mIsValid = true;
					processWaterAndLightingTrap("LightingTrap",LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
				}
				else
				{
					processWaterAndLightingTrap("LightingTrap",LightingTileConstants.RED_ANIMATED_LIGHTING_TILE_WITH_ARROW);
					processWaterAndLightingTrap("FireTrap",LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
					newState.isValid = false;
					mIsValid = false;
				}
			}
			else if ((trapName == "WaterTrap"))
			{
				// Water always marks the player wet, which changes how fire and lightning react
				// later.
				newState.wet = true;
				loadLightingTile(gameObject.transform.position, LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
			}
			
			return newState;
		}
		
		/// <summary>
		/// Passes path to loadLightingTile for every SimpleTrap in the scene whose object name
		/// equals trapName; FindObjectsOfType searches the whole scene on each call.
		/// </summary>
		private void processWaterAndLightingTrap(string trapName, string path)
		{
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				if ((go.name == trapName))
				{
					loadLightingTile(go.gameObject.transform.position,path);
				}
			}
			
		}
		
		private void processFireTrap()
		{
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				if ((go.name == "WaterTrap"))
				{
					loadLightingTile(go.gameObject.transform.position,LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW);
				}
			}			
			loadLightingTile(gameObject.transform.position,LightingTileConstants.RED_ANIMATED_LIGHTING_TILE_WITH_ARROW);
		}
		
		/// <summary>
		/// Picks trap objects to pass to deselectTrap by the current trap's name. FireTrap selects
		/// WaterTrap objects and LightingTrap selects FireTrap objects, also clearing mIsValid.
		/// WaterTrap or any other name selects every SimpleTrap.
		/// </summary>
		private void processDeselectTrap()
		{
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				var trapName = mCurrentTrap.name;
				if ((trapName == "FireTrap"))
				{
					if ((go.gameObject.name == "WaterTrap"))
					{
						deselectTrap(go.gameObject);
					}
				}
				else if ((trapName == "LightingTrap"))
				{
					if ((go.gameObject.name == "FireTrap"))
					{
						mIsValid = false;
						deselectTrap(go.gameObject);
					}
				}
				else if ((trapName == "WaterTrap"))
				{
					deselectTrap(go.gameObject);	
				}
				else 
				{
					deselectTrap(go.gameObject);
				}
			}
		}
		
		private void deselectTrap(GameObject trap)
		{
		}
	
		private void loadLightingTile(Vector3 position,string path)
		{
		}

}
