using UnityEngine;

/// <summary>
/// 슈터 타입
/// </summary>
public enum ShootingType
{
	/// <summary>
	/// 연속 레이저
	/// </summary>
	staticLaser,
	
	/// <summary>
	/// 레이저 한방
	/// </summary>
	bulletOnce, 
	
	/// <summary>
	/// 레이저나 불릿 쏘는데 일정한 간격으로 쏨
	/// </summary>
	bulletSequence,
	none
}
