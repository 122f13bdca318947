/*
 * Drives a Scaleform leaderboard screen with a menu of two ranking types and a list page of 25
 * rows plus a row for the player's own entry. Flash registers its clips through
 * OnRegisterLeaderBoardCallback, which caches them in valueDictionary under the label constants;
 * every later method reads clips from that dictionary, so registration must come first. Choosing a
 * type sets selectRankType, and SetRankList fetches the player's entry and one page starting at
 * firstList_Rank, then writes the rows. The up and down buttons move firstList_Rank by one page
 * and refetch. Each frame, Update turns vertical touch drags into a target offset basey and eases
 * the list clip toward it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;
using static GMSData;
using Galrarex.Anxi.iPhone;
using System.Text;
using Apigee;

public class UI_Scene_Leaderboard : Movie
{
    /// <summary>
    /// Values are passed as the board id to GMS_GetLeaderboardList, and they also choose which stat
    /// column is shown.
    /// </summary>
    enum RankType
    {
        ENEMYKILL = 1,
        ENDLESS = 2,
    }

    /// <summary>
    /// Values match the int that Flash passes to btnClicked.
    /// </summary>
    enum BtnType
    {
        BTN_UP = 1,
        BTN_DOWN = 2,
    }
    

    /// <summary>
    /// One-based rank of the first row on the current page; moves in steps of rankCountPerPage and
    /// keeps its value when the rank type changes.
    /// </summary>
    int firstList_Rank = 1;
#region label
    private const string TITLE = "Title";
    private const string RANKINGLIST = "List";
    private const string MENU = "Menu";

    private const string MY_INFO = "MyInfo";
    private const string LISTFOR25 = "ListFor25"; //25명
    private const string MENU_KILL = "Menu_Kill";
    private const string MENU_ENDLESS = "Menu_Endless";
#endregion

    const int rankCountPerPage = 25;

    /// <summary>
    /// Set while SetRankList fetches; button handlers, the back key and Update all return early
    /// while it is true.
    /// </summary>
    bool connecting;
    int selectRankType;

    public UI_Scene_Leaderboard(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        valueDictionary = new Dictionary<string, Value>(37);
        // Binding the back key here means it already works on the menu page, before any list is
        // shown.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    //" Leaderboard" clip
    public void OnRegisterLeaderBoardCallback(Value flashValue)
    {
        // Dictionary.Add throws ArgumentException on a duplicate key, so this callback can run
        // only once per instance; the member paths must match the clip names in the Flash file.
        Value tempValue = flashValue.GetMember("Title_layout").GetMember("title1").GetMember("LeaderBoard_text");
        valueDictionary.Add(TITLE, tempValue);

        tempValue = flashValue.GetMember("Ranking_List");
        valueDictionary.Add(RANKINGLIST, tempValue);
        valueDictionary.Add(MY_INFO, tempValue.GetMember("My_List"));
        // The list clip is the child named "List" inside Ranking_List, the same string used as the
        // RANKINGLIST key.
        valueDictionary.Add(LISTFOR25, tempValue.GetMember(RANKINGLIST));

        tempValue = flashValue.GetMember("Ranking_Menu");
        valueDictionary.Add(MENU, tempValue);
        valueDictionary.Add(MENU_KILL, tempValue.GetMember("Kill_RankingBTN").GetMember("Kill_text"));
        valueDictionary.Add(MENU_ENDLESS, tempValue.GetMember("Endless_RankingBTN").GetMember("Kill_text"));

        SetLocalString();
        valueDictionary[MENU].visible = true;

        // basex is kept so UpdatePositionInterpolated can rewrite the list position with a fixed x
        // while only y follows drags.
        position = valueDictionary[LISTFOR25].position;
        basex = (int)valueDictionary[LISTFOR25].position.x;
    }

    /// <summary>
    /// Type 1 goes to the previous page, 2 to the next; any other value is ignored.
    /// </summary>
    public void btnClicked(int type)
    {
        if (connecting)
            return;

        if (type == (int)BtnType.BTN_UP)
        {
            OnClickPrevRankButton();
        }
        else if (type == (int)BtnType.BTN_DOWN)
        {
            OnClickNextRankButton();
        }
    }

    public void btnarrow_clicked()
    {
        if (connecting)
            return;

        // A visible list means the list page is open, so back returns to the menu; otherwise the
        // check-button UI is removed and the leaderboard scene is swapped for the main menu.
        if (valueDictionary[RANKINGLIST].visible)
        {
            ReturnLeaderboardMenu();
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
        }
        else
        {
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
            GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_LEADERBOARD, SWF_UI_Broker.SWF_MAINMENU);
        }
    }

    /// <summary>
    /// While the list is showing, this is the back-key delegate set by SetRankList; it restores
    /// btnarrow_clicked so the next back press leaves the scene.
    /// </summary>
    void ReturnLeaderboardMenu()
    {
        valueDictionary[MENU].visible = true;
        valueDictionary[RANKINGLIST].visible = false;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    public void OnKill_RankingBTNClickedClicked()
    {
        selectRankType = (int)RankType.ENEMYKILL;
        SetRankList();
    }

    public void Endless_RankingBTNClickedClicked()
    {
        selectRankType = (int)RankType.ENDLESS;
        SetRankList();
    }

    /// <summary>
    /// Switches from the menu to the list page, fetches both lists, and fills the player row and
    /// the page rows in that order.
    /// </summary>
    void SetRankList()
    {
        valueDictionary[MENU].visible = false;
        valueDictionary[RANKINGLIST].visible = true;

        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(ReturnLeaderboardMenu);
        this.connecting = true;
        // A request with start 0 and count 1 supplies the entry shown in the player row; the
        // second request gets the page, e.g. firstList_Rank 26 asks for 25 entries from rank 26.
        List<LeaderboardPlayerInfo> myRankList = GameContext.GetInstance.gameData.GMS_GetLeaderboardList(selectRankType, 0, 1);
        List<LeaderboardPlayerInfo> rankList = GameContext.GetInstance.gameData.GMS_GetLeaderboardList(selectRankType, firstList_Rank, rankCountPerPage);
        SetMyRankInfo(myRankList);
        SetFriendsRankInfo(rankList);
        this.connecting = false;
    }

    LocalizedStringData local;
    /// <summary>
    /// Fills the static labels from the localized string table; it reads cached clips, so it runs
    /// only from the registration callback after they are stored.
    /// </summary>
    void SetLocalString()
    {
        local = GameContext.GetInstance.localizedStringData;
        
        valueDictionary[TITLE].SetText(local.GetString(2412));
        valueDictionary[MY_INFO].GetMember("Friend_text").SetText(local.GetString(3003));
        valueDictionary[MY_INFO].GetMember("ALLplayer_text").SetText(local.GetString(3004));
        valueDictionary[MENU_KILL].SetText(local.GetString(3001));
        valueDictionary[MENU_ENDLESS].SetText(local.GetString(3002));
    }

    /// <summary>
    /// With a null or empty list a newly constructed entry is used, so the row shows whatever its
    /// default fields produce.
    /// </summary>
    void SetMyRankInfo(List<LeaderboardPlayerInfo> myRankList)
    {
        LeaderboardPlayerInfo myInfo = new LeaderboardPlayerInfo();
        if (myRankList != null && myRankList.Count > 0)
        {
            myInfo = myRankList[0];
        }
        Value tempValue = valueDictionary[MY_INFO].GetMember("MyInfor");
        
        // A rank of 0 is shown as "--".
        string rank = myInfo.rank == 0 ? "--" : myInfo.rank.ToString();
        tempValue.GetMember("Myranking_text").SetText(rank);

        string userName = myInfo.userName == null ? "--" : myInfo.userName;
        tempValue.GetMember("MyName_text").SetText(userName);

        // The stat is shown only when a user name exists, and zero is printed as "0" here, unlike
        // the page rows, which print "--" for zero.
        string killed = "--";
        if (myInfo.userName != null)
        {
            killed = (selectRankType == (int)RankType.ENEMYKILL ? myInfo.hergusKilled : myInfo.maxEndlessWave).ToString();
        }
        tempValue.GetMember("MyNumber_text").SetText(killed);
    }

    /// <summary>
    /// When the list is non-empty, all 25 rows (element1 to element25) are written, so rows past
    /// the list's end are overwritten with "--" and no text from the previous page remains; with a
    /// null or empty list nothing is written and the old text stays.
    /// </summary>
    void SetFriendsRankInfo(List<LeaderboardPlayerInfo> rankList)
    {
        Value tempValue = new Value();
        Value tempValue2 = new Value();
        if (rankList != null && rankList.Count > 0)
        {
            for (int i = 0; i < rankCountPerPage; ++i)
            {
                string elementName = "element" + (i + 1).ToString();
                valueDictionary[LISTFOR25].GetMember(elementName, ref tempValue);

                string rank = "--";
                string name = "--";
                string kill = "--";

                // E.g. with 10 entries, rows 11 to 25 keep the "--" defaults.
                if (tempValue != null && i < rankList.Count)
                {
                    rank = rankList[i].rank == 0 ? "--" : rankList[i].rank.ToString();
                    name = rankList[i].userName == null ? "--" : rankList[i].userName;
                    // ENEMYKILL shows hergusKilled; ENDLESS shows maxEndlessWave.
                    int tempKilled = selectRankType == (int)RankType.ENEMYKILL ? rankList[i].hergusKilled : rankList[i].maxEndlessWave;
                    kill = tempKilled == 0 ? "--" : tempKilled.ToString();
                }

                tempValue.GetMember("Number_text", ref tempValue2);
                tempValue2.SetText(rank);

                tempValue.GetMember("UserName_text", ref tempValue2);
                tempValue2.SetText(name);

                tempValue.GetMember("ranking_text", ref tempValue2);
                tempValue2.SetText(kill);
            }
        }
    }

    /// <summary>
    /// Does nothing on the first page; otherwise steps back one page and clamps at 1, e.g. 51 goes
    /// to 26 and 26 goes to 1.
    /// </summary>
    void OnClickPrevRankButton()
    {
        if (firstList_Rank == 1)
            return;

        firstList_Rank -= rankCountPerPage;

        if (firstList_Rank < 1)
        {
            firstList_Rank = 1;
        }

        SetRankList();
    }

    /// <summary>
    /// Advances one page, e.g. 1 to 26 to 51, and refetches each time.
    /// </summary>
    void OnClickNextRankButton()
    {
        firstList_Rank += rankCountPerPage;
        SetRankList();
    }

#region pageUpDn
    /// <summary>
    /// Reads the drag first so the easing step this frame already moves toward the new target.
    /// </summary>
    public override void Update()
    {
        if (connecting)
            return;

        TouchMoveTest();
        UpdatePositionInterpolated();
    }

    /// <summary>
    /// Mouse version of TouchMoveTest: button 0 down records the start, and holding it sends the
    /// per-frame y change to ProecessDragging.
    /// </summary>
    void MouseMoveTest()
    {
        if (Input.GetMouseButtonDown(0))
        {
            prePosY = startPosY = Input.mousePosition.y;
        }
        else if (Input.GetMouseButton(0))
        {
            currentDelta = Input.mousePosition.y - prePosY;
            prePosY = Input.mousePosition.y;
            ProecessDragging(currentDelta);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            int deltaVal = (int)(Input.mousePosition.y - startPosY);
        }
    }

    /// <summary>
    /// Each frame moves the list's y toward basey with Lerp at t = deltaTime * 10; e.g. at 60 fps t
    /// is about 0.17, so a gap of 105 shrinks by about 17.5. Within 0.1 it snaps to basey and stops
    /// until the next drag.
    /// </summary>
    void UpdatePositionInterpolated()
    {
        if (listmove == false)
            return;

        float yval = 0;

        if (Mathf.Abs(valueDictionary[LISTFOR25].position.y - basey) < 0.1f)
        {
            yval = basey;
            listmove = false;
        }
        else
        {
            yval = Mathf.Lerp(valueDictionary[LISTFOR25].position.y, basey, Time.deltaTime * 10);
        }

        valueDictionary[LISTFOR25].position = new Vector2(basex, yval);
    }

    /// <summary>
    /// Bounds for basey: -620 is the lowest target and 105 the highest.
    /// </summary>
    const int upLimitY = -620;
    const int downLimitY = 105;

    /// <summary>
    /// Unity screen y grows upward, so a positive delta lowers basey; only the bound in the
    /// direction of motion is checked. The int cast truncates, e.g. basey 105 with delta 30.7
    /// becomes 75, and a delta of 0.7 moves nothing.
    /// </summary>
    void ProecessDragging(float delta)
    {
        listmove = true;
        basey -= (int)delta;

        if (delta > 0)
        {
            if (basey < upLimitY)
                basey = upLimitY;
        }
        else
        {
            if (basey > downLimitY)
                basey = downLimitY;
        }
    }


    /// <summary>
    /// Target y for the list, not its current position; starts at the upper bound 105.
    /// </summary>
    int basey = downLimitY;
    int basex;

    float startPosY, prePosY;
    bool listmove = false;

    /// <summary>
    /// Only the first touch is read: Began records the start, and Moved sends the change since the
    /// previous frame to ProecessDragging.
    /// </summary>
    void TouchMoveTest()
    {
        if (Input.touchCount == 0)
            return;

        Vector2 position = Input.touches[0].position;
        float _currentPos = position.y;

        if (Input.touches[0].phase == TouchPhase.Began)
        {
            prePosY = startPosY = _currentPos;
        }
        else if (Input.touches[0].phase == TouchPhase.Moved)
        {
            currentDelta = _currentPos - prePosY;
            prePosY = _currentPos;
            ProecessDragging(currentDelta);
        }
        else if (Input.touches[0].phase == TouchPhase.Ended)
        {
            int deltaVal = (int)(_currentPos - startPosY);
        }
    }

    private float currentDelta;

    /// <summary>
    /// Holds the list clip's position captured at registration.
    /// </summary>
    private Vector2 position;
#endregion
}
