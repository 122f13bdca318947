/*
 * A base state whose hooks do nothing until overridden; the controller never calls Init, so owner
 * is set only by the caller.
 */
using UnityEngine;

public class FSMState<T, A> where T : class where A : class
{
	protected T owner;

	public virtual void Init(T caller)
	{
		this.owner = caller;	
	}

	public virtual void Enter()
	{
	}
	public virtual void Execute()
	{
	}
	public virtual void Exit()
	{
	}
	
	public virtual void ProcessMessage(FSMArgs<A> args)
	{
	}
}
