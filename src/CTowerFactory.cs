/*
 * Creates tower instances from an inspector-assigned template array by matching each template's
 * name against the tower ID padded to four digits. NewTower only creates a tower while the game
 * context holds a stage.
 */
using UnityEngine;

public class CTowerFactory : MonoBehaviour {
	public GameObject[] Tower;

	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual GameObject NewTower(int towerID,Vector3 pos)
	{
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage!=null)
        {
			foreach(GameObject template in Tower)
			{
				// Templates must carry the zero-padded ID as their name, so ID 623 matches "0623"
				// and ID 5 matches "0005".
				if(template.name == towerID.ToString("0000"))
				{                    

					if(towerID == 623 || towerID == 624)
					{
						GameObject go = Instantiate(template, pos, Quaternion.identity) as GameObject;

                        AngleSetter angle = AngleSetter.CreateAngleSetter();
						angle.SetupNewBeamTowerData(go);
						return go;
					}
					else
					{
						return (GameObject)Instantiate(template, pos, Quaternion.identity);
					}
				}
			}
		}
		return null;
	}

	public virtual bool checkBuildable(int towerID)
	{
		foreach(GameObject template in Tower)
		{
			if(template.name.Equals(towerID.ToString("0000")))
			{
				return true;
			}
		}
		return false;
	}
}
