/*
 * Creates a unit by scanning the template array for the template whose name parses to the
 * requested ID; negative IDs and names that fail to parse yield no match.
 */
using UnityEngine;

public class CUnitFactory : MonoBehaviour {

	public GameObject[] m_UnitModel;

	void Awake()
    {
		DontDestroyOnLoad( gameObject );
	}

	public GameObject NewUnitInstantiate(int unitID, Vector3 pos, Quaternion rot)
	{
		if( unitID < 0 ){ return null; }
		
		int iid = 0;
		foreach(GameObject template in m_UnitModel)
		{
			int.TryParse(template.name, out iid);
			if(iid == unitID)
			{
				return (GameObject)Instantiate(template, pos, rot);
			}
		}

		return null;
	}
}
