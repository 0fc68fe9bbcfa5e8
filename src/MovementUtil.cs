/*
 * Step-based movement toward transforms or tiles. Each call moves by speed times deltaTime and
 * reports arrival. The Tile overloads return null once the destination is reached, so callers can
 * store the result back and stop moving when it becomes null.
 */
using UnityEngine;

[System.Serializable]
public sealed class MovementUtil
{
    public MovementUtil()
    {
    }


    public static bool moveTowards(Transform target, Transform destination, float deltaTime)
    {
        // Fixed speed of 4 units per second; at deltaTime 0.02 the step is 0.08.
        float remainingDistance = 4 * deltaTime;
        // Checked before moving, so it is true on the frame whose step covers the whole remaining
        // distance.
        bool reachedDestination = (target.position - destination.position).magnitude <= remainingDistance;
        target.position = Vector3.MoveTowards(target.position, destination.position, remainingDistance);

        return reachedDestination;
    }

    /// <summary>
    /// A null destination means no movement and null is returned.
    /// </summary>
    public static Tile moveTowards(Transform target, Tile destinationTile)
    {
        if (destinationTile != null && moveTowards(target, destinationTile.transform, Time.deltaTime))
        {
            destinationTile = null;
        }
        return destinationTile;
    }

    /// <summary>
    /// Same as the fixed-speed version but uses the caller's speed.
    /// </summary>
    public static Tile moveTowards(Transform target, Tile destinationTile, float deltaTime, float speed)
    {
        float remainingDistance = speed * deltaTime;
        bool reachedDestination = (target.position - destinationTile.transform.position).magnitude <= remainingDistance;
        target.position = Vector3.MoveTowards(target.position, destinationTile.transform.position, remainingDistance);

        Tile currentTile = TileUtil.tileFromPosition(target.position);
        if (reachedDestination && destinationTile != null)
        {
            destinationTile = null;
        }

        return destinationTile;
    }

    public static void lookToTile(Transform target, Tile tile)
    {
        // Uses the target's own height so LookAt turns it only around the vertical axis.
        Vector3 direction = tile.transform.position;
        direction.y = target.position.y;
        target.LookAt(direction);
    }
}
