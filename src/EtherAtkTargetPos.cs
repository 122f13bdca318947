/*
 * Keeps a Scaleform target marker over a world position. Start polls each frame until the UIClip
 * has a Flash clip, then LateUpdate projects Pos through the main camera into the 800x480 Flash
 * stage every frame.
 */
using System.Collections;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class EtherAtkTargetPos : MonoBehaviour
{
    // plane은 polygon이 50x50이므로 원래의 크기의 50퍼센트만큼 작게 만든다 
    const float TARGET_HALF_SIZE = 35.0f;
    public Vector3 Pos = new Vector3();

	Value clip;

	/// <summary>
	/// Waits one frame at a time until the clip exists; LateUpdate does nothing until then.
	/// </summary>
	IEnumerator Start()
	{
		while (clip == null)
		{
			clip = GetComponent<UIClip>().flashclip;
			yield return null;
		}

		UpdateTargetPos();
	}

    void LateUpdate()
    {
		if (clip == null)
			return;

        UpdateTargetPos();
    }

    void UpdateTargetPos()
    {
		if (Camera.mainCamera != null)
		{
			// Scale factors from screen pixels to the 800x480 Flash stage.
			float ratioX = 800f / Screen.width;
			float ratioY = 480f / Screen.height;
			
			Vector3 uiPos = Camera.mainCamera.WorldToScreenPoint(Pos);
			uiPos.x *= ratioX;
			// Screen y grows upward and Flash y grows downward, so y is flipped before scaling. On
			// a 1600x960 screen, a point at (800, 240) gives (400, 360), which becomes (365, 325)
			// after the offset below.
			uiPos.y = (Screen.height - uiPos.y) * ratioY;
			// Shifts by the half size so the marker's top-left corner sits up and left of the
			// point.
			uiPos.x -= TARGET_HALF_SIZE;
			uiPos.y -= TARGET_HALF_SIZE;
			
			clip.SetMember("x", uiPos.x);
			clip.SetMember("y", uiPos.y);
		}
    }

    /// <summary>
    /// Vibrates only when the input settings allow it, then destroys the marker's GameObject.
    /// </summary>
    public void DeleteTargetPos()
    {
		if (GameContext.GetInstance._input.vibEnable)
		{
			Handheld.Vibrate();
		}

		DestroyObject(transform.gameObject);
    }
}
