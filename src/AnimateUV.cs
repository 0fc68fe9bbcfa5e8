using UnityEngine;

[System.Serializable]
public class AnimateUV : MonoBehaviour {
    
    /// <summary>
    /// UV units per second; the default (1, 0) scrolls the texture horizontally by one full tile
    /// each second.
    /// </summary>
    public Vector2 uvAnimationRate;
    
    
    public AnimateUV(){
        uvAnimationRate = new Vector2(1.0f, 0.0f);
    }
    
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    public virtual void Update () {
        renderer.material.mainTextureOffset = renderer.material.mainTextureOffset + uvAnimationRate * Time.deltaTime;
    }
}
