/*
 * Satisfies ICardShopController; Init, Display, Update and Release perform no work.
 */
using UnityEngine;

public class CardPackageShopController : ICardShopController
{
	public void Init()
	{
	}

	public void Display()
	{ 
	}

	public void Update()
	{
	}

	public void Release()
	{
	}
}
