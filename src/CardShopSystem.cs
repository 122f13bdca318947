using UnityEngine;

/// <summary>
/// Unity host that forwards Start, Update and OnGUI to the main shop menu controller.
/// </summary>
public class CardShopSystem : MonoBehaviour
{
	public GameObject testTarget;

	CardShopMainUIController controller = new CardShopMainUIController();

	void Start()
	{
		controller.Init();
	}

	void Update()
	{
		controller.Update();
	}

	void OnGUI()
	{
		controller.Display();
	}
}
