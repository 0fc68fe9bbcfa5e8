/*
 * Sets this renderer's shared material to the entry picked by index.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MaterialSwitcher : CommonBehaviour
{
    public Material[] materials;
    public MaterialSwitcher()
    {
        
    }

    public virtual void  OnSwitchMaterial(int index)
	{
		if (materials.Length > 0) 
		{
			Renderer renderer = GetComponent<Renderer>();
			// Clamps into range. With 4 materials, -3 gives 0 and 10 gives 3. An empty array skips
			// the switch.
			index = Mathf.Min(materials.Length - 1, Mathf.Max(0, index));
			renderer.sharedMaterial = materials[index];
		}
	}
}
