/*
 * Keeps a stack of lighting tile prefab paths for this object and shows one child instance, for
 * the top path. loadLightingTileForObject pushes a path and replaces the shown tile, unless that
 * path is already current. deleteObjectLightingTile pops a path, then rebuilds the tile for the
 * new top, or removes the tile when the stack is empty. currentLighting reports the path of the
 * tile last shown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class LoaderLightingTile : MonoBehaviour
{
    private GameObject mLightingTile;
    private string mExistingPath;
    /// <summary>
    /// Paths in load order; the last one is shown. A path equal to the current one is not pushed
    /// again, but a path can repeat with others in between: loading A, B, A gives [A, B, A].
    /// </summary>
    private List<string> mLightingStack;
    public LoaderLightingTile()
    {
        mLightingStack = new List<string>();
    }

    public virtual void loadLightingTileForObject(string path)
    {
        LoaderLightingTile self = this;
        // Calling again with the current path does nothing, so the tile is not rebuilt and the
        // stack gets no duplicate on top.
        if (mExistingPath != path)
        {
            mLightingStack.Add(path);
            // Unity's bool check is false both before any load and after the tile was destroyed.
            if (mLightingTile)
                Destroy(mLightingTile);
            self.setupTile(path);
            mExistingPath = path;
        }
    }

    public virtual void deleteObjectLightingTile()
    {
        LoaderLightingTile self = this;
        if (mLightingStack.Count > 0)
        {
            mLightingStack.RemoveAt(mLightingStack.Count - 1);
            // With an entry left, the new top is rebuilt and recorded.
            if (mLightingStack.Count > 0)
            {
                mExistingPath = mLightingStack[mLightingStack.Count - 1];
                // Destroy takes effect at the end of the frame, so the old and the new tile exist
                // together until then.
                Destroy(mLightingTile);
                self.setupTile(mLightingStack[mLightingStack.Count - 1]);
            }
            else
            {
                // No entries left: no tile is shown and the recorded path is cleared.
                mExistingPath = string.Empty;
                Destroy(mLightingTile);
            }
        }
        else
        {
            // Removing with an empty stack still clears any tile and the path.
            Destroy(mLightingTile);
            mExistingPath = string.Empty;
        }
    }

    /// <summary>
    /// Loads the prefab and places it under this object, rotated -90 degrees on X, slightly offset
    /// on Z and at half scale. The path must name a GameObject prefab; otherwise the cast gives
    /// null and Instantiate throws.
    /// </summary>
    private void setupTile(string path)
    {
        mLightingTile = GameObject.Instantiate(Resources.Load(path) as GameObject);
        mLightingTile.transform.parent = gameObject.transform;
        mLightingTile.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        mLightingTile.transform.localPosition = new Vector3(0, 0, -0.1758652f);
        mLightingTile.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Empty after the last entry is removed, and null before the first load.
    /// </summary>
    public virtual string currentLighting
    {
        get
        {
            return mExistingPath;
        }
    }
}
