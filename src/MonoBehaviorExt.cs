/*
 * StartCoroutine<T> runs a routine through a Coroutine<T> wrapper, so its result can be read later
 * from Value. GetOrAddComponent returns the existing component of type T, or adds one when none is
 * found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MonoBehaviorExt
{

    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        Coroutine<T> coroutineObj = new Coroutine<T>();

        coroutineObj.coroutine = obj.StartCoroutine(coroutineObj.InternalRoutine(coroutine));

        return coroutineObj;
    }

    public static T GetOrAddComponent<T>(this Transform child) where T: Component
    {
        T result = child.GetComponent<T>();
        if (result == null)
        {
            result = child.gameObject.AddComponent<T>();
        }
        return result;
    }
}
