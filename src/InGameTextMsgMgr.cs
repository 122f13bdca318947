/*
 * Shows in-game text messages through two message-text UIs: one for timed or queued messages, and
 * one for help prompts placed at given screen positions. Queued messages are scheduled with
 * Invoke. DispMessage shows the next entry of MessageStateArray and advances ArrayCount, and
 * DisableMessage hides the text and resets the count. Tower-built messages run in two stages:
 * DisplayTextTowerBuilt shows the first string and voice, Update counts five seconds, then
 * ChangeMessage shows the second. Each displayed string number is also copied to the UI
 * controller's IngameStringNum.
 */
using UnityEngine;
using System.Collections;

public class InGameTextMsgMgr : MonoBehaviour {
    public bool isIngameMsg;
    public bool isEndMessage = true;

    UI_Scene_MsgText inGameText = null;
    UI_Scene_MsgText variousHelpText = null;

    int[] MessageStateArray;        //여러가지로 들어오는 메시지 넘버저장
    int ArrayCount;                 //배열을 위한 카운팅 변수..
    int MessageState;               //배열 한개씩 들어갈 Destination String Variable
    int _towerID;                   //tower db. info.
    uint _voiceNum;

    float SecondMessageTime;
    /// <summary>
    /// Set by DisplayTextTowerBuilt and cleared by ChangeMessage; while it is true, Update counts
    /// SecondMessageTime toward the second tower message.
    /// </summary>
    bool IsSecondMessage;

    // Use this for initialization
	IEnumerator Start () {
        // Both UIs are created from the same SWF id and differ only in the boolean passed.
        inGameText = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_MSGTEXT, false) as UI_Scene_MsgText;
        variousHelpText = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_MSGTEXT, true) as UI_Scene_MsgText;
        yield return null;
    }

    void Update()
    {
        if ( IsSecondMessage )
        {
            SecondMessageTime += Time.deltaTime;
            // Because DisplayTextTowerBuilt resets SecondMessageTime, building another tower
            // within five seconds restarts the wait and swaps in that tower's strings.
            if ( SecondMessageTime >= 5 )
            {
                SecondMessageTime = 0;
                StartCoroutine( ChangeMessage() );
            }
        }
    }

    /// <summary>
    /// Schedules every entry in MessageStateNum. DispMessage does not know which Invoke fired it;
    /// it shows entries in array order using ArrayCount. An empty array schedules nothing.
    /// </summary>
    public void DisplayMutipleInGameMessage(int[] MessageStateNum)
    {
        GameContext gc = GameContext.GetInstance;
        MessageStateArray = MessageStateNum;
        // With three entries, DispMessage runs at 0 s and 3 s, the last one at 3 × 3 = 9 s, and
        // DisableMessage runs at 3 × 4 = 12 s when its state check passes.
        float displaytime = 3f;

        for (int i = 0; i < MessageStateNum.Length; i++)
        {
            MessageState = MessageStateNum[i];
            GameContext.GetInstance.uiController.IngameStringNum = MessageState;

            // A single entry is shown at once and hidden after 3 s, unless tutorial mode is on
            // with a message state other than 0 or 1.
            if (MessageStateNum.Length == 1)
            {
                Invoke("DispMessage", 0);

                if (GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 0
                    || GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 1
                    || !gc.IsTutorialMode)
                    Invoke("DisableMessage", displaytime);

                break;
            }

            if (i == MessageStateNum.Length - 1)
            {
                Invoke("DispMessage", displaytime * MessageStateNum.Length);

                if (GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 0
                    || GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 1
                    || GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 2
                    || GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 4
                    || GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 7
                    || !gc.IsTutorialMode)
                    Invoke("DisableMessage", displaytime * (MessageStateNum.Length + 1));
            }
            else
            {
                Invoke("DispMessage", displaytime * i);
            }
        }
    }

    public void DisplayInGameText(int StateNum)
    {
        StartCoroutine(dispingametext(StateNum));
    }

    public void DisplayTextTowerBuilt(int towerID)
    {
        SecondMessageTime = 0;
        IsSecondMessage = true;

        GameContext gc = GameContext.GetInstance;
        // Localized strings are keyed by tower id times ten plus a step: step 1 here and step 2 in
        // ChangeMessage, so tower 112 uses keys 1121 and 1122.
        int strnum = gc.localizedStringData.TowerBuiltinTextInfoStrMatch[towerID * 10 + 1];

        if (inGameText != null)
        {
            inGameText.SetText(strnum);
        }

        GameContext.GetInstance.uiController.IngameStringNum = strnum;

        // The tower type is the id without its last digit, so 112 gives type 11 and voice 38;
        // ChangeMessage then plays the next number, 39.
        int towerType = towerID / 10;
        uint voiceNum = 0;
        switch(towerType)
        {
            case 11: // 갈돌
                voiceNum = 38;
                break;
            case 12:
                voiceNum = 40;
                break;
            case 13:
                voiceNum = 42;
                break;

            case 21: // 투석
                voiceNum = 26;
                break;
            case 22:
                voiceNum = 28;
                break;
            case 23: 
                voiceNum = 30;
                break;

            case 31: // 새총 (Swing)
                voiceNum = 32;
                break;
            case 32: // Hellstone Slingshot
                voiceNum = 34;
                break;
            case 33: // Hellstone Slingshot
                voiceNum = 36;
                break;

            case 41: // magic staff
                voiceNum = 44;
                break;
            case 42: // staff
                voiceNum = 46;
                break;
            case 43: //wand
                voiceNum = 48;
                break;

            case 51: //spear
                voiceNum = 50;
                break;
            case 52: //bantam
                voiceNum = 52;
                break;
            case 53: //holy lance
                voiceNum = 54;
                break;

            case 61: // knife
                voiceNum = 56;
                break;
            case 62: // sword
                voiceNum = 58;
                break;
            case 63: // ray of hope
                voiceNum = 60;
                break;
            
            case 71: // alchemy
                voiceNum = 62;
                break;
            case 72:  // alchemy steam
                voiceNum = 64;
                break;
            case 73: // liquid fuel
                voiceNum = 66;
                break;

            case 81: // summon tower
                voiceNum = 68;
                break;

            default: // 투찹기
                break; // 음성 없음
        }
        if (voiceNum > 0)
            GameContext.GetInstance.voicePlayer.Play(voiceNum);

        IsSecondMessage = true;
        _towerID = towerID;
        _voiceNum = voiceNum;
    }


    /// <summary>
    /// Needs MessageStateArray from DisplayMutipleInGameMessage. In tutorial mode, except for
    /// message states 2 and 7, it stops the battlefield camera, and DisableMessage lets it move
    /// again.
    /// </summary>
    void DispMessage()
    {
        CStageBase stage = GameContext.GetInstance.stage;

        isIngameMsg = true;
        isEndMessage = false;
        if (stage)
        {
            GameContext gc = GameContext.GetInstance;
            if (gc.IsTutorialMode && GameAssetManagers.GetInstance.ingameUI.IngameMessageState != 2 && GameAssetManagers.GetInstance.ingameUI.IngameMessageState != 7)
            {
                GameAssetManagers.GetInstance.ingameUI.mainCameraObject.GetComponent<BattleFieldCamera>().StopMoveCamera = true;
            }

            if (ArrayCount < MessageStateArray.Length)
            {
                if( inGameText != null )
                    inGameText.SetText( MessageStateArray[ ArrayCount ] );
                
            }
            // On the last entry ArrayCount stays put and isEndMessage is set, so further calls
            // reshow that entry until DisableMessage resets the count.
            if( ArrayCount == MessageStateArray.Length - 1 )
                isEndMessage = true;
            else
                ArrayCount += 1;
        }
    }

    public void DisableMessage()
    {
        CStageBase stage = GameContext.GetInstance.stage;



        // In message state 4 only the flag is cleared: the text stays visible and ArrayCount keeps
        // its value.
        if (isIngameMsg && GameAssetManagers.GetInstance.ingameUI.IngameMessageState == 4)
        {
            isIngameMsg = false;
        }
        else if (stage)
        {
            // The camera is released only if it has not been marked as moved.
            if (!GameAssetManagers.GetInstance.ingameUI.mainCameraObject.GetComponent<BattleFieldCamera>().MovedCamera)
            {
                GameAssetManagers.GetInstance.ingameUI.mainCameraObject.GetComponent<BattleFieldCamera>().StopMoveCamera = false;
            }
            ArrayCount = 0;
            isIngameMsg = false;
            inGameText.SetVisible(false);
        }
    }

    public void ActiveEtherHelpMsg(bool active)
    {
        variousHelpText.SetVisible(active);
        if (active)
        {
            // The ether help always sits at 400, 380 and shows localized string 1027.
            variousHelpText.SetMsgPos(400.0f, 380.0f);
            variousHelpText.SetText(GameContext.GetInstance.localizedStringData.GetString(1027));
        }
    }

    public void ActiveTutorHelpMsg(bool active, int msgNum = 0, float x = 0, float y = 0)
    {
        variousHelpText.SetVisible(active);
        if (active)
        {
            variousHelpText.SetMsgPos(x, y);
            variousHelpText.SetText(GameContext.GetInstance.localizedStringData.GetString(msgNum));
            // Help strings 1421 and 1423 also hide the main message text.
            if (msgNum == 1421 || msgNum == 1423)
                inGameText.SetVisible(false);
        }
    }

    void OnDestroy()
    {
        inGameText.RemoveMsg();
        variousHelpText.RemoveMsg();
        variousHelpText = null;
        inGameText = null;
    
        
    }
    /// <summary>
    /// Shows one string for five seconds, then hides the text regardless of what else was shown in
    /// the meantime.
    /// </summary>
    IEnumerator dispingametext(int StateNum)
    {
        GameContext gc = GameContext.GetInstance;

        gc.uiController.IngameStringNum = StateNum;
        isIngameMsg = true;
        if (inGameText != null)
            inGameText.SetText(StateNum);

        yield return new WaitForSeconds(5);
        inGameText.SetVisible(false);
        isIngameMsg = false;
    }
    
    IEnumerator ChangeMessage()
    {
        GameContext gc = GameContext.GetInstance;

        int strnum = gc.localizedStringData.TowerBuiltinTextInfoStrMatch[_towerID * 10 + 2]; // 다음 메시지로 후다닥!!

        if (inGameText != null)
        {
            inGameText.SetText(strnum);
        }
        GameContext.GetInstance.voicePlayer.Play(++_voiceNum);

        GameContext.GetInstance.uiController.IngameStringNum = strnum;
        IsSecondMessage = false;

        yield return new WaitForSeconds(5);

        // If another tower was built during the wait, IsSecondMessage is true again and the text
        // stays up for that tower's sequence.
        if ( !IsSecondMessage )
        {
            inGameText.SetVisible(false);
            isIngameMsg = false;
        }
    }
}
