/*
 * Wraps a value so that each assignment differing from the stored one writes stack-frame details
 * (frame type, method, file line) to the Unity log before the new value is stored.
 */
using UnityEngine;
using System.Diagnostics;

public class TestValue<T> 
{

	private T pre = default(T);
	private T current = default(T);

	public T Value
	{
		set
		{
			pre = current;
			if(false == Equals(pre, value))
			{	
				StackTrace stackTrace = new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true));
				StackFrame[] frames =  stackTrace.GetFrames();
				foreach(StackFrame temp in frames)
				{
					UnityEngine.Debug.Log(temp.GetType() + " : "+ temp.GetMethod()+" : "+temp.GetFileLineNumber());
				}
			}
			current = value;
		}
		get
		{
			return current;
		}
	}



}
