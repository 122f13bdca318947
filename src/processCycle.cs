/// <summary>
/// Holds the navmesh of the battle for code that has no normal stage to ask (endless mode).
/// </summary>
public class processCycle
{
	// Set by CNaviMesh.InitializeNaviMesh.
	public CNaviMesh m_meshNavigation_global;

	private processCycle() {}

	public static processCycle GetInstance
	{
		get
		{
			return Singleton<processCycle>.GetInstance;
		}
	}
}
