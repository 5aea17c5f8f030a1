/*
 * Lets a coroutine hand back a value of type T. InternalRoutine steps the inner routine and passes
 * its yields on to Unity, stopping at the first yield of type T and storing it. An exception from
 * the inner routine is caught and rethrown when Value is read; until then Value is default(T).
 */
using System.Collections;
using UnityEngine;

public class Coroutine<T>
{
    T returnVal;
    System.Exception e = null;

    public T Value
    {
        get
        {
            if (e != null)
            {
                throw e;
            }
            else
            {
                return returnVal;
            }
        }
    }
    public Coroutine coroutine;

    public IEnumerator InternalRoutine(IEnumerator coroutine)
    {
        while (true)
        {

            try
            {
                if (!coroutine.MoveNext())
                {
                    break;
                }
            }
            catch (System.Exception e)
            {
                this.e = e;
                break;
            }

            object yielded = coroutine.Current;
            // This is an exact type comparison, so a subclass of T is passed through rather than
            // captured.
            if (yielded != null && yielded.GetType() == typeof(T))
            {
                returnVal = (T)yielded;
                yield break;
            }
            else
            {
                yield return coroutine.Current;
            }
        }
    }
}
