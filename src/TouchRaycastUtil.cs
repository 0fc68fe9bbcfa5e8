/*
 * Raycast helper bound to a single finger id. updateTouch looks that finger up among the current
 * touches and copies its state into mTouch.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TouchRaycastUtil : RaycastUtil
{
    private int mFingerId;
    private Touch mTouch;


    public TouchRaycastUtil(int fingerId)
    {
        mFingerId = fingerId;
    }

    public virtual int fingerId
    {
        get
        {
            return mFingerId;
        }
    }

    private bool updateTouch()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Matched by fingerId rather than index, because indices in Input.touches can change
            // between frames.
            if (Input.touches[i].fingerId == this.mFingerId)
            {
                this.mTouch = Input.touches[i];
                return true;
            }
        }
        // False when the finger is no longer touching; mTouch then keeps its last value.
        return false;
    }
}
