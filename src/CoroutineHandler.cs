using UnityEngine;
using System.Collections;

public class CoroutineHandler : MonoBehaviour
{
    private IEnumerator enumerator;
    void Coroutine(IEnumerator coro)
    {
        enumerator = coro;
        StartCoroutine(coro);
    }

    void Update()
    {
        // Current is null until the first step and after each plain yield return null, so the
        // handler can be destroyed early then.
        if (enumerator != null && enumerator.Current == null)
        {
            Destroy(gameObject);
        }
    }

    public void Stop()
    {
        // Stopping by name does not stop a coroutine started from an IEnumerator, so only the
        // object's destruction ends it.
        StopCoroutine(enumerator.ToString());
        Destroy(gameObject);
    }

    public static CoroutineHandler Start_Coroutine(IEnumerator coro)
    {
        GameObject g = new GameObject("CoroutineHandler");
        CoroutineHandler handler = g.AddComponent<CoroutineHandler>();

        if (handler)
        {
            handler.Coroutine(coro);
        }

        return handler;
    }

}
