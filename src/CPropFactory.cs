/*
 * Instantiates the core and core-portal prefabs set on this component at a given point, each using
 * its prefab's own rotation.
 */
using UnityEngine;

public class CPropFactory : MonoBehaviour {

	public GameObject m_CoreMainModels;
    public GameObject m_CoreSubModels;
    public GameObject m_CorePortalModel;
	public GameObject[] m_PropModels;

    #region Game Object Method
	// Use this for initialization
	void Start () {
	
	}
    
	// Update is called once per frame
	void Update () {
	
	}
    #endregion

    public GameObject InstantiateCoreMain(string stageName, Vector3 setPosition)
    {
        if (stageName == null) return null;
        // The model is lifted 0.001 on Y (0.0001 for the portal). stageName only gates the call: a
        // null name returns null.
        return Instantiate(m_CoreMainModels, setPosition + new Vector3(0, 0.001f, 0), m_CoreMainModels.transform.rotation) as GameObject;
        
    }

    public GameObject InstantiateCorePortal(Vector3 setPosition)
    {
        return Instantiate(m_CorePortalModel, setPosition + new Vector3(0, 0.0001f, 0), m_CorePortalModel.transform.rotation) as GameObject;       
    }
}
