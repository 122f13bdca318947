/*
 * Wraps an immediate-mode GUI button and separates detection from action. Display, run during
 * OnGUI, only records a click; Update later invokes the stored delegate once and clears the flag.
 */
using UnityEngine;

public class Button
{
	string drawText = string.Empty;
	Rect drawRect;
	bool isClicked = false;
	ButtonDelegate buttonEventFunc;

	public void Init(string text, Rect rectToDraw, ButtonDelegate func)
	{
		drawRect = rectToDraw;
		drawText = text;
		buttonEventFunc = func;
	}

	public void Display()
	{
		if (GUI.Button(drawRect, drawText))
		{
			isClicked = true;
		}
	}

	public void Update()
	{
		if (isClicked)
		{
			isClicked = false;
			if (buttonEventFunc != null)
			{
				buttonEventFunc.Invoke();
			}
		}
	}

	public void ShowDebugLog()
	{
		Debug.Log("drawText : " + drawText + "\n"
					+ "drawRect : " + drawRect.ToString());
	}
}
