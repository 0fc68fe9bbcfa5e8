/*
 * Only stores a triggerObject reference, set in the inspector. Main has an empty body.
 */
using UnityEngine;

[System.Serializable]
public class TriggerFlag : MonoBehaviour
{
    public GameObject triggerObject;
    public TriggerFlag() 
    {

    }

    public virtual void Main()
    {

    }
}
