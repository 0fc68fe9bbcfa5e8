/*
 * Physics raycasts from an object or from the mouse position. The last hit is kept in mHit and
 * read through hit, so a caller reads hit straight after a call that returned true.
 */
using UnityEngine;

[System.Serializable]
public class RaycastUtil
{
    /// <summary>
    /// Overwritten by every raycast call; it holds no valid data after a miss.
    /// </summary>
    protected RaycastHit mHit;
    [System.NonSerialized]
    protected static readonly LayerMask TILE_LAYER = (LayerMask) (1 << LayerMask.NameToLayer("PlayerTouchZone"));


    public RaycastUtil()
    {
    }

    public virtual bool raycastFromObject(GameObject @object, Vector3 toVector)
    {
        Ray ray = new Ray(@object.transform.position, toVector);
        // Infinite distance, so any collider along the ray counts.
        return Physics.Raycast(ray, out mHit, float.PositiveInfinity);
    }

    public virtual bool raycastFromObjectWithLayer(GameObject @object, Vector3 toVector, string layerName, bool debugDraw)
    {
        Ray ray = new Ray(@object.transform.position, toVector);
        // Debug line is drawn 100 units long, whatever the real hit distance.
        if (debugDraw) Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);

        // Masking with 31 keeps the shift within 0 to 31; an unknown layer name returns -1 and
        // becomes layer 31.
        LayerMask mask = 1 << (LayerMask.NameToLayer(layerName) & 31);

        return Physics.Raycast(ray, out mHit, float.PositiveInfinity, mask.value);
    }

    public virtual bool screenRaycast(string layerName)
    {
        // Needs a camera tagged MainCamera for Camera.main.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        LayerMask mask = 1 << LayerMask.NameToLayer(layerName);
        return Physics.Raycast(ray, out mHit, float.PositiveInfinity, mask.value);
    }

    public virtual bool screenRaycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out mHit, float.PositiveInfinity);
    }

    public virtual RaycastHit hit
    {
        get
        {
            return mHit;
        }
    }
}
