/*
 * Static lookups over object arrays using the Boo runtime's equality rules, plus a helper that
 * runs a callback on one component type across a set of GameObjects. TileUtil.setTilesBlocked
 * builds on forEach.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class ArrayUtil : MonoBehaviour
{
    public ArrayUtil()
    {
    }


    /// <summary>
    /// Does a linear scan using the Boo runtime equality operator rather than reference equality,
    /// and stops at the first match.
    /// </summary>
    public static bool contains(object[] array, object item)
    {
        int i = 0;
        int count = array.Length;
        while (i < count)
        {
            if (RuntimeServices.EqualityOperator(array[i], item))
            {
                return true;
            }
            ++i;
        }
        return false;
    }

    [Boo.Lang.DuckTyped()]
    public static object containsObject(object[] array, object item)
    {
        int i = 0;
        int count = array.Length;
        while (i < count)
        {
            if (RuntimeServices.EqualityOperator(array[i], item))
            {
                // Returns the element stored in the array, not the argument, so callers get the
                // array's own instance of an equal value.
                return array[i];
            }
            ++i;
        }
        return null;
    }

    /// <summary>
    /// GameObjects lacking a component of the given type are skipped, so func only ever receives a
    /// real component.
    /// </summary>
    public static void forEach(GameObject[] array, Type componentType, Action<Component> func)
    {
        int i = 0;
        int count = array.Length;
        while (i < count)
        {
            var element = array[i];
            {
                var component = element.GetComponent(componentType);
                {
                    // Uses Unity's implicit bool conversion, which also treats destroyed
                    // components as absent.
                    if (component)
                    {
                        func(component);
                    }
                }
            }
            ++i;
        }
    }

    public virtual void Main()
    {
    }
}
