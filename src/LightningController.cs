/*
 * Shows or hides the lightning by switching this object's renderer on or off. Main has an empty
 * body.
 */
using UnityEngine;

[System.Serializable]
public class LightningController : MonoBehaviour
{
    public LightningController()
    {
        
    }

    public virtual void showLightning()
    {
        this.renderer.enabled = true;
    }

    public virtual void hideLightning()
    {
        this.renderer.enabled = false;
    }

    public virtual void Main()
    {

    }
}
