/*
 * Swaps which renderer is visible: activating shows this glow and hides someModel, deactivating
 * does the reverse, and a missing model is skipped.
 */
using UnityEngine;

[System.Serializable]
public class GlowEffectController : MonoBehaviour {
    
	public GameObject someModel;
	
	public GlowEffectController() {}
	
	public virtual void activateGlowEffect()
	{
		renderer.enabled = true;
		changeRenderer(false);
	}
	
	public virtual void deactivateGlowEffect()
	{
		renderer.enabled = false;
		changeRenderer(true);
	}
	
	public virtual void deleteObject () {
		Object.Destroy(gameObject);
	}
	
	void changeRenderer(bool isActivate)
	{
		if(someModel && someModel.renderer)
			someModel.renderer.enabled = isActivate;
	}
}
