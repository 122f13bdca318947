using UnityEngine;

/// <summary>
/// The device back key (Escape) calls the handler the current screen set last.
/// </summary>
public class InputHandler
{
	private OnVoidDelegate backKeyEvent;

	public void SetDelegateToBackKey(OnVoidDelegate backKey)
	{
		backKeyEvent = backKey;
	}

	public void ClearBackKeyEvent()
	{
		backKeyEvent = null;
	}

	public void Update()
	{
		if (backKeyEvent != null && Input.GetKeyDown(KeyCode.Escape))
		{
			backKeyEvent();
		}
	}
}
