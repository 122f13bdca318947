/*
 * Shared UI state; InGameTextMsgMgr stores the number of each string it shows in IngameStringNum.
 */
using UnityEngine;

public class UIController  {
    public int IngameStringNum;
    public int SellTowerId;
}
