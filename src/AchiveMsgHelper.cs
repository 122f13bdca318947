/*
 * Maps achievement numbers 1 to 44 to string IDs 1101 to 1144 and shows the matching message on
 * the in-game HUD movie or, if that is not loaded, on the special upgrade movie. The single shared
 * instance comes from Singleton.
 */
using UnityEngine;
using Scaleform.GFx;
using System.Collections.Generic;

public class AchiveMsgHelper
{
	private UI_Scene_BattleField bf = null;
	private UI_Scene_SpecialUpgrade su = null;
	
	//업적과 스트링의 키값은 건들지 말것.	
	private Dictionary<int, int> achiveLocals;
	
	private AchiveMsgHelper()
	{
		int[] localIDs = { 1101, 1102, 1103, 1104, 1105, 1106, 1107, 1108, 1109, 1110, 1111, 1112, 1113, 1114, 1115, 1116, 1117, 1118, 1119, 1120, 1121, 1122, 1123, 1124, 1125, 1126, 1127, 1128, 1129, 1130, 1131, 1132, 1133, 1134, 1135, 1136, 1137, 1138, 1139, 1140, 1141, 1142, 1143, 1144 };

		achiveLocals = new Dictionary<int, int>(localIDs.Length);

		// i starts at 1, so achievement 1 maps to 1101 and achievement 44 maps to 1144.
		for (int i = 1; i <= localIDs.Length; i++)
		{
			achiveLocals.Add(i, localIDs[i - 1]);
		}
	}

	public static AchiveMsgHelper GetInstance
	{
		get {
			return Singleton<AchiveMsgHelper>.GetInstance;
		}
	}
	
	~AchiveMsgHelper()
	{
		bf = null;
		su = null;
	}
	
	public void ShowAchivement(int achiveNum)
	{				
		// Any number outside 1 to 44 throws KeyNotFoundException here.
		int localID = achiveLocals[achiveNum];
				
		bf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if(bf != null)
			bf.SetAchivementMsg(localID);
		else
		{
			// If neither movie is loaded, no message is shown.
			su = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
			if(su != null)
				su.SetAchivementMsg(localID);
		}
		
	}
}
