/*
 * Stores one callback from SetEventFunction and runs it whenever an animation event calls
 * AnimationEventFunc.
 */
using UnityEngine;

public class AnimationEventFunction : MonoBehaviour {
	public delegate void EventFunc();

	EventFunc EventFunction;

	void AnimationEventFunc(AnimationEvent anie)
	{
		EventFunction();
	}

	public void SetEventFunction(EventFunc eventF)
	{
		EventFunction = eventF;
	}

}
