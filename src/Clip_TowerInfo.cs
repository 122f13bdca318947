using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

/// <summary>
/// Stats panel: bars are clips whose frame number is the value to show, so every value is cast to
/// an int frame.
/// </summary>
public class Clip_TowerInfo : MonoBehaviour
{
    private Value towerInfoClip;
    public int srcTowerId = -1;

    private string TowerLevelText;

    IEnumerator Start()
    {
        // The Flash clip may not exist yet at Start, so it is polled every 0.1 seconds until
        // UIClip provides it.
        while ( towerInfoClip == null )
        {
            towerInfoClip = GetComponent<UIClip>().flashclip;
            yield return new WaitForSeconds ( 0.1f );
        }

        if ( ComponentSwitch.dratadexHub )
        {
            SetLocalString ();
        }
    }

    public void ShowTowerInfoWIndow(int towerid, string towername)
    {
        towerInfoClip = GetComponent<UIClip>().flashclip; // 이부분이 Awake에서는 원했던대로 인스턴스 생성이 안되는 것 같음

        if (towerInfoClip == null || towerid == 0)
        {
            return;
        }

        SFDisplayInfo info = towerInfoClip.GetDisplayInfo();
        info.Visible = true;
        towerInfoClip.SetDisplayInfo(info);

        SetTowerInfo(towerid);
    }

    public void DisableTowerInfoWIndow()
    {
        if (towerInfoClip == null)
        {
            return;
        }

        SFDisplayInfo info = towerInfoClip.GetDisplayInfo();
        info.Visible = false;
        towerInfoClip.SetDisplayInfo(info);
    }

    public void SetTowerInfo(int selectTowerID)
    {
        if (towerInfoClip == null) // enable 전에 새로 생성된 인스턴스 못 받아올 수 있으니 체크~
        {
            return;
        }

        // 0 is the sell button, 100 the attack path button and -1 a tower only tentatively picked;
        // none of them has stats, so the panel is hidden.
        if(selectTowerID == Clip_TowerBuildButton.ID_Sell || selectTowerID == Clip_TowerBuildButton.ID_TowerDir || selectTowerID == -1) // 0 = 자원, 100 = 공격 경로표시, -1 = 타워 임시 선택만 된 상태
        {
            towerInfoClip.visible = false;
            return;
        }

        Value _info = towerInfoClip.GetMember("info_text");
        _info.SetMember("text", CTowerTemplate.GetTowerLocalName(selectTowerID));
        _info.SetMember("selectable", false);

        // Upgrade bars use the ID shown; the main bars below may use srcTowerId instead.
        SetUpgradeTowerInfo(selectTowerID);

        // IDs not ending in 1 are upgrades, and their base bars come from srcTowerId, which
        // callers must set before this call.
        if(selectTowerID % 10 != 1) // 맨 마지막 자릿수가 1이 아닌 업그레이드 타워의 경우 default info는 원래 타워 것으로 가져옴 ex)selectTowerID == 355 이 타워는 355 4렙인데 default info는 351 1렙 것으로 가져옴
        {
            selectTowerID = srcTowerId;
        }

        CTowerTemplate ctt = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(selectTowerID);

        _info = towerInfoClip.GetMember("damage_bar");
        _info.GotoAndStop( (int)ctt.GetAtkPower() );
        
        float AtkSpeedPercent = 1f;

        // Lower attack interval gives a fuller bar: 0.5 gives (2 - 0.5) / 3 * 100 = 50. At 0.1 or
        // below the bar stays at frame 1.
        if ( ctt.m_AttackSpeed > 0.1f )
            AtkSpeedPercent = ( 2f - ctt.m_AttackSpeed ) / 3f * 100f;
        
        _info = towerInfoClip.GetMember("fireRate_bar");
        _info.GotoAndStop ( (int)AtkSpeedPercent );

        _info = towerInfoClip.GetMember("range_bar");
        _info.GotoAndStop ( (int)ctt.GetAttackRange() );

        towerInfoClip.visible = true;
    }

    private void SetUpgradeTowerInfo(int upTowerID)
    {
        float damage = 1f;
        float fireRate = 1f;
        float range = 1f;

        Value _upInfo = towerInfoClip.GetMember ( "upgrade_damage_bar" );
        Value _upInfo2 = towerInfoClip.GetMember ( "upgrade_fireRate_bar" );
        Value _upInfo3 = towerInfoClip.GetMember ( "upgrade_range_bar" );

        // Here the clip members are already read above, so a null clip fails before this null
        // test; -1 and 811, the barricade, show empty upgrade bars.
        if ( towerInfoClip == null || upTowerID == -1 || upTowerID == Clip_TowerBuildButton.ID_Barricade ) // enable 전에 새로 생성된 인스턴스 못 받아올 수 있으니 체크~ 타워 잠김,업그레이드 없음,바리케이드의 경우
        {
            _upInfo.GotoAndStop ( (int)damage );
            _upInfo2.GotoAndStop ( (int)fireRate );
            _upInfo3.GotoAndStop ( (int)range );
            return;
        }

        CTowerTemplate uptt = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(upTowerID);

        _upInfo.GotoAndStop ( (int)uptt.GetAtkPower() );

        if ( uptt.m_AttackSpeed > 0.1f )
            fireRate = ( 2f - uptt.m_AttackSpeed ) / 3f * 100f;

        _upInfo2.GotoAndStop ( (int)fireRate );
        _upInfo3.GotoAndStop ( (int)uptt.GetAttackRange() );
    }

    /// <summary>
    /// String IDs 2416 to 2418 are the labels for damage, fire rate and range; they are set only
    /// when ComponentSwitch.dratadexHub is on at Start, or when ResetLocalString is called.
    /// </summary>
    private void SetLocalString()
    {
        LocalizedStringData lsd = GameContext.GetInstance.localizedStringData;

        Value _text = towerInfoClip.GetMember("damage_text");
        _text.SetText(lsd.GetString(2416));

        _text = towerInfoClip.GetMember("fire_rate_text");
        _text.SetText(lsd.GetString(2417));

        _text = towerInfoClip.GetMember("range_text");
        _text.SetText(lsd.GetString(2418));
    }

    public void ResetLocalString()
    {
        SetLocalString ();
    }
}
