/// <summary>
/// Unit animation states; each name is the clip it plays (UnitBase.PlayAnimation).
/// </summary>
public enum UnitAniState
{
	spawn,
	move,
	attack,
	attack2,
	die
}
