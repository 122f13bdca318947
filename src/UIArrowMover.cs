using UnityEngine;

/// <summary>
/// Mover of the path-preview arrow (unit 100): it finds and walks the route like any walking unit,
/// and DrawNaviLine draws its path. At the end it keeps that path and stands still instead of
/// asking for a new one, so the drawn route stays whole.
/// </summary>
public class UIArrowMover : UnitwalkingMover
{
	public override void ReachedEndOfPath()
	{
		SwitchWalking(false);
	}
}
