/*
 * Toggles a wet look, swapping between two materials and showing or hiding the drop objects.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEffect : MonoBehaviour
{
	public Material wetMaterial;
	public Material dryMaterial;
	public GameObject[] drops;

	public void changeCharacterColor()
	{
		// Without a renderer only the drops change.
		if(renderer) renderer.material = wetMaterial;
		setDropsActive(true);
	}
	
	public void resetCharacterColor()
	{
		if(renderer) renderer.material = dryMaterial;
		setDropsActive(false);
	}
	
	void setDropsActive(bool isActive)
	{
		foreach(GameObject drop in drops)
		{
			drop.SetActive(isActive);
		}
	}
}
