/*
 * Keeps one scene-wide helper that shows a rotation marker over a tower while the player picks its
 * facing, and later copies that facing onto a newly built beam tower. CreateAngleSetter must run
 * first: it finds or creates the component, destroys any extra AngleSetter components, and spawns
 * the marker hidden at the origin. Either SetAngleObject overload then moves the marker onto the
 * chosen tower and records which tower is being set up. It shows the marker and switches the
 * in-game UI to tower-rotate input. RotateAngleObject turns the marker, SetupNewBeamTowerData
 * applies its rotation, and Unload clears the static reference.
 */
using UnityEngine;

public class AngleSetter : MonoBehaviour {

    /// <summary>
    /// Static instance returned by CreateAngleSetter. While it is non-null, the scene search and
    /// the marker spawn are skipped.
    /// </summary>
    private static AngleSetter setter = null;

    protected GameObject angleObject;

    /// <summary>
    /// Current marker yaw in degrees. The two index fields below stay at -1 until a SetAngleObject
    /// call or their setters fill them.
    /// </summary>
    protected float energyTowerAngle = 0.0f;
    protected int laserTowerBuildID = -1;
    protected int targetTowerIndexToUpgrade = -1;

	#region ISingleton
	private AngleSetter(){}
	
    public static AngleSetter CreateAngleSetter()
    {
        if (setter == null)
        {
            GameObject go = null;
            Object[] objs = FindObjectsOfType(typeof(AngleSetter));
            if (objs.Length > 0)
            {
                go = ((AngleSetter)objs[0]).gameObject;
                if (objs.Length > 1)
                {
                    for (int i = 1; i < objs.Length; i++)
                        Destroy(objs[i]);
                }
            }
            else if (objs == null || objs.Length == 0)
            {
                go = new GameObject("AngleObject");
                go.AddComponent<AngleSetter>();
            }
            setter = go.GetComponent<AngleSetter>();
            // The marker starts hidden and at the origin. It becomes visible only after a
            // SetAngleObject call positions it.
            setter.angleObject = Instantiate(GameAssetManagers.GetInstance.propFactory.m_PropModels[7],
                Vector3.zero, Quaternion.identity) as GameObject;
            if (setter.angleObject)
            { setter.SetRendererEnable(false); }
        }

        return setter;
    }
	#endregion

    /// <summary>
    /// 새로 지어진 타워의 방향을 설정
    /// </summary>
    /// <param name="tower"></param>
    public void SetupNewBeamTowerData(GameObject tower)
    {
        // The marker's world rotation is written as a local rotation on both the turret and the
        // parent of the LaserEnergy object, which are found from the tower's root.
        tower.transform.root.GetComponentInChildren<TurretRotation>().transform.localRotation
            = angleObject.transform.rotation;
        tower.transform.root.GetComponentInChildren<LaserEnergy>().transform.parent.localRotation
            = angleObject.transform.rotation;
    }

    /// <summary>
    /// 처음 연결버튼을 눌렀을때
    /// 현재 타워의 방향값을 설정해놓음
    /// </summary>
    public void SetAngleObject()
    {
        // The construction manager's current target index is used twice: to look up the tower and
        // as the stored index of the tower to upgrade.
        TowerBase tower = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(
            GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex);
        
        angleObject.transform.position = tower.transform.position;
        angleObject.transform.rotation = tower.transform.rotation;
        this.targetTowerIndexToUpgrade = GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex;
        
        SetRendererEnable(true);

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_TOWERANGLE, false);
        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TOWERROTATE);
    }

    /// <summary>
    /// 타워 연결버튼 누르고 토글했을때
    /// 현재 타워의 방향값을 설정해놓음
    /// </summary>
    public void SetAngleObject(Transform tr,int baseIndex, int towerindex)
    {
        angleObject.transform.position = tr.position;
        angleObject.transform.rotation = tr.rotation;

        this.laserTowerBuildID = towerindex;
        this.targetTowerIndexToUpgrade = baseIndex;

        SetRendererEnable(true);

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_TOWERANGLE, false);
        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TOWERROTATE);
    }

    /// <summary>
    /// 각도조절을 위해 마우스 클릭한곳으로 각도 갱신
    /// </summary>
    private void RotateAngleObject()
    {
        // Starting from the current yaw means a click in the central region leaves the angle
        // unchanged. The regions are tested left, right, top, then bottom, so a corner click at
        // x=0.1w, y=0.9h gives 90, not 180.
        float angle = this.energyTowerAngle;

        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < Screen.width * 0.3f)
            {
                angle = 90.0f;
            }
            else if (Input.mousePosition.x > Screen.width * 0.7f)
            {
                angle = 270.0f;
            }
            else if (Input.mousePosition.y > Screen.height * 0.7f)
            {
                angle = 180.0f;
            }
            else if (Input.mousePosition.y < Screen.height * 0.3f)
            {
                angle = 0.0f;
            }

            if (!Mathf.Approximately(angle, this.energyTowerAngle))
            {
                this.energyTowerAngle = angle;

                Vector3 tempRotate = new Vector3(0, this.energyTowerAngle, 0);
                angleObject.transform.eulerAngles = tempRotate;
            }
        }
    }

    /// <summary>
    /// Sets the yaw directly. The euler angles (0, angle, 0) turn the marker around the vertical
    /// axis only, and any earlier tilt is dropped.
    /// </summary>
    public void RotateAngleObject(float angle)
    {
        this.energyTowerAngle = angle;
        Vector3 tempRotate = new Vector3(0, this.energyTowerAngle, 0);
        angleObject.transform.eulerAngles = tempRotate;
    }

    public void DeActivateAngleObject()
    {
        SetRendererEnable(false);
    }

    /// <summary>
    /// 연결시키는 타워의 ID를 저장하는 프로퍼티
    /// </summary>
    public int LaserTowerBuildID
    { get { return laserTowerBuildID; } set { laserTowerBuildID = value; } }

    public int TargetTowerIndexToUpgrade
    { get { return targetTowerIndexToUpgrade; } set { targetTowerIndexToUpgrade = value; } }

    void Update()
    {
    }

    void SetRendererEnable(bool on)
    {
        // Toggles every renderer under the marker, so its child meshes hide and show together.
        Renderer[] rends = angleObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in rends)
        {
            rend.enabled = on;
        }
    }

    /// <summary>
    /// Clears the static reference, so the next CreateAngleSetter call searches again and spawns a
    /// new marker. The current marker GameObject is not destroyed here.
    /// </summary>
    public void Unload()
    {
        angleObject = null;
        setter = null;
    }
}
