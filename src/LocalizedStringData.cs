/*
 * Holds the text table for one language plus fixed lookup tables that map game codes to other int
 * codes, or to English unit names. LoadString reads a tab-separated file for a region code into
 * the private table. It cleans quoting and swaps control tokens for keywords through TextParse,
 * and GetString then returns entries by code. The constructor fills the token list and every
 * lookup table exactly once, so an instance is complete before any load. LocalizeState records the
 * region last loaded and is read by TextParse while a file is parsed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 로컬라이즈 텍스트 정보 클래스
/// </summary>
public class LocalizedStringData
{
    // 로컬라이징 텍스트 데이터
    private Dictionary<int, string> data = new Dictionary<int, string>();

    // 시스템 타워 설명 문장 매칭
    public Dictionary<int, int> TowerInfoStrMatch = new Dictionary<int, int>();

    // 시스템 타워 튜토리얼 문장 매칭
    public Dictionary<int, int> TowerInfoTutorialStrMatch = new Dictionary<int, int>();

    // 시스템 타워 정보 문장 타이틀 매칭
    public Dictionary<int, int> TowerInfoTitleMatch = new Dictionary<int, int>();

    //방어 유닛 설명 문장 매칭
    public Dictionary<int, int> UnitInfoStrMatch = new Dictionary<int, int>();

    //방어 유닛 튜토리얼 문장 매칭
    public Dictionary<int, int> UnitInfoTutorialStrMatch = new Dictionary<int, int>();

    //방어 유닛 설명 타이틀 문장 매칭
    public Dictionary<int, int> UnitInfoTitleStrMatch = new Dictionary<int, int>();

    // 유닛 이름 매칭
    public Dictionary<int, string> UnitName = new Dictionary<int, string>();

    // 스테이지 설명 문장 매칭
    public Dictionary<int, int> StageInfoStrMatch = new Dictionary<int, int>();

    //튜토리얼 메세지 문장 매칭
    public Dictionary<int, int> MessageTextInfoStrMatch = new Dictionary<int, int>();

    // 타워 설명 스트링 매칭
    public Dictionary<int, int> TowerBuiltinTextInfoStrMatch = new Dictionary<int, int>();

    /// <summary>
    /// Maps a message index to the ordered string codes shown for it; arrays differ in length, and
    /// SetTutorialMessageData fills this table.
    /// </summary>
    public Dictionary<int, int[]> MessageStrNumArray = new Dictionary<int, int[]>();

    // 문장 로딩 상태
    public int LocalizeState = 1;

    // 월드맵 스테이지 이름
    public string[] StageName =
    {
         "Space Ark",
         "Control Center",
         "Armory Room" ,
         "Main Power Room",
         "Main Deck 1",
         "Floating Islands 1",
         "Floating Islands 2",
         "Deadly Canyon 1",
         "Cluff Castle",
         "Deadly Canyon 2",
         "Underground City 1",
         "Underground City 2",
         "Gate of the Hypogeum",
         "Cluff Hypogeum",
         "Marine Base",
         "Crater",
         "Main Deck 2",
         "Back Deck",
         "Bridge Deck",
         "Future City 1",
         "Wasted Factory",
         "Future City 2"
    };

	// 가리기 필요한 텍스트 코드 모음
	List<string> strchangeList = new List<string>();

	/// <summary>
	/// The token list is filled before anything else because TextParse walks it on every loaded
	/// line. Each Set* method uses Dictionary.Add, so running one twice on the same instance would
	/// throw on its first duplicate key.
	/// </summary>
	public LocalizedStringData()
    {
		// 가리기 필요한 텍스트 코드 모음 세팅
		strchangeList.Add("%A button%");
		// Each token is matched literally, percent signs included, and tokens are replaced in the
		// order listed here.
		strchangeList.Add("%LT%");
		strchangeList.Add("%RT%");
		strchangeList.Add("%left stick%");
		strchangeList.Add("%D-pad%");
		strchangeList.Add("%Y button%");
		
        // 언어셋 폰트 파일 추가
        SetDefaultFontData();

        // 시스툠 타워 정보 매칭
        SetTowerinfoMatch();
        // Tutorial and title tables share the key set used by SetTowerinfoMatch, so one tower key
        // indexes all three.
        SetTowerinfoTutorialMatch();
        SetTowerTitleMatch();

        // 방어 유닛 정보 매칭
        SetUnitinfoMatch();
        // Every unit table, names included, uses the same nineteen keys, so one unit key works
        // across all of them.
        SetUnitinfoTutorialMatch();
        SetUnitinfoTitleMatch();
        SetUnitName();

        // 스테이지 정보 매칭
        SetStageinfoMatch();

        // 타워 정보 매칭
        SetTowerBuiltinTextInfo();

        // Fills MessageStrNumArray last; no other table depends on it.
        SetTutorialMessageData();
    }

    /// <summary>
    /// 기본 폰트 세팅
    /// </summary>
    public void SetDefaultFontData()
    {
    }

    /// <summary>
    /// csv 파일 읽어와 dictionary 구조로 만들기
    /// </summary>
    /// <param name="regionCode">지역코드</param>
    public void LoadString(int regionCode)
    {
        // Region code is zero-padded to at least two digits: 3 gives
        // "localizedString/string03.txt" and 12 gives "string12.txt", while 100 gives
        // "string100.txt".
        string filepath = "localizedString/string" + regionCode.ToString("00") + ".txt";
		// Columns are split on tab only, so commas and semicolons inside the text stay in the
		// string column.
		CSVLoader str = new CSVLoader (filepath, new string[] { "\t" });
        if (str == null) return;

        // The old language is dropped before reading. LocalizeState is set before the loop because
        // TextParse reads it to pick keywords for the new region.
        data.Clear();
        LocalizeState = regionCode;
        // Each line is read as an int code followed by a string, and NextLine advances at the end
        // of every pass.
        for (int i = 0; i < str.LineMaxNum; i++)
        {
            int number = str.GetInt();
            string stringdata = str.GetString();
            if (stringdata != null)
            {
                // Cleanup example: the cell "Press ""A""; go", wrapped in quotes, becomes "Press
                // "A", go" after the two replacements. The outer quotes are then stripped, leaving
                // Press "A", go. Because every semicolon is turned into a comma, the loaded text
                // can never contain a semicolon.
                stringdata = stringdata.Trim();
                stringdata = stringdata.Replace(";", ",");
                stringdata = stringdata.Replace("\"\"", "\"");
                // Only the first character is tested; when it is a quote, both the first and the
                // last character are removed.
                if (stringdata.StartsWith("\""))
                {
                    stringdata = stringdata.Remove(0, 1);
                    stringdata = stringdata.Remove(stringdata.Length - 1, 1);
                }

                // 표시변수 텍스트 파싱
                stringdata = TextParse(stringdata);

                // For codes repeated with text, the first line wins and later ones are ignored.
                if(!data.ContainsKey(number))
                    data.Add(number, stringdata);
            }
            else
            {
                // A code with no text is kept with a null value, so GetString returns null both
                // for it and for a code never loaded.
                data.Add(number, null);
            }
            str.NextLine();
        }

        SetDefaultFontData();
    }

    /// <summary>
    /// 현재 로딩 언어셋의 스트링을 넘겨준다.
    /// </summary>
    /// <param name="stringCode">스트링코드</param>
    /// <returns>선택언어셋 텍스트</returns>
    public string GetString(int stringCode)
    {
        string str = null;

        // Returns null rather than throwing when the code is absent, including before any
        // LoadString call.
        if (data != null && data.ContainsKey(stringCode))
        {
            str = data[stringCode];
        }

        return str;
    }

	/// <summary>
	/// 텍스트 내부에 특정 텍스트 가리기 작업 (일본어 예외처리)
	/// </summary>
	private string TextParse(string inputstring)
	{
		// For each token found in the input, the whole-string Replace swaps every occurrence for
		// the keyword for the current LocalizeState. The last argument to GetKeyword is true only
		// when running on PS3. Later tokens are searched in text already changed by earlier ones.
		// If GetKeyword returns null, string.Replace removes the token instead.
		GameContext context = GameContext.GetInstance;
		string changestring = null;

		// With an empty token list the input is returned unchanged.
		if (strchangeList.Count > 0) {
			foreach (string txt in strchangeList) {
				if (inputstring.Contains (txt)) {
					if (Application.platform == RuntimePlatform.PS3) {
						changestring = context.keywordManager.GetKeyword (txt, LocalizeState, true);
					} else {
						changestring = context.keywordManager.GetKeyword (txt, LocalizeState, false);
					}
					inputstring = inputstring.Replace (txt, changestring);
				}
			}
		}
		return inputstring;
	}



	// 시스템 타워 정보 매칭 세팅
    private void SetTowerinfoMatch()
    {
        // Keys come in groups by hundreds digit 1 to 7, each with the endings 11, 12, 23, 24, 33,
        // 34, plus the single key 811. Values are not in key order: group 2 takes 100 to 105 and
        // group 1 takes 106 to 111. For example, 211 maps to 100.
        TowerInfoStrMatch.Add(111, 106);
        TowerInfoStrMatch.Add(112, 107);
        TowerInfoStrMatch.Add(123, 108);
        TowerInfoStrMatch.Add(124, 109);
        TowerInfoStrMatch.Add(133, 110);
        TowerInfoStrMatch.Add(134, 111);

        TowerInfoStrMatch.Add(211, 100);
        TowerInfoStrMatch.Add(212, 101);
        TowerInfoStrMatch.Add(223, 102);
        TowerInfoStrMatch.Add(224, 103);
        TowerInfoStrMatch.Add(233, 104);
        TowerInfoStrMatch.Add(234, 105);

        TowerInfoStrMatch.Add(311, 112);
        TowerInfoStrMatch.Add(312, 113);
        TowerInfoStrMatch.Add(323, 114);
        TowerInfoStrMatch.Add(324, 115);
        TowerInfoStrMatch.Add(333, 116);
        TowerInfoStrMatch.Add(334, 117);

        TowerInfoStrMatch.Add(411, 130);
        TowerInfoStrMatch.Add(412, 131);
        TowerInfoStrMatch.Add(423, 132);
        TowerInfoStrMatch.Add(424, 133);
        TowerInfoStrMatch.Add(433, 134);
        TowerInfoStrMatch.Add(434, 135);

        TowerInfoStrMatch.Add(511, 124);
        TowerInfoStrMatch.Add(512, 125);
        TowerInfoStrMatch.Add(523, 126);
        TowerInfoStrMatch.Add(524, 127);
        TowerInfoStrMatch.Add(533, 128);
        TowerInfoStrMatch.Add(534, 129);

        TowerInfoStrMatch.Add(611, 118);
        TowerInfoStrMatch.Add(612, 119);
        TowerInfoStrMatch.Add(623, 120);
        TowerInfoStrMatch.Add(624, 121);
        TowerInfoStrMatch.Add(633, 122);
        TowerInfoStrMatch.Add(634, 123);

        TowerInfoStrMatch.Add(711, 136);
        TowerInfoStrMatch.Add(712, 137);
        TowerInfoStrMatch.Add(723, 138);
        TowerInfoStrMatch.Add(724, 139);
        TowerInfoStrMatch.Add(733, 140);
        TowerInfoStrMatch.Add(734, 141);

        TowerInfoStrMatch.Add(811, 142);
    }

    /// <summary>
    /// Each value is the matching TowerInfoStrMatch value plus 1520. For example, 111 gives 106
    /// there and 1626 here, and 811 gives 142 there and 1662 here.
    /// </summary>
    private void SetTowerinfoTutorialMatch()
    {
        TowerInfoTutorialStrMatch.Add(111, 1626);
        TowerInfoTutorialStrMatch.Add(112, 1627);
        TowerInfoTutorialStrMatch.Add(123, 1628);
        TowerInfoTutorialStrMatch.Add(124, 1629);
        TowerInfoTutorialStrMatch.Add(133, 1630);
        TowerInfoTutorialStrMatch.Add(134, 1631);

        TowerInfoTutorialStrMatch.Add(211, 1620);
        TowerInfoTutorialStrMatch.Add(212, 1621);
        TowerInfoTutorialStrMatch.Add(223, 1622);
        TowerInfoTutorialStrMatch.Add(224, 1623);
        TowerInfoTutorialStrMatch.Add(233, 1624);
        TowerInfoTutorialStrMatch.Add(234, 1625);

        TowerInfoTutorialStrMatch.Add(311, 1632);
        TowerInfoTutorialStrMatch.Add(312, 1633);
        TowerInfoTutorialStrMatch.Add(323, 1634);
        TowerInfoTutorialStrMatch.Add(324, 1635);
        TowerInfoTutorialStrMatch.Add(333, 1636);
        TowerInfoTutorialStrMatch.Add(334, 1637);

        TowerInfoTutorialStrMatch.Add(411, 1650);
        TowerInfoTutorialStrMatch.Add(412, 1651);
        TowerInfoTutorialStrMatch.Add(423, 1652);
        TowerInfoTutorialStrMatch.Add(424, 1653);
        TowerInfoTutorialStrMatch.Add(433, 1654);
        TowerInfoTutorialStrMatch.Add(434, 1655);

        TowerInfoTutorialStrMatch.Add(511, 1644);
        TowerInfoTutorialStrMatch.Add(512, 1645);
        TowerInfoTutorialStrMatch.Add(523, 1646);
        TowerInfoTutorialStrMatch.Add(524, 1647);
        TowerInfoTutorialStrMatch.Add(533, 1648);
        TowerInfoTutorialStrMatch.Add(534, 1649);

        TowerInfoTutorialStrMatch.Add(611, 1638);
        TowerInfoTutorialStrMatch.Add(612, 1639);
        TowerInfoTutorialStrMatch.Add(623, 1640);
        TowerInfoTutorialStrMatch.Add(624, 1641);
        TowerInfoTutorialStrMatch.Add(633, 1642);
        TowerInfoTutorialStrMatch.Add(634, 1643);

        TowerInfoTutorialStrMatch.Add(711, 1656);
        TowerInfoTutorialStrMatch.Add(712, 1657);
        TowerInfoTutorialStrMatch.Add(723, 1658);
        TowerInfoTutorialStrMatch.Add(724, 1659);
        TowerInfoTutorialStrMatch.Add(733, 1660);
        TowerInfoTutorialStrMatch.Add(734, 1661);

        TowerInfoTutorialStrMatch.Add(811, 1662);
    }

    /// <summary>
    /// Uses the same 43 keys as the other tower tables. Keys 111 to 334 map to their
    /// TowerInfoStrMatch value plus 1421; for example, 211 maps to 100 there and 1521 here.
    /// </summary>
    private void SetTowerTitleMatch()
    {
        TowerInfoTitleMatch.Add(111, 1527);
        TowerInfoTitleMatch.Add(112, 1528);
        TowerInfoTitleMatch.Add(123, 1529);
        TowerInfoTitleMatch.Add(124, 1530);
        TowerInfoTitleMatch.Add(133, 1531);
        TowerInfoTitleMatch.Add(134, 1532);

        TowerInfoTitleMatch.Add(211, 1521);
        TowerInfoTitleMatch.Add(212, 1522);
        TowerInfoTitleMatch.Add(223, 1523);
        TowerInfoTitleMatch.Add(224, 1524);
        TowerInfoTitleMatch.Add(233, 1525);
        TowerInfoTitleMatch.Add(234, 1526);

        TowerInfoTitleMatch.Add(311, 1533);
        TowerInfoTitleMatch.Add(312, 1534);
        TowerInfoTitleMatch.Add(323, 1535);
        TowerInfoTitleMatch.Add(324, 1536);
        TowerInfoTitleMatch.Add(333, 1537);
        TowerInfoTitleMatch.Add(334, 1538);

        TowerInfoTitleMatch.Add(411, 1558);
        TowerInfoTitleMatch.Add(412, 1559);
        TowerInfoTitleMatch.Add(423, 1560);
        TowerInfoTitleMatch.Add(424, 1561);
        TowerInfoTitleMatch.Add(433, 1562);
        TowerInfoTitleMatch.Add(434, 1563);

        TowerInfoTitleMatch.Add(511, 1551);
        TowerInfoTitleMatch.Add(512, 1552);
        TowerInfoTitleMatch.Add(523, 1553);
        TowerInfoTitleMatch.Add(524, 1554);
        TowerInfoTitleMatch.Add(533, 1555);
        TowerInfoTitleMatch.Add(534, 1556);

        TowerInfoTitleMatch.Add(611, 1539);
        TowerInfoTitleMatch.Add(612, 1540);
        TowerInfoTitleMatch.Add(623, 1541);
        TowerInfoTitleMatch.Add(624, 1542);
        TowerInfoTitleMatch.Add(633, 1543);
        TowerInfoTitleMatch.Add(634, 1544);

        TowerInfoTitleMatch.Add(711, 1557);
        TowerInfoTitleMatch.Add(712, 1558);
        TowerInfoTitleMatch.Add(723, 1559);
        TowerInfoTitleMatch.Add(724, 1560);
        TowerInfoTitleMatch.Add(733, 1561);
        TowerInfoTitleMatch.Add(734, 1562);

        TowerInfoTitleMatch.Add(811, 1563);
    }

    /// <summary>
    /// 방어 유닛 정보 매칭 세팅
    /// </summary>
    private void SetUnitinfoMatch()
    {
        // Positions 10, 12, 13, 14, 16 and 18 are keyed as 1000 plus the position, while the rest
        // use the bare number. A lookup of 10 therefore finds nothing, and only 1010 returns 209.
        // Values run 200 to 218 in position order.
        UnitInfoStrMatch.Add(1, 200);
        UnitInfoStrMatch.Add(2, 201);
        UnitInfoStrMatch.Add(3, 202);
        UnitInfoStrMatch.Add(4, 203);
        UnitInfoStrMatch.Add(5, 204);
        UnitInfoStrMatch.Add(6, 205);
        UnitInfoStrMatch.Add(7, 206);
        UnitInfoStrMatch.Add(8, 207);
        UnitInfoStrMatch.Add(9, 208);
        UnitInfoStrMatch.Add(1010, 209);
        UnitInfoStrMatch.Add(11, 210);
        UnitInfoStrMatch.Add(1012, 211);
        UnitInfoStrMatch.Add(1013, 212);
        UnitInfoStrMatch.Add(1014, 213);
        UnitInfoStrMatch.Add(15, 214);
        UnitInfoStrMatch.Add(1016, 215);
        UnitInfoStrMatch.Add(17, 216);
        UnitInfoStrMatch.Add(1018, 217);
        UnitInfoStrMatch.Add(19, 218);
    }

    /// <summary>
    /// Title codes are 1500 plus the unit's position. For example, 1012 is position 12 and maps to
    /// 1512.
    /// </summary>
    private void SetUnitinfoTitleMatch()
    {
        UnitInfoTitleStrMatch.Add(1, 1501);
        UnitInfoTitleStrMatch.Add(2, 1502);
        UnitInfoTitleStrMatch.Add(3, 1503);
        UnitInfoTitleStrMatch.Add(4, 1504);
        UnitInfoTitleStrMatch.Add(5, 1505);
        UnitInfoTitleStrMatch.Add(6, 1506);
        UnitInfoTitleStrMatch.Add(7, 1507);
        UnitInfoTitleStrMatch.Add(8, 1508);
        UnitInfoTitleStrMatch.Add(9, 1509);
        UnitInfoTitleStrMatch.Add(1010, 1510);
        UnitInfoTitleStrMatch.Add(11, 1511);
        UnitInfoTitleStrMatch.Add(1012, 1512);
        UnitInfoTitleStrMatch.Add(1013, 1513);
        UnitInfoTitleStrMatch.Add(1014, 1514);
        UnitInfoTitleStrMatch.Add(15, 1515);
        UnitInfoTitleStrMatch.Add(1016, 1516);
        UnitInfoTitleStrMatch.Add(17, 1517);
        UnitInfoTitleStrMatch.Add(1018, 1518);
        UnitInfoTitleStrMatch.Add(19, 1519);
    }

    /// <summary>
    /// 방어 유닛 튜토리얼 정보 세팅
    /// </summary>
    private void SetUnitinfoTutorialMatch()
    {
        // Tutorial codes are 1600 plus the unit's position. For example, 19 maps to 1619 and 1016
        // maps to 1616.
        UnitInfoTutorialStrMatch.Add(1, 1601);
        UnitInfoTutorialStrMatch.Add(2, 1602);
        UnitInfoTutorialStrMatch.Add(3, 1603);
        UnitInfoTutorialStrMatch.Add(4, 1604);
        UnitInfoTutorialStrMatch.Add(5, 1605);
        UnitInfoTutorialStrMatch.Add(6, 1606);
        UnitInfoTutorialStrMatch.Add(7, 1607);
        UnitInfoTutorialStrMatch.Add(8, 1608);
        UnitInfoTutorialStrMatch.Add(9, 1609);
        UnitInfoTutorialStrMatch.Add(1010, 1610);
        UnitInfoTutorialStrMatch.Add(11, 1611);
        UnitInfoTutorialStrMatch.Add(1012, 1612);
        UnitInfoTutorialStrMatch.Add(1013, 1613);
        UnitInfoTutorialStrMatch.Add(1014, 1614);
        UnitInfoTutorialStrMatch.Add(15, 1615);
        UnitInfoTutorialStrMatch.Add(1016, 1616);
        UnitInfoTutorialStrMatch.Add(17, 1617);
        UnitInfoTutorialStrMatch.Add(1018, 1618);
        UnitInfoTutorialStrMatch.Add(19, 1619);
    }

    /// <summary>
    /// 방어 유닛 인게임 이름 세팅
    /// </summary>
    private void SetUnitName()
    {
        // Names are fixed English strings rather than codes into the loaded table, so they do not
        // change when LoadString switches language.
        UnitName.Add(1, "Vracal");
        UnitName.Add(2, "Congulro");
        UnitName.Add(3, "Varaca");
        UnitName.Add(4, "Wit Vracal");
        UnitName.Add(5, "Monta");
        UnitName.Add(6, "Monske");
        UnitName.Add(7, "Rasketa");
        UnitName.Add(8, "Dankes");
        UnitName.Add(9, "Ra Himoke");
        UnitName.Add(1010, "Shaut Mitae");
        UnitName.Add(11, "Shaut Tomuta");
        UnitName.Add(1012, "Shaut Gro");
        UnitName.Add(1013, "Shaut Muske");
        UnitName.Add(1014, "Shaut Yaroke");
        UnitName.Add(15, "Monta Raka");
        UnitName.Add(1016, "Monta Shaut Raske");
        UnitName.Add(17, "Ra Monkesrata");
        UnitName.Add(1018, "Ra Kuns Shaut");
        UnitName.Add(19, "Ra Rantoske");
    }

	/// <summary>
	/// 스테이지 정보 매칭 세팅
	/// </summary>
	private void SetStageinfoMatch()
    {
        // Stage n maps to 321 plus n, for n from 1 to 22. For example, stage 1 maps to 322 and
        // stage 22 maps to 343; StageName also has 22 entries.
        StageInfoStrMatch.Add(1, 322);
        StageInfoStrMatch.Add(2, 323);
        StageInfoStrMatch.Add(3, 324);
        StageInfoStrMatch.Add(4, 325);
        StageInfoStrMatch.Add(5, 326);
        StageInfoStrMatch.Add(6, 327);
        StageInfoStrMatch.Add(7, 328);
        StageInfoStrMatch.Add(8, 329);
        StageInfoStrMatch.Add(9, 330);
        StageInfoStrMatch.Add(10, 331);
        StageInfoStrMatch.Add(11, 332);
        StageInfoStrMatch.Add(12, 333);
        StageInfoStrMatch.Add(13, 334);
        StageInfoStrMatch.Add(14, 335);
        StageInfoStrMatch.Add(15, 336);
        StageInfoStrMatch.Add(16, 337);
        StageInfoStrMatch.Add(17, 338);
        StageInfoStrMatch.Add(18, 339);
        StageInfoStrMatch.Add(19, 340);
        StageInfoStrMatch.Add(20, 341);
        StageInfoStrMatch.Add(21, 342);
        StageInfoStrMatch.Add(22, 343);
    }

    /// <summary>
    /// Four-digit keys are grouped by thousands digit 1 to 8, each with endings 111, 112, 231, 232,
    /// 331, 332, except group 8, which has only 111 and 112. Values run 425 to 468 but not in key
    /// order: group 2 starts at 425 and group 1 at 437. For example, 2231 maps to 427.
    /// </summary>
    private void SetTowerBuiltinTextInfo()
    {
        //건설
        TowerBuiltinTextInfoStrMatch.Add(1111, 437);
        TowerBuiltinTextInfoStrMatch.Add(1112, 438);

        //강화
        TowerBuiltinTextInfoStrMatch.Add(1231, 439);
        TowerBuiltinTextInfoStrMatch.Add(1232, 440);

        //지원
        TowerBuiltinTextInfoStrMatch.Add(1331, 441);
        TowerBuiltinTextInfoStrMatch.Add(1332, 442);

        // Groups 2 and 3 repeat the same six endings as group 1.
        TowerBuiltinTextInfoStrMatch.Add(2111, 425);
        TowerBuiltinTextInfoStrMatch.Add(2112, 426);

        TowerBuiltinTextInfoStrMatch.Add(2231, 427);
        TowerBuiltinTextInfoStrMatch.Add(2232, 428);

        TowerBuiltinTextInfoStrMatch.Add(2331, 429);
        TowerBuiltinTextInfoStrMatch.Add(2332, 430);

        TowerBuiltinTextInfoStrMatch.Add(3111, 431);
        TowerBuiltinTextInfoStrMatch.Add(3112, 432);

        TowerBuiltinTextInfoStrMatch.Add(3231, 433);
        TowerBuiltinTextInfoStrMatch.Add(3232, 434);

        TowerBuiltinTextInfoStrMatch.Add(3331, 435);
        TowerBuiltinTextInfoStrMatch.Add(3332, 436);

        TowerBuiltinTextInfoStrMatch.Add(4111, 443);
        TowerBuiltinTextInfoStrMatch.Add(4112, 444);

        //강화
        TowerBuiltinTextInfoStrMatch.Add(4231, 445);
        TowerBuiltinTextInfoStrMatch.Add(4232, 446);

        // 지원
        TowerBuiltinTextInfoStrMatch.Add(4331, 447);
        TowerBuiltinTextInfoStrMatch.Add(4332, 448);

        // 건설
        TowerBuiltinTextInfoStrMatch.Add(5111, 449);
        TowerBuiltinTextInfoStrMatch.Add(5112, 450);

        // 강화
        TowerBuiltinTextInfoStrMatch.Add(5231, 451);
        TowerBuiltinTextInfoStrMatch.Add(5232, 452);

        // 지원
        TowerBuiltinTextInfoStrMatch.Add(5331, 453);
        TowerBuiltinTextInfoStrMatch.Add(5332, 454);

        // 건설
        TowerBuiltinTextInfoStrMatch.Add(6111, 455);
        TowerBuiltinTextInfoStrMatch.Add(6112, 456);

        // 강화
        TowerBuiltinTextInfoStrMatch.Add(6231, 457);
        TowerBuiltinTextInfoStrMatch.Add(6232, 458);

        // 지원
        TowerBuiltinTextInfoStrMatch.Add(6331, 459);
        TowerBuiltinTextInfoStrMatch.Add(6332, 460);

        // 건설
        TowerBuiltinTextInfoStrMatch.Add(7111, 461);
        TowerBuiltinTextInfoStrMatch.Add(7112, 462);

        // 강화
        TowerBuiltinTextInfoStrMatch.Add(7231, 463);
        TowerBuiltinTextInfoStrMatch.Add(7232, 464);

        // 지원
        TowerBuiltinTextInfoStrMatch.Add(7331, 465);
        TowerBuiltinTextInfoStrMatch.Add(7332, 466);

        // 건설
        TowerBuiltinTextInfoStrMatch.Add(8111, 467);
        TowerBuiltinTextInfoStrMatch.Add(8112, 468);
    }

    /// <summary>
    /// Message indices run 0 to 7, each holding one to four codes in display order. For example,
    /// index 6 yields 610, 611, 612 and then 721. The arrays are stored by reference, so changing
    /// an element changes the table.
    /// </summary>
    private void SetTutorialMessageData()
    {
        int[] a = { 600, 601 };
        MessageStrNumArray.Add(0, a);

        int[] b = { 602 };
        MessageStrNumArray.Add(1, b);

        int[] c = { 603, 604 };
        MessageStrNumArray.Add(2, c);

        int[] d = { 605, 606, 722 };
        MessageStrNumArray.Add(3, d);

        int[] e = { 607, 608 };
        MessageStrNumArray.Add(4, e);

        int[] f = { 609, 720 };
        MessageStrNumArray.Add(5, f);

        int[] g = { 610, 611, 612, 721 };
        MessageStrNumArray.Add(6, g);

        int[] h = { 718, 719 };
        MessageStrNumArray.Add(7, h);
    }
}
