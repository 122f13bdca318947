/*
 * Positions and sizes the attack range indicator for a tower build button. Awake finds the
 * "AttackRange" root and reads the tower id from the sibling Clip_TowerBuildButton. EnableButton
 * either shows the tower info and range, or hides both for the sell button. AttackRangeOn picks
 * one of two indicators. For towers with a minimum range it uses the "AttackRangeUI2" ring and
 * sets its radii; otherwise it scales the plain "AttackRangeUI" circle.
 */
using UnityEngine;

public class ConstructHelper : MonoBehaviour
{
	/// <summary>
	/// AttackRangeOn can reassign this to either child of Root, so it points at whichever indicator
	/// was used last.
	/// </summary>
	public Transform AttackRangeUI;

    private Transform Root;

	private int TowerID = -1;
	private string towermodelname = string.Empty;

	public void EnableButton()
	{
		GameContext context = GameContext.GetInstance;
		CStageBase currStage = context.stage;

		if(currStage)
		{
            if (TowerID != Clip_TowerBuildButton.ID_Sell)
            {
                GameAssetManagers.GetInstance.ingameUI.ShowTowerInfoWindow(TowerID, towermodelname);

                AttackRange(TowerID);
                // After AttackRange runs, AttackRangeUI may be the ring; the plain circle is then
                // hidden so that only one indicator shows.
                if (AttackRangeUI.gameObject.name == "AttackRangeUI2")
                {
                    Root.FindChild("AttackRangeUI").gameObject.active = false;
                }

                AttackRangeUI.gameObject.active = true;
            }
            else
            {
                AttackRangeUI.gameObject.active = false;
                GameAssetManagers.GetInstance.ingameUI.DisableTowerInfoWinObj();
            }
		}
	}

	void Awake()
	{
		Root = GameObject.Find("AttackRange").transform;
		AttackRangeUI = Root.FindChild("AttackRangeUI");

		Clip_TowerBuildButton btn = GetComponent<Clip_TowerBuildButton>();
		TowerID = btn.TowerID;
	}

    /// <summary>
    /// The range size comes from this helper's TowerID inside AttackRangeOn, not from towerID. A
    /// negative towerbaseIndex leaves the indicator unchanged.
    /// </summary>
    public void AttackRange(int towerID, int towerbaseIndex)
    {
        CStageBase currStage = GameContext.GetInstance.stage;

        if (currStage && towerbaseIndex >= 0)
        {
			CMapTemplate mapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
			CBASE__ BaseTower = mapTemplate.BaseTower[towerbaseIndex];

            Vector3 pos;
            pos = BaseTower._v3PositionCenter;
            // Raises the indicator 0.2 above the base tower centre.
            Root.position = new Vector3(pos.x, pos.y + 0.2f, pos.z);
            AttackRangeOn();
       }
    }

    void AttackRange(int towerID)
	{
		CStageBase currStage = GameContext.GetInstance.stage;

		if(currStage)
		{
			Vector3 touchPos;

			// Requires at least one active touch; the first one selects the base tower.
			touchPos = (Vector3)Input.touches[0].position;

            int baseTowerIndex = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(touchPos);

			// A negative index means the touch hit no base tower, and nothing is shown.
			if (baseTowerIndex>=0)
			{
				CMapTemplate mapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
				CBASE__ BaseTower = mapTemplate.BaseTower[baseTowerIndex];
			
				
				Vector3 pos;

				pos = BaseTower._v3PositionCenter;
				GameAssetManagers.GetInstance.ingameUI.towerRangeOn(false);
                Root.position = new Vector3(pos.x, pos.y + 0.2f, pos.z);
                AttackRangeOn();
            }
        }
    }

    public void AttackRangeOff()
    {
        if (AttackRangeUI != null)
            AttackRangeUI.gameObject.active = false;
    }

    public void AttackRangeOn()
    {
        CTowerTemplate towerInfo = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(TowerID);
        if (towerInfo == null)
            return;

        float AtkRangeMin = towerInfo.m_AttackMinRange;
        float AtkRangeMax = towerInfo.m_AttackMaxRange;

        if (AttackRangeUI != null)
        {
            // A positive minimum range selects the ring mesh. Its radii are the ranges times 4, so
            // min 1 and max 3 give 4 and 12.
            if (AtkRangeMin > 0)
            {
                AttackRangeUI = Root.FindChild("AttackRangeUI2");
                AttackRangeMinValue min = AttackRangeUI.GetComponent<AttackRangeMinValue>();
                if (min != null)
                {
                    min.ResetVertex();
                    min.maxRadius = AtkRangeMax * 4f;
                    min.minRadius = AtkRangeMin * 4f;
                    min.SetVertex(Root.position);
                }
            }
            else
            {
                AttackRangeUI = Root.FindChild("AttackRangeUI");
                // The circle's scale is the maximum range times 2, so max 3 gives scale 6 on every
                // axis.
                AttackRangeUI.transform.localScale = new Vector3(AtkRangeMax * 2f, AtkRangeMax * 2f, AtkRangeMax * 2f);
            }

            AttackRangeUI.gameObject.active = true;
            AttackRangeUI.transform.rotation = Quaternion.identity;          
        }  
    }
}
