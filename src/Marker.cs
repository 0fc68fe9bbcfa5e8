/*
 * Removes its whole GameObject when DestroyMarker is called.
 */
using UnityEngine;

[System.Serializable]
public class Marker : MonoBehaviour
{
    public Marker()
    {

    }

    public virtual void DestroyMarker()
    {
        Destroy(this.gameObject);
    }
}
