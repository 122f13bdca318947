/*
 * Runs a coroutine on a fresh GameObject so it can outlive its caller, and removes that object
 * when the coroutine finishes or Stop is called.
 */
using UnityEngine;
using System.Collections;

public class CoroutineHandler : MonoBehaviour
{
    private IEnumerator enumerator;
    private bool finished;
    void Coroutine(IEnumerator coro)
    {
        enumerator = coro;
        StartCoroutine(Run(coro));
    }

    private IEnumerator Run(IEnumerator coro)
    {
        // Waits for the nested coroutine to end before flagging completion, which Update checks.
        yield return StartCoroutine(coro);
        finished = true;
    }

    void Update()
    {
        // The handler is destroyed once the coroutine has run to its end.
        if (enumerator != null && finished)
        {
            Destroy(gameObject);
        }
    }

    public void Stop()
    {
        // Destroying the object afterwards also ends any coroutine running on it.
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
