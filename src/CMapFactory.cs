using UnityEngine;

public class CMapFactory : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
    
    // Update is called once per frame
    void Update () {
	
	}

    public CMapFactory() {}

    /// <summary>
    /// mapName carries its leading "/" (e.g. "/Stage03_01"), so no slash is added after "Map". A
    /// missing resource gives null, as in the camera path.
    /// </summary>
    public GameObject NewNaviMapInstantiate(string mapName)
    {
        if (mapName == null) return null;
        GameObject loadedMaps = (GameObject)Resources.Load("Map" + mapName);
        if (loadedMaps == null) return null;
        return (GameObject)Instantiate(loadedMaps);
    }

    public GameObject NewCameraMesh(string name)
    {
        // It returns null for an empty name or a missing resource, so callers must handle null.
        if (name == null || name == string.Empty) return null;
        GameObject loadedMaps = (GameObject)Resources.Load("Map/" + name + "_Camera");
        if (loadedMaps != null)
        {
            return (GameObject)Instantiate(loadedMaps);
        }
        else
        {
            return null;
        }
    }
}
