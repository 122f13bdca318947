using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 타워가 공격력 up 모드인동안 재료 수치 조정
/// </summary>
public class TowerBoostMode : MonoBehaviour
{
	/// <summary>
	/// Seconds into the current pulse; BoostMode wraps it back to zero after 0.5 s, so each pulse
	/// lasts half a second.
	/// </summary>
	private float time;

	/// <summary>
	/// 변경해야할 재료 리스트
	/// </summary>
	private List<Material> materialList = new List<Material>();

	/// <summary>
	/// 파란색에서 핑크색으로 변경해야하는데 진짜 핑크색보다 강조도가 너무 진함..
	/// </summary>
	private float denominator = 2.0f;

	/// <summary>
	/// 유일하게 Awake에서 초기화
	/// </summary>
	private void Awake()
	{
		//자기 자신과 자식 object의 재료들을 모두 얻어옴
		Renderer[] rens = transform.root.GetComponentsInChildren<Renderer>();

		// Renderer.material hands back a per-renderer material instance, so only this tower's
		// materials are changed and shared assets stay untouched.
		foreach (Renderer r in rens)
		{
			materialList.Add(r.material);
		}
	}

	private void Update()
	{
		BoostMode();
	}

	/// <summary>
	/// 타워가 강화 모드면 프레볼루션에 가깝도록 Color 조절
	/// </summary>
	private void BoostMode()
	{
		time += Time.deltaTime;

		if (time > 0.5f)
			time = 0.0f;
		
		// With time in [0, 0.5] and denominator 2, t runs 0..1, so the value sweeps 0.3 to 0.6; at
		// time 0.25 it is 0.45.
		float lrp = Mathf.Lerp(0.3f, 0.6f, time * denominator);

		foreach (Material m in materialList)
		{
			SetMaterialFloat(m, lrp);
		}
	}

	private void SetMaterialFloat(Material mat, float value)
	{
		mat.SetFloat("_TimeValue", value);
	}

	/// <summary>
	/// Boost 모드 끝나면 수치 초기화
	/// </summary>
	private void OnDestroy()
	{
		// Sets the shader value back to 0 so nothing is left mid-pulse once the boost component is
		// gone.
		foreach (Material m in materialList)
		{
			SetMaterialFloat(m, 0);
		}

		materialList.Clear();
	}

}
