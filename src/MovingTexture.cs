/*
 * Scrolls this renderer's main texture offset by velocity each second.
 */
using UnityEngine;

[System.Serializable]
public class MovingTexture : MonoBehaviour
{
    public Vector2 velocity;
    private MeshRenderer meshRenderer;
    public MovingTexture()
    {
        
    }

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	private void Update () 
	{
        // A velocity of (0.5, 0) moves the offset 0.5 per second. Reading material gives this
        // renderer its own material instance.
        meshRenderer.material.mainTextureOffset += Time.deltaTime * velocity;
	}
}
