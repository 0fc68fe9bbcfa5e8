using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class ArrayUtil : MonoBehaviour
{
    public ArrayUtil()
    {
    }


    public static bool contains(object[] array, object item)
    {
        int i = 0;
        object[] items = array;
        int count = items.Length;
        while (i < count)
        {
            if (RuntimeServices.EqualityOperator(items[i], item))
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
        object[] items = array;
        int count = items.Length;
        while (i < count)
        {
            if (RuntimeServices.EqualityOperator(items[i], item))
            {
                return items[i];
            }
            ++i;
        }
        return null;
    }

    public static void forEach(GameObject[] array, Type componentType, Action<Component> func)
    {
        int i = 0;
        GameObject[] objects = array;
        int count = objects.Length;
        while (i < count)
        {
            var a = objects[i];
            {
                var c = a.GetComponent(componentType);
                {
                    if (c)
                    {
                        func(c);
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
