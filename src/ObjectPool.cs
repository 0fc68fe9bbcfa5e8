/*
 * Hands out copies of original, reusing ones returned with Free. Free puts an instance under the
 * pool and queues it. Instantiate takes from the queue: when the queue is empty, it first refills
 * it from existing children, or by making one new copy. It then places the instance, detaches it
 * and sends it OnRecycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ObjectPool : CommonBehaviour
{
    public GameObject original;
    public int count;
    private Queue<GameObject> container;
    /// <summary>
    /// Numbers the names of new copies, e.g. "Coin (0)".
    /// </summary>
    private int suffix;
    public ObjectPool()
    {
        count = 1;
        container = new Queue<GameObject>();
    }

    public virtual GameObject Instantiate(Vector3 position, Quaternion rotation)
    {
        if (container.Count < 1)
        {
            // Children found while the queue is empty are objects never queued, such as ones
            // placed in advance. All of them are queued at once, and numbering goes on after them:
            // 3 children make the next suffix 3.
            if (transform.childCount > 0)
            {
                //Need for destroying prealoccated when user changes scenario
                for (int i = 0; i < transform.childCount; i++)
                {
                    container.Enqueue(transform.GetChild(i).gameObject);
                }
                suffix = container.Count;
            }
            else
            {
                GameObject item = GameObject.Instantiate(original, position, rotation) as GameObject;
                item.transform.SetParent(transform);
                item.name = original.name + " (" + suffix + ")";
                container.Enqueue(item);
                suffix++;
            }
        }

        GameObject result = container.Dequeue();
        result.transform.position = position;
        result.transform.rotation = rotation;
        // Detaching means a handed-out instance is not a child, so the child scan above never
        // picks up live objects.
        result.transform.SetParent(null);
        // Lets the instance reset itself. Nothing is logged if no component handles OnRecycle.
        result.SendMessage("OnRecycle", this, SendMessageOptions.DontRequireReceiver);
        return result;
    }

    public virtual void Free(GameObject instance)
    {
        instance.transform.SetParent(transform);
        // The instance's active state is left unchanged.
        container.Enqueue(instance);
    }
}
