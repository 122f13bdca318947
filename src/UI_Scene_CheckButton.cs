/*
 * Shows a Scaleform popup with either a one-button or a two-button layout and reports the player's
 * choice through delegates. Flash hands over both clips in OnRegisterEXITCallback. A message can
 * be set before that call, through PreInitializeMsg, which Update applies later, or through
 * SetCheckMsg, which applies at once if the clips exist. Yes and No run their callbacks and then
 * RemoveMe, which hides the clips and can restore game input. OK runs only OnOK, so the notice and
 * gift handlers decide when the popup closes.
 */
using UnityEngine;

using Scaleform;
using System.Collections.Generic;
using Scaleform.GFx;

public class UI_Scene_CheckButton : Movie
{
	/// <summary>
	/// Key under which the two-button clip is stored in valueDictionary. It is added only once,
	/// even if registration runs again.
	/// </summary>
	public const string rootName = "twoBtnPopup";
	private Value   twoButtonClip;
	private Value   oneButtonClip;
    private string  checkMsg = string.Empty;
    /// <summary>
    /// Set by PreInitializeMsg and cleared by Update after the text and visibility are pushed to
    /// the clips.
    /// </summary>
    private bool    msgChanged = false;
    /// <summary>
    /// String index for the one-button title, read each time SetLocalString fills the one-button
    /// clip.
    /// </summary>
    public  int     titleNum = 2519;

    private bool    bOneBtnShow = false;
    private bool    bTwoBtnShow = false;
    /// <summary>
    /// When true, RemoveMe leaves in-game input and Time.timeScale as they are.
    /// </summary>
    private bool    remainDeactiveGame;

    public delegate void ModalDelegate();

    public ModalDelegate OnConfirm  = null;
    public ModalDelegate OnCancel   = null;
    public ModalDelegate OnOK       = null;
    public ModalDelegate OnDeactiveCallback = null;


    List<GMSData.NoticeItem> m_NotiList = null;
    List<GMSData.GiftItem>  m_GiftList = null;
    /// <summary>
    /// Index into m_GiftList of the gift now shown. SetPopupMsgFromGift resets it to 0 and
    /// NextGiftMsg advances it.
    /// </summary>
    int currentMsgNum = 0;
	

    public UI_Scene_CheckButton(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        valueDictionary = new Dictionary<string, Value>(1);
    }

    public bool RemainDeactiveGame {
        get { return remainDeactiveGame; }
        set { remainDeactiveGame = value; }
    }

    /// <summary>
    /// Visibility comes from the stored flags, so a message set before Flash registered the clips
    /// still shows with the right layout.
    /// </summary>
    public void OnRegisterEXITCallback(Value flashValue1, Value flashValue2)
	{
        twoButtonClip = flashValue1;
        oneButtonClip = flashValue2;

        if (!valueDictionary.ContainsKey(rootName))
            valueDictionary.Add(rootName, flashValue1);

        twoButtonClip.visible = bTwoBtnShow;
        oneButtonClip.visible = bOneBtnShow;

		SetLocalString();
	}
	
	
    public void OnYes_exitClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        // The callback runs before the clips are hidden and before OnDeactiveCallback fires.
        if (OnConfirm != null)
            OnConfirm();

        RemoveMe();
    }

    public void OnNo_exitClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        if ( OnCancel != null )
            OnCancel();

        RemoveMe();
    }
	
	/// <summary>
	/// Does not close the popup. The OnOK handler decides whether to advance or close.
	/// </summary>
	public void OnOK_exitClicked()
	{
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		if( OnOK != null )
            OnOK();
	}

    private void RemoveMe()
    {
        twoButtonClip.visible = false;
        oneButtonClip.visible = false;

        // Outside a scene with an in-game UI, only the clips are hidden.
        if ( GameAssetManagers.GetInstance.ingameUI != null && !remainDeactiveGame )
        {
            GameAssetManagers.GetInstance.ingameUI.enableInput = true;
            Time.timeScale = 1;
        }


        if (OnDeactiveCallback != null)
            OnDeactiveCallback();
    }


    public void SetCheckMsg(string msg, bool oneBtn = false, bool twoBtn = false)
    {
        checkMsg = msg;
        bOneBtnShow = oneBtn;
        bTwoBtnShow = twoBtn;

        // Before registration only the fields are stored, and OnRegisterEXITCallback applies them.
        // Both clips are assigned together, so checking one is enough.
        if (twoButtonClip != null)
        {
            twoButtonClip.visible = bTwoBtnShow;
            oneButtonClip.visible = bOneBtnShow;
            SetLocalString();
        }
    }

    public void PreInitializeMsg(string msg, bool oneBtn = false, bool twoBtn = false)
    {
        checkMsg = msg;
        bOneBtnShow = oneBtn;
        bTwoBtnShow = twoBtn;

        // Update picks this up on the next frame once the clips exist.
        msgChanged = true;
    }

    public void PreInitializeMsg(int msgIndex, bool oneBtn = false, bool twoBtn = false)
    {
        LocalizedStringData str = GameContext.GetInstance.localizedStringData;

        PreInitializeMsg(str.GetString(msgIndex), oneBtn, twoBtn);
    }

    /// <summary>
    /// Only the first notice is shown, and OK closes and destroys the movie. With a null or empty
    /// list the text is unchanged, but OnOK is still replaced.
    /// </summary>
    public void SetPopupMsgFromNotice(List<GMSData.NoticeItem> notiList , bool oneBtn = false, bool twoBtn = false)
    {
        OnOK = new ModalDelegate(NextNoticeMsg);
        if (notiList != null && notiList.Count > 0)
        {
            SetCheckMsg(notiList[0].comment, oneBtn, twoBtn);
        }
    }

    public void SetPopupMsgFromGift(List<GMSData.GiftItem> giftList, bool oneBtn = false, bool twoBtn = false)
    {
        OnOK = new ModalDelegate(NextGiftMsg);
        if (giftList.Count > 0)
        {
            currentMsgNum = 0;
            m_GiftList = giftList;
            string msg = MakeGiftMsg(giftList[currentMsgNum]);

            SetCheckMsg(msg, oneBtn, twoBtn);
        }
    }

    public void SetPopupMsgFromNum(int strNum, bool oneBtn = false, bool twoBtn = false)
    {
        LocalizedStringData str = GameContext.GetInstance.localizedStringData;

        SetCheckMsg(str.GetString(strNum), oneBtn, twoBtn);
    }

    public void SetPopupMsgFromString(string str, bool oneBtn = false, bool twoBtn = false)
    {
        SetCheckMsg( str, oneBtn, twoBtn);
    }

    void NextNoticeMsg()
    {
        RemoveMe();
        sfMgr.DestroyMovie(this);

    }

    /// <summary>
    /// For each OK, the current gift is recorded, credited as crystals and confirmed, and then the
    /// index advances. With three gifts, OK at index 0 shows index 1 and OK at index 2 makes the
    /// index 3, so RemoveMe hides the popup. The movie is not destroyed on this path.
    /// </summary>
    void NextGiftMsg()
    {
        GameContext gc = GameContext.GetInstance;
        
        gc.gameData.GMS_AddData(105, 20001, gc.gameData.GetUserCrystal, m_GiftList[currentMsgNum].count);
        gc.gameData.CrystalTransaction(TRANSACTION_TYPE.GIFT, m_GiftList[currentMsgNum].count);
        gc.gameData.GMS_GiftReceiveConfirm(m_GiftList[currentMsgNum].Index);

        currentMsgNum++;

        if (currentMsgNum < m_GiftList.Count)
        {
            string msg = MakeGiftMsg(m_GiftList[currentMsgNum]);
            SetCheckMsg(msg, true, false);
        }
        else
        {
            RemoveMe(); 
        }
    }

    /// <summary>
    /// Example: comment "Event" and count 50 give "Event", a blank line, the localized label 2854,
    /// a blank line, then "50".
    /// </summary>
    string MakeGiftMsg(GMSData.GiftItem item)
    {
        string msg = string.Empty;
        LocalizedStringData lzStr = GameContext.GetInstance.localizedStringData;
        msg = item.comment + "\n\n";
        msg += lzStr.GetString(2854);
        msg += "\n\n";
        msg += item.count;

        return msg;
    }

	/// <summary>
	/// Fills only the clips whose flags are set. Two buttons get yes and no labels plus the body
	/// text. One button gets the title from titleNum, the OK label and the body text.
	/// </summary>
	private void SetLocalString()
    {
        LocalizedStringData lzStr = GameContext.GetInstance.localizedStringData;

        if (bTwoBtnShow)
        {
            Value txtFld = twoButtonClip.GetMember("yes_02");
            txtFld = txtFld.GetMember("yes_TXT");
            txtFld.SetText(lzStr.GetString(2503));

            txtFld = twoButtonClip.GetMember("no_02");
            txtFld = txtFld.GetMember("no_TXT");
            txtFld.SetText(lzStr.GetString(2504));
            twoButtonClip.GetMember("boxTEXT").SetText(checkMsg);
        }
        if (bOneBtnShow)
        {
            Value txtFld = oneButtonClip.GetMember("title_text");
            txtFld.SetText(lzStr.GetString(titleNum));
            txtFld = oneButtonClip.GetMember("OK");
            txtFld = txtFld.GetMember("OK_text");
            txtFld.SetText(lzStr.GetString(2608));
            oneButtonClip.GetMember("boxTEXT").SetText(checkMsg);
        }
    }

    public override void Update()
	{
        // Waits until the clips exist, so a deferred message is not lost.
        if (msgChanged && twoButtonClip != null)
        {
            twoButtonClip.visible = bTwoBtnShow;
            oneButtonClip.visible = bOneBtnShow;
            SetLocalString();
            msgChanged = false;
        }
	}
}
