/*
 * Runs a keyed state machine in which one registered FSMState is current at a time. Init clears
 * the map, registers and enters the first state, and moves the status from IDLE to RUN; later
 * states are added through AddState. Each Update executes the current state, and ChangeState or
 * BackToPreviousState exit the old state and enter the new one, optionally after a delay. The
 * status field gates every step: transitions start only from RUN, and Pause and Resume toggle
 * between RUN and PAUSE.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class FSMController<T, K, A> where T : class where A : class
{
    public enum Status
    {
        IDLE,
        RUN,
        CHANGE,
        PAUSE
    }

	Dictionary<K, FSMState<T, A>> stateMap;
	
	K currentKey = default(K);
	K previousKey = default(K);

	Status controllerStatus;

    /// <summary>
    /// Works only from IDLE, and nothing in this class sets IDLE again, so only the first call
    /// takes effect. It also creates the map that AddState, RemoveState and SendMessage need.
    /// </summary>
    public void Init(K key, FSMState<T, A> initialState)
    {

        if (controllerStatus != Status.IDLE)
        {
            return;
        }
        if (null == stateMap)
        {
            stateMap = new Dictionary<K, FSMState<T, A>>();
        }
        else
        {
            stateMap.Clear();
        }

        stateMap.Add(key, initialState);
		currentKey = previousKey = key;

        initialState.Enter();
        controllerStatus = Status.RUN;
	}

    /// <summary>
    /// If the key is already present, the first state stays and the new one is ignored.
    /// </summary>
    public void AddState(K key, FSMState<T, A> state)
    {
        if (true == stateMap.ContainsKey(key))
        {
            return;
        }

        stateMap.Add(key, state);
    }

    public void RemoveState(K key)
    {
        if (true == stateMap.ContainsKey(key))
        {
            stateMap.Remove(key);
        }
    }

    public void Update()
    {
        // Only the current state executes each update, and nothing runs while paused or idle.
        if (Status.PAUSE == controllerStatus || Status.IDLE == controllerStatus)
        {
            return;
        }
        FSMState<T, A> fsmState;
        if (true == stateMap.TryGetValue(currentKey, out fsmState))
        {
            fsmState.Execute();
        }
    }

    /// <summary>
    /// As an iterator, the body runs only when something drives it, such as StartCoroutine. During
    /// the delay the status is CHANGE, so Update keeps executing the old state and Pause has no
    /// effect.
    /// </summary>
    public IEnumerator ChangeState(K key, float delay = 0f)
    {
        // The status is RUN after Init and after a change ends, so a call made from
        // the IDLE status does nothing.
        if (controllerStatus == Status.RUN && true == stateMap.ContainsKey(key))
        {
            if (0 < delay)
            {
                controllerStatus = Status.CHANGE;
                yield return new WaitForSeconds(delay);
            }

            previousKey = currentKey;
            currentKey = key;

            // Exit runs on the old state before Enter runs on the new one, and both keys are
            // updated first.
            stateMap[previousKey].Exit();
            stateMap[currentKey].Enter();

            controllerStatus = Status.RUN;
        }
    }

    /// <summary>
    /// Swaps the current and previous keys, so two calls end where they began. Right after Init
    /// both keys are equal, so the call does nothing.
    /// </summary>
    public IEnumerator BackToPreviousState(float delay = 0)
    {
        if (controllerStatus == Status.RUN && false == previousKey.Equals(currentKey))
        {
            if (0 < delay)
            {
                controllerStatus = Status.CHANGE;
                yield return new WaitForSeconds(delay);
            }

            K targetKey = previousKey;
            previousKey = currentKey;
            currentKey = targetKey;

            stateMap[previousKey].Exit();
            stateMap[currentKey].Enter();

            controllerStatus = Status.RUN;
        }
    }

    public K GetCurrentState()
    {
        return currentKey;
    }

    public Status GetControllerStatus()
	{
		return controllerStatus;
	}	
 
    public void Pause()
    {
        if (Status.RUN == controllerStatus)
        {
            controllerStatus = Status.PAUSE;
        }
    }

    public void Resume()
    {
        if (Status.PAUSE == controllerStatus)
        {
            controllerStatus = Status.RUN;
        }
    }

	/// <summary>
	/// Delivers the message to the named state whether or not it is current; unknown keys are
	/// ignored.
	/// </summary>
	public void SendMessage(K state, FSMArgs<A> args)
	{
		if( true == stateMap.ContainsKey( state ) )
			stateMap[state].ProcessMessage(args );
	}
}
