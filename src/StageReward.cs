/// <summary>
/// Holds a fixed medal table per stage and looks up the medals earned for a stage and clear mode.
/// The constructor fills the table through SetData, so every instance starts with the same values.
/// Each entry stores medals for low, middle and high clears plus a limit amount, and
/// GetStageRewardData maps clear modes onto those four fields.
/// </summary>
public class StageReward
{
	public int StageGetMedal = 0; //메달 총량 합산(medal has consisted of inherent quantity).
	public int StageClearMode = 0;
	public struct DataAttribute
	{
		public int lowClear;
		public int middleClear; 
		public int highClear;
		public int limitMedal;
		public int gainedMedal;
		public DataAttribute(int _lowClear, int _middleClear, int _highClear, int _limitMedal)
		{
			lowClear    = _lowClear;
			middleClear = _middleClear;
			highClear   = _highClear;
			limitMedal  = _limitMedal;
			gainedMedal = 0;
		}
	}
	/// <summary>
	/// The table has 50 slots, but SetData fills only 0 to 42; the rest stay zero-valued structs,
	/// so lookups there return 0, and a stage outside 0 to 49 throws IndexOutOfRangeException.
	/// </summary>
	public DataAttribute[] IndemnifyData = new DataAttribute[50];
	/*csv파일 연결하기 전 까지는 이렇게 직접 정해서 data를 Set한다. 
	(Until not dial a csv file, for temporary use don't touch. shift + alt + F)*/
	public StageReward()
	{
		// Runs from the constructor so the table is ready before any lookup.
		SetData();
	}
	public void StageClearIndem()
	{
	}
	public int GetStageRewardData(int Stage, int ClearMode)
	{
		// Modes 1 and 4 share the low value, 2 and 5 the middle, 3 and 6 the high, and 7 gives the
		// limit; any other mode returns 0. For example, stage 12 with mode 5 gives 21.
		int medal = 0;
		if (ClearMode == 1 || ClearMode == 4) {
			medal = IndemnifyData [Stage].lowClear;
		} else if (ClearMode == 2 || ClearMode == 5) {
			medal = IndemnifyData [Stage].middleClear;
		} else if (ClearMode == 3 || ClearMode == 6) {
			medal = IndemnifyData [Stage].highClear;
		} else if (ClearMode == 7) {
			medal = IndemnifyData [Stage].limitMedal;
		}

		return medal;
	}
	public void SetData()
	{
		// Stages 0-4, 5-9 and 10-14 form tiers, and 15 to 42 share the top tier; in every row the
		// high value equals the limit.
		IndemnifyData[ 0] = new DataAttribute( 2,  3,  4,  4); 
		IndemnifyData[ 1] = new DataAttribute( 2,  3,  4,  4); 
		IndemnifyData[ 2] = new DataAttribute( 2,  3,  4,  4); 
		IndemnifyData[ 3] = new DataAttribute( 2,  3,  4,  4); 
		IndemnifyData[ 4] = new DataAttribute( 2,  3,  4,  4);	 
		IndemnifyData[ 5] = new DataAttribute( 5,  8, 10, 10);
		IndemnifyData[ 6] = new DataAttribute( 5,  8, 10, 10);
		IndemnifyData[ 7] = new DataAttribute( 5,  8, 10, 10);
		IndemnifyData[ 8] = new DataAttribute( 5,  8, 10, 10);
		IndemnifyData[ 9] = new DataAttribute( 5,  8, 10, 10);
		IndemnifyData[10] = new DataAttribute(14, 21, 28, 28);
		IndemnifyData[11] = new DataAttribute(14, 21, 28, 28);
		IndemnifyData[12] = new DataAttribute(14, 21, 28, 28);
		IndemnifyData[13] = new DataAttribute(14, 21, 28, 28);
		IndemnifyData[14] = new DataAttribute(14, 21, 28, 28);
		IndemnifyData[15] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[16] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[17] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[18] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[19] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[20] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[21] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[22] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[23] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[24] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[25] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[26] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[27] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[28] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[29] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[30] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[31] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[32] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[33] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[34] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[35] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[36] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[37] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[38] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[39] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[40] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[41] = new DataAttribute(20, 30, 40, 40);
		IndemnifyData[42] = new DataAttribute(20, 30, 40, 40);  	
	}
}
