/*
 * Wraps one reference-type payload for FSMState.ProcessMessage to receive.
 */
using UnityEngine;

public class FSMArgs<A> where A : class
{
	public A instance;
	public FSMArgs( A instance )
	{
		this.instance = instance;
	}
}
