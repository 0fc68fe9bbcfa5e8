/*
 * When an object with a Backpack enters the trigger, calls pickup, whose body is empty. rating is
 * not read here.
 */
using UnityEngine;

[System.Serializable]
public class Rating : MonoBehaviour
{
    public int rating;
    public Rating()
    {
        
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Backpack>())
            pickup();
    }

    public virtual void pickup()
    {
    }
}
