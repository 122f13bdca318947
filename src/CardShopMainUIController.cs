/*
 * Draws the card shop main menu with immediate-mode GUI: four buttons in a left column, a texture
 * that darkens everything outside a viewing area, and a draggable test button. Init builds the
 * buttons and texture from the current screen size. Display runs during OnGUI and records clicks.
 * Update snaps the dragged button to a slot after release and then fires the recorded button
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardShopMainUIController : ICardShopController
{
	private Texture2D blockableTexture = null;

	private List<Button> buttons = new List<Button>();

	private Rect GetButtonRect(int iter, float start, float buttongap, float width, float height)
	{
		// y = start + gap*iter + height*(iter-1). Button 1 sits at start + gap and button 2 at
		// start + 2*gap + height, so each button follows the previous one after one gap.
		float y = start + (buttongap * iter) + (height * (iter - 1));
		return new Rect(0, y, width, height);
	}

	public void Init()
	{
		float width = Screen.width;
		float height = Screen.height;

		float start = (height * 0.2f);
		float buttonWidth = width * 0.3f;
		float buttonHeight = height * 0.175f;
		float buttonGap = height * 0.02f;

		Button button = new Button();
		button.Init("카드\n상점", GetButtonRect(1, start, buttonGap, buttonWidth, buttonHeight), OnButtonClickCardPackageShop);
		buttons.Add(button);

		button = new Button();
		button.Init("카드\n장착", GetButtonRect(2, start, buttonGap, buttonWidth, buttonHeight), OnButtonClickCardEquip);
		buttons.Add(button);

		button = new Button();
		button.Init("카드\n공장", GetButtonRect(3, start, buttonGap, buttonWidth, buttonHeight), OnButtonClickCardFactory);
		buttons.Add(button);

		button = new Button();
		button.Init("카드\n판매", GetButtonRect(4, start, buttonGap, buttonWidth, buttonHeight), OnButtonClickCardSell);
		buttons.Add(button);



		int w = (int)width;
		int h = (int)height;

		int blockWidth = (int)(width * 0.3f);
		int blockHeight = (int)(height * 0.8f);
		
		Texture2D blockableTexture = new Texture2D(w, h, TextureFormat.ARGB32, true);
		
		for (int iter = 0; iter < w; ++iter)
		{
			for (int jiter = 0; jiter < h; ++jiter)
			{
				// Pixels left of 30% of the width, or in rows above 80% of the height (texture
				// rows count from the bottom), are opaque black; the rest are transparent.
				if (iter < blockWidth || jiter > blockHeight)
				{
					blockableTexture.SetPixel(iter, jiter, new Color(0, 0, 0, 1));
				}
				else
				{
					blockableTexture.SetPixel(iter, jiter, new Color(0, 0, 0, 0));
				}
			}
		}
		
		// Apply uploads the SetPixel changes; without it the texture is drawn with its old
		// content.
		blockableTexture.Apply();

		this.blockableTexture = blockableTexture;
	}

	void OnButtonClickCardPackageShop()
	{
		Debug.Log("카드 패키지 샵");
	}
	void OnButtonClickCardFactory()
	{
		Debug.Log("카드 공장");
	}
	void OnButtonClickCardEquip()
	{
		Debug.Log("카드 장착");
	}
	void OnButtonClickCardSell()
	{
		Debug.Log("카드 판매");
	}

	public void Display()
	{
		TestDisplayByInput();

		// The overlay is drawn after the test button and before the menu buttons, so it covers the
		// test button but not the menu.
		GUI.DrawTexture(
			new Rect(0, 0, Screen.width, Screen.height)
			, this.blockableTexture);

		foreach (Button b in buttons)
		{
			b.Display();
		}
	}

	float preMousePos = 0.0f;
	bool isTouchOut = false;
	/// <summary>
	/// Starting x of the test button; TestDisplayByInput shifts it by the horizontal mouse drag.
	/// </summary>
	float posX = Screen.width * 0.35f;
	void TestDisplayByInput()
	{
		float deltaX = 0;

		if (Input.GetMouseButtonDown(0))
		{
			isTouchOut = false;
			preMousePos = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton(0))
		{
			deltaX = Input.mousePosition.x - preMousePos;
			preMousePos = Input.mousePosition.x;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			preMousePos = 0;
			isTouchOut = true;
		}

		posX += deltaX;

		GUI.Button(new Rect(
			posX
			, Screen.height * 0.3f
			, Screen.width * 0.25f
			, Screen.height * 0.5f), "Test");
	}

	void SetButtonPosClamp()
	{
		if(isTouchOut)
		{
			float buttonGap = Screen.width * 0.05f;
			float buttonWidth = Screen.width * 0.25f;

			float min = buttonGap + buttonWidth + buttonGap;

			if (posX < buttonGap)
			{
				posX = buttonGap;
			}
			else
			{
				// Snaps posX to min plus a whole number of gap+width steps. On a 1000-wide screen,
				// gap is 50, width 250, min 350 and the step 300, so posX 520 rounds 170/300 to 1
				// and lands at 650.
				int intPosX = Mathf.RoundToInt((posX - min) / (buttonGap + buttonWidth));
				posX = min + intPosX * (buttonGap + buttonWidth);
				isTouchOut = false;
			}
		}
	}

	public void Update()
	{
		SetButtonPosClamp();

		foreach (Button b in buttons)
		{
			b.Update();
		}
	}

	public void Release()
	{
		
	}
}
