/*
 * Holds paths of lighting tile prefabs, relative to a Resources folder, in the form that
 * Resources.Load takes. LoaderLightingTile.setupTile loads by such a path.
 */
using UnityEngine;

[System.Serializable]
public sealed class LightingTileConstants
{
    [System.NonSerialized]
    public const string RED_ANIMATED_LIGHTING_TILE = "Core/prefabs/LightingTile/BlockedDoorLightingTile";
    [System.NonSerialized]
    public const string GREEN_ANIMATED_LIGHTING_TILE = "Core/prefabs/LightingTile/green_anim_tile";
    [System.NonSerialized]
    public const string RED_ANIMATED_LIGHTING_TILE_WITH_ARROW = "Core/prefabs/LightingTile/BlockedRedLightingTileWithArrow";
    [System.NonSerialized]
    public const string GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW = "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow";
    /// <summary>
    /// The class has only constants, so an instance carries no state.
    /// </summary>
    public LightingTileConstants()
    {
        
    }
}
