/*
 * Adds a cache of tower prefabs keyed by ID, filled at Start from the inspector templates and
 * later by coroutines that load from Resources. A static queue of upgrade IDs is drained one entry
 * per frame while no load is running. Creating a tower also preloads the next tower that the tower
 * pool reports for that ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CTowerFactoryAsync : CTowerFactory {
	/// <summary>
	/// A null value means the ID's load has started or found nothing, and lookups treat it as
	/// unavailable.
	/// </summary>
	Dictionary<int, GameObject> TowerAdditional = new Dictionary<int, GameObject>();
	public int[] upgradeTowerList;

	/// <summary>
	/// Static, so every instance shares it; Awake clears it before Start refills it.
	/// </summary>
	private static List<int>	nextLoadTower = new List<int>();

	private bool loading = false;


	public override GameObject NewTower(int towerID,Vector3 pos)
	{
		GameObject result = null;

		if(TowerAdditional.ContainsKey(towerID) && TowerAdditional[towerID] != null)
		{
			if(towerID == 623 || towerID == 624)
			{
				CStageBase stage = GameContext.GetInstance.stage;
				if(stage!=null)
                {
					result = (GameObject)Instantiate(TowerAdditional[towerID], pos, Quaternion.identity);
					
					AngleSetter angle = AngleSetter.CreateAngleSetter();
					angle.SetupNewBeamTowerData(result);
				}
			}
			else
			{
				result = (GameObject)Instantiate(TowerAdditional[towerID], pos, Quaternion.identity);
			}
		}

		// The next tower is preloaded even when nothing was cached and null is returned.
		int nextTower = TowerPool.GetInstance.GetNextTower (towerID);

		if (nextTower > 0) {
			// An ID ending in 23 also loads the ID ten higher: 723 loads 723 and then 733.
			if(nextTower % 100 == 23)
				LoadTowerAsync(nextTower, true);
			else
				LoadTowerAsync(nextTower, false);
		}
	

		return result;
	}
	public override bool checkBuildable(int towerID)
	{
		if(TowerAdditional.ContainsKey(towerID) && TowerAdditional[towerID] != null)
		{
			return true;
		}

		// Returning false starts a load, so a later call with the same ID succeeds once the prefab
		// is cached.
		LoadTowerAsync(towerID);
	
		return false;
	}

	public override void Awake()
	{
		base.Awake();
		nextLoadTower.Clear ();
	}

	void Start()
	{
		switch(Application.platform)
		{
		default:
			foreach(GameObject template in Tower)
			{
				// Template names must parse as integers; a repeated ID makes Dictionary.Add throw.
				TowerAdditional.Add(System.Convert.ToInt32(template.name), template);
			}
		
			foreach(int templateInting in upgradeTowerList)
			{
				nextLoadTower.Add(templateInting);
			}
			break;
		}
	}


	public static bool IsLoadCompleted()
	{
		return (nextLoadTower.Count == 0);
	}

	void Update()
	{
		// Entries come off the end of the list, and the loading flag holds further queued loads
		// until the current wait ends.
		if( !loading && nextLoadTower != null && nextLoadTower.Count > 0)
		{
			LoadTowerAsync(nextLoadTower[nextLoadTower.Count-1]);
			nextLoadTower.Remove(nextLoadTower[nextLoadTower.Count-1]);
		}
	}

	public void LoadTowerAsync(int towerID, bool loadTwo=false )
	{
		StartCoroutine(LoadTowerCoroutine(towerID, loadTwo));

	}

	public static byte[] ConvertFileToByteArray(string fileName)
	{
		byte[] result = null;
		using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
		{
			using (BinaryReader binaryReader = new BinaryReader(fs))
			{
				result = binaryReader.ReadBytes((int)fs.Length);
			}
		}
		return result;
	}

	public IEnumerator LoadTowerCoroutine(int towerID, bool loadTwo)
	{
		if(!TowerAdditional.ContainsKey(towerID))
		{
			loading = true;

			// The null placeholder is added before the wait, so repeated requests for this ID skip
			// loading.
			TowerAdditional.Add(towerID, null);

			string towerstring = "Tower/" + towerID.ToString("0000");
			GameObject tower  = Resources.Load(towerstring) as GameObject;


			if(tower == null )
				Debug.Log(towerstring + " is NULL");
			else
				TowerAdditional[towerID] = tower;


			yield return new WaitForSeconds(0.1f);


			loading = false;
		}

		if (loadTwo) {
			StartCoroutine(LoadTowerCoroutine(towerID+10, false));
		}


	}
}
