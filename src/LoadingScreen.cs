/*
 * Start, Update and Main all have empty bodies, so adding this component changes nothing in play.
 */
using UnityEngine;

[System.Serializable]
public class LoadingScreen : MonoBehaviour
{
    public LoadingScreen()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
