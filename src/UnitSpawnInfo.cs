/// <summary>
/// One spawn-queue entry: which unit, how many, and what the wave adds to it.
/// </summary>
public class UnitSpawnInfo
{
	public int unitID;
	public int BirthDay;
	public int addAward;
	public int startIndex;
	public int maxCount;
	public int maxUnitCount;
	public float addEnergy;
	public float addShild;
}
