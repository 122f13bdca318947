using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class SpawnArrow_SF : MonoBehaviour
{
	public Value clip;
	Value bodyClip;
	Camera	MainCamera;
	SpawnBody_SF spawnBody;

	double clipPosX;
	double clipPosY;

	Value valueForSet = new Value();
	Value valueForGet = new Value();

	/// <summary>
	/// Waits for the Flash clip, then caches the parent body's clip and its starting position.
	/// </summary>
	System.Collections.IEnumerator Start()
	{
		while (clip == null)
		{
			clip = GetComponent<UIClip>().flashclip;
			yield return null;
		}

		bodyClip = gameObject.transform.parent.GetComponent<UIClip>().flashclip;
		spawnBody = gameObject.transform.parent.GetComponent<SpawnBody_SF>();
		MainCamera = Camera.mainCamera;
		clipPosX = bodyClip.GetMember("x").GetNumber();
		clipPosY = bodyClip.GetMember("y").GetNumber();
	}

	void Update()
	{
		if (clip == null)
			return;

		if (MainCamera != null)
		{
			// 목표위치를 오쏘그래픽 카메라 기준의 스크린 좌표로 변환한다 
			Vector3 targetScreenPos = MainCamera.WorldToScreenPoint(spawnBody.LookatPos);
			
			// SpawnClip에 대한 스크린좌표를 위해 z좌표를 0으로 변경한다 
			Vector3 bodyScreenPos = new Vector3((float)clipPosX, (float)clipPosY, 0.0f);
			
			// 방향벡터를 구하고 정규화한다 (+z방향은 바라보는 방향의 반대방향 성분을 가진다)
			Vector3 dir = targetScreenPos - bodyScreenPos;

			// local좌표계로 변환하고 정규화한다 
			dir = transform.InverseTransformDirection(dir);
			// Only the direction matters; its length is thrown away before the angle is measured.
			dir.Normalize();
			
			Vector2 dir2 = new Vector2(dir.x, dir.y);

			// 화살표방향을 스크린 수직방향(0, 1)에서 로컬 +z축기준으로 회전한 각도를 구한다 
			// clip 컨텐츠가 -z축을 바라보므로 -z축 기준으로 회전한 것인데 Vector2.Angle함수로 회전각을 구할 때 -z축 기준은 180도가 되어버린다.
			float rotationToZ = Vector2.Angle(Vector2.up, dir2);
			// Vector2.Angle is unsigned, so the sign is restored from x: targets to the right give
			// a negative angle.
			if (dir2.x > 0.0f)
				rotationToZ *= -1.0f;
			
			// 화살표를 구한 각만큼 회전시킨다 
			clip.SetMember("rotation", -rotationToZ, ref valueForSet);
			
			
			// clip을 움직인다 = clip의 부모 컨텐츠(Spawn) 의 것을 그대로 적용한다 = 부모 컨텐츠(Spawn)의 이동을 상속한다 
			if (bodyClip != null)
			{
				// Reusing valueForGet and valueForSet avoids creating a new Value on every frame.
				clipPosX = bodyClip.GetMember("x", ref valueForGet, 0).GetNumber();
				clipPosY = bodyClip.GetMember("y", ref valueForGet, 0).GetNumber();

				clip.SetMember("x", clipPosX, ref valueForSet);
				clip.SetMember("y", clipPosY, ref valueForSet);
			}
		}
	}
}
