using UnityEngine;

/// <summary>
/// Links fire, lightning and water traps through a wet state carried in PlayerState.
/// </summary>
[System.Serializable]
public class TrapFactory : BasicFactory
{
		
		private GameObject mCurrentTrap = null;
		private readonly string WET;
		
		/** bool */ private bool mIsValid = false;
		
		public TrapFactory()
		{
			WET = "wet";
		}
		
		public override ITileFactory create()
		{
			return new TrapFactory();
		}
		
		/// <summary>
		/// Fire and lightning traps output wet, and a water trap needs it.
		/// </summary>
		public virtual void initialize(GameObject trap)
		{
			
			mIsValid = false;
			
			mCurrentTrap = trap;
			
			/** String */ var trapName = mCurrentTrap.name;
			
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
			TrapFactory self_ = this;
			/** String */ var trapName = mCurrentTrap.name;
			if ((trapName == "FireTrap"))
			{
				self_.processDeselectTrap();
			}
			else if ((trapName == "LightingTrap"))
			{
				self_.processDeselectTrap();
			}
			else if ((trapName == "WaterTrap"))
			{
				self_.processDeselectTrap();
			}
		}
		
		/// <summary>
		/// A clone is used for previews and the state is changed directly for real updates.
		/// </summary>
		public override PlayerState proccessState(PlayerState state,GameObject sender,bool isUpdate)
		{
			TrapFactory self_ = this;
			PlayerState newState = !isUpdate ? ((PlayerState)state.clone()) : state;
			
			/** String */ var trapName = mCurrentTrap.name;
			if ((trapName == "FireTrap"))
			{
				// Fire on a dry player marks the state valid; on a wet player it removes the
				// wetness.
				if (!newState.wet)
				{
					newState.isValid = true;
					mIsValid = false;
					self_.processFireTrap();
				}
				else
				{
					newState.wet = false;	
					mIsValid = true;
					self_.processWaterAndLightinTrap("FireTrap","Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
				}
				
			}
			else if ((trapName == "LightingTrap"))
			{
				// Lightning on a wet player makes the state invalid.
				if (!newState.wet)
				{
					mIsValid = true;
					self_.processWaterAndLightinTrap("LightingTrap","Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
				}
				else
				{
					self_.processWaterAndLightinTrap("LightingTrap","Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow");
					self_.processWaterAndLightinTrap("FireTrap","Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
					newState.isValid = false;
					mIsValid = false;
				}
			}
			else if ((trapName == "WaterTrap"))
			{
				// Water always makes the player wet.
				newState.wet = true;
				self_.loadLightingTile(gameObject.transform.position, "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
			}
			
			return newState;
		}
		
		private void processWaterAndLightinTrap(string trapName, string path)
		{
			TrapFactory self_ = this;
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				if ((go.name == trapName))
				{
					self_.loadLightingTile(go.gameObject.transform.position,path);
				}
			}
			
		}
		
		private void processFireTrap()
		{
			TrapFactory self_ = this;
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				if ((go.name == "WaterTrap"))
				{
					self_.loadLightingTile(go.gameObject.transform.position,"Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
				}
			}			
			self_.loadLightingTile(gameObject.transform.position,"Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow");
		}
		
		/// <summary>
		/// Fire affects water traps, lightning affects fire traps, and every other trap type
		/// affects all traps.
		/// </summary>
		private void processDeselectTrap()
		{
			TrapFactory self_ = this;
			SimpleTrap[] traps = (SimpleTrap[]) FindObjectsOfType(typeof(SimpleTrap));
			
			foreach (SimpleTrap go in traps)
			{
				/** String */ var trapName = mCurrentTrap.name;
				if ((trapName == "FireTrap"))
				{
					if ((go.gameObject.name == "WaterTrap"))
					{
						self_.deselectTrap(go.gameObject);
					}
				}
				else if ((trapName == "LightingTrap"))
				{
					if ((go.gameObject.name == "FireTrap"))
					{
						mIsValid = false;
						self_.deselectTrap(go.gameObject);
					}
				}
				else if ((trapName == "WaterTrap"))
				{
					self_.deselectTrap(go.gameObject);	
				}
				else 
				{
					self_.deselectTrap(go.gameObject);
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
