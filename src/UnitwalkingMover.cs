/*
 * Moves a walking unit along an A* path toward the map's goal triangles, with an optional sideways
 * lane offset and crowd avoidance. Repath allows one request per stage frame across all movers and
 * aims at the triangle centroids of the navmesh source mesh. OnPathComplete stores the path, sets
 * pathIndex to the end of the nearest segment, and records the towers covering heavily penalised
 * nodes. Walk runs per frame: it repaths when the path is missing or older than the game's A*
 * factor, then advances the waypoint and the position.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System;
using System.Linq;

[RequireComponent(typeof(Seeker))]
public class UnitwalkingMover : MonoBehaviour
{

	public delegate void WorkAfterRepath();

	public bool tetrapod= false;
	public bool drawGizmos = false;

	protected Seeker seeker;
	protected Transform tr;

	/// <summary>
	/// Index of the waypoint the unit walks toward. Stop sets it to -1, which makes the next Walk
	/// repath.
	/// </summary>
	protected int pathIndex;

	public Vector3[] path;
	protected float[] segmentLength;
	private Vector3 currentWaypoint;

	private Vector3 pathDir;
	private float targetReached = 1;

	private bool isWalking = true;

	/// <summary>
	/// The game's CurrentAStarFactor at request time. Whenever the game's value is higher, the path
	/// is stale and Walk repaths.
	/// </summary>
	protected int currentAStarFactor	= 0;

	/// <summary>
	/// Static, so shared by all movers: once any mover requests in a stage frame, the others wait
	/// for a later frame.
	/// </summary>
	public static int repathFrameCount	= 0;
	private float pickNextWaypointDistance = 1;

	public float speed = 1;

	/// <summary> 旋转速度，度每秒 </summary>
	protected float rotationSpeed = 5;
	public List<int> targetTowerIDList;

	/// <summary>
	/// Stage time of the last crowd sample. Neighbours are sampled again at most every 0.5 seconds.
	/// </summary>
	protected float lastUpdatedTimeCongestedMove	= 0;

	protected Vector3 congested	= Vector3.zero;

	/// <summary>
	/// Sideways shift of the waypoints, perpendicular to each segment. A value of 0 keeps the unit
	/// on the path line.
	/// </summary>
	protected float walkingOffset = 0f;

	/// <summary>
	/// True from the request until OnPathComplete runs, which blocks further requests.
	/// </summary>
	bool pathRequested	= false;

	public WorkAfterRepath AssignedWorkAfterRepath;

	#region Mono LifeCycle
	protected virtual void Awake()
	{
		gameObject.AddComponent<MidpointModifier>();
	}
	
	public void Start()
	{
		seeker = GetComponent<Seeker>();

		tr = transform;
	}
	#endregion

	#region Repath Handler

	///<summary>
	///Called when a path has completed.
	///</summary>
	public void OnPathComplete(Pathfinding.Path p)
	{
		this.pathRequested = false;

		if (p == null || p.vectorPath == null || p.path == null)
		{
			return;
		}
		
		if (p.error)
		{
			return;	
		}

		// A result requested under an older A* factor is discarded and the path reset, so the next
		// Walk asks again.
		if ( this.currentAStarFactor < GameContext.GetInstance.gameData.CurrentAStarFactor)
		{
			this.ResetCurrentPath();
			return;
		}
		// Worked values: speed 1 gives 0.3, and speed 0.2 gives 0.06, which is clamped to 0.1.
		this.pickNextWaypointDistance= Mathf.Clamp(speed*0.3f,0.1f,0.3f);
		path = p.vectorPath;
		
		if (path == null || path.Length < 1)
		{
			return;
		}
		
		segmentLength = null;
		if (path.Length > 0) segmentLength = new float[path.Length]; 
		for (int i = 0; i < path.Length-1; i++){
			segmentLength[i] = Vector3.Distance ( path[i], path[i+1] );
		}
		
		
		// Finds the path segment closest to the unit and targets its end point, so a unit that is
		// already partway along does not head back to the start.
		float minDist = float.PositiveInfinity;
		int farFailCount = 0;
		for (int i = 0;i < path.Length-1;i++) 
		{
			float dist	= Mathfx.DistancePointSegmentStrict(path[i],path[i+1],tr.position);
			if (dist < minDist) 
			{
				farFailCount = 0;
				minDist = dist;
				pathIndex = i+1;
			}
			else
			{
				if (farFailCount > 6)
				break;
			}
		}

		Node[] nodes = p.path;
		
		List<int> sortedTowerIDList = new List<int>();
		for(int i=0; i<nodes.Length-1;i++)
		{
			// Nodes with penalty 4000 or more are probed with a 1-unit upward ray from just below
			// the node, against the TowerRange2 layer, to find the tower covering them.
			if(nodes[i].penalty >= 4000)
			{
				RaycastHit hit;
				int layerMask = 1 << LayerMask.NameToLayer("TowerRange2");
				Vector3 raycastStart = (Vector3)nodes[i].position-Vector3.up;
				if( Physics.Raycast( raycastStart, Vector3.up, out hit, 1.0f, layerMask) )
				{
					TowerCollider col = hit.transform.GetComponent<TowerCollider>();
					
					int towerID	= col.tower.id;

					if(TowerPool.GetInstance != null && TowerPool.GetInstance.IsTowerContains(towerID))
					{
						TowerBase tower = TowerPool.GetInstance[towerID];

						// A built tower covering one of the first two nodes is not recorded.
						if(tower.IsBuild() == true && i < 2)
						{
							continue;
						}
					}

					// The list is sorted before BinarySearch, so each tower ID is added once. Only
					// that tower's first matching node gets penalty 100000.
					sortedTowerIDList.Sort ();
					
					if(hit.transform != null && sortedTowerIDList.BinarySearch(towerID) < 0 )
					{
						nodes[i].penalty = 100000;
						sortedTowerIDList.Add(towerID);
					}
				}
			}
		}
		// The list is replaced on each accepted path and ends sorted ascending.
		this.targetTowerIDList = sortedTowerIDList;
		this.targetTowerIDList.Sort ();

		if(this.AssignedWorkAfterRepath != null)
		{

			this.AssignedWorkAfterRepath();
		}
	}

	public void Stop()
	{
		pathIndex = -1;
	}

	public virtual void Repath()
	{
		if(this.pathRequested ==true) return;

		GameContext gameContext = GameContext.GetInstance;

		CStageBase stage = gameContext.stage;

		if ( !stage )
			return;

		// The call returns if any mover already requested a path in this stage frame.
		if ( stage.frameCount <= repathFrameCount )
			return;

		if (AstarPath.active == null || AstarPath.active.graphs == null || AstarPath.active.graphs.Length <= 0 )
			return;

		NavMeshGraph graph = AstarPath.active.graphs[0] as NavMeshGraph;

		if ( graph == null)
			return;

		Mesh mesh = graph.sourceMesh;

		if ( mesh == null )
			return;

		List<Vector3> goalPointList = new List<Vector3>();

		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;

		CMapTemplate mapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();

		// Each GoalPoint_List entry is a triangle index. Its goal is the centroid of the three
		// vertices read from triangles[i*3] to triangles[i*3+2].
		foreach(int i in mapTemplate.GoalPoint_List)
		{
			Vector3 p0 = vertices[triangles[i*3+0]];
			Vector3 p1 = vertices[triangles[i*3+1]];
			Vector3 p2 = vertices[triangles[i*3+2]];
			
			goalPointList.Add((p0 + p1 + p2)/3);
		}

		if ( goalPointList.Count > 0)
		{
			// The old path is dropped before the asynchronous request. Walk therefore keeps
			// calling Repath, which pathRequested blocks, until OnPathComplete stores the new
			// path.
			this.ResetCurrentPath();
			this.currentAStarFactor	= gameContext.gameData.CurrentAStarFactor;
			this.pathRequested	= true;
			repathFrameCount = stage.frameCount;

			seeker.StartMultiTargetPath(tr.position, goalPointList.ToArray(), false, OnPathComplete);
		}
	}

	public void ResetCurrentPath()
	{
		if(path != null)
		{
			path	= null;
		}
		if(segmentLength != null)
		{
			segmentLength	= null;
		}
		this.currentAStarFactor	= 0;
	}

	public virtual void ReachedEndOfPath()
	{
		this.ResetCurrentPath();
	}

	#endregion

	#region Walking Logic
	public void SwitchWalking( bool val )
	{
		this.isWalking	= val;
	}

	private void TimeStopEventReceiver(EventArgs arg)
	{
		this.isWalking	= false;
	}

	private void TimeResumeEventReceiver(EventArgs arg)
	{
		this.isWalking	= true;
	}

	public virtual void Walk()
	{
		GameContext gameContext = GameContext.GetInstance;

		if (this.currentAStarFactor < gameContext.gameData.CurrentAStarFactor)
		{
			this.Repath();
			return;
		}
		if (path == null || pathIndex >= path.Length || pathIndex < 0)
		{
			//no path
			this.Repath();
			return;
		}
		if (!isWalking)
		{
			return;
		}

		if ( pathIndex >= path.Length-1 )
		{
			pathDir = Vector3.Cross( Vector3.up, path[pathIndex] - path[pathIndex-1] ).normalized;
			pathDir *= walkingOffset;
		}
		// unit spawned at pathTile startpoint
		else if ( pathIndex == 1 )
		{
			// Example: a segment along +z gives pathDir along +x, scaled by walkingOffset. The
			// waypoint is rebuilt this way every frame while the index is 1.
			currentWaypoint = path[pathIndex];
			pathDir = Vector3.Cross( Vector3.up, path[pathIndex+1] - path[pathIndex] ).normalized;
			pathDir *= walkingOffset;
			currentWaypoint += pathDir;
		}
		
		Vector3 dir = currentWaypoint-tr.position;

		if ( pathIndex < path.Length-1 )
		{

			// The waypoint counts as passed once the unit is level with or past it along the next
			// segment, or stands exactly on it. For a segment along +z starting at z=5, a unit at
			// z=5.1 advances.
			if (Vector3.Dot(this.path[this.pathIndex+1] - this.path[this.pathIndex], this.tr.position - this.path[this.pathIndex]) >= 0 || dir==Vector3.zero)
			{
				pathIndex++;

				if ( pathIndex < path.Length-1 )
				{
					pathDir = Vector3.Cross( Vector3.up, path[pathIndex+1] - path[pathIndex] ).normalized;
					pathDir *= walkingOffset;
					currentWaypoint = path[pathIndex]+pathDir;
					dir = currentWaypoint-tr.position;
				}

				
				// The unit turns to face the new waypoint. Unless tetrapod is set, pitch and roll
				// are zeroed so the unit stays upright.
				tr.rotation = Quaternion.LookRotation(dir);
				if(!this.tetrapod)
				{
					tr.eulerAngles = new Vector3(0,tr.eulerAngles.y,0);
				}
			}
		}
		// dir becomes a step of speed*deltaTime toward the waypoint and is not shortened to the
		// remaining distance.
		float move = speed*Time.deltaTime;
		dir = dir.normalized*move;

		if(OptimizationeManager.Instance.Usable)
		{
			
			// Every 0.5 s of stage time, push-away vectors from the UnitNavi colliders within 0.1
			// of the next position are summed. The normalized sum is added at half the step length
			// every frame until the next sample.
			if(gameContext.gameData.StageTime > this.lastUpdatedTimeCongestedMove+0.5f)
			{
				Vector3 po = Vector3.zero;
				Collider[] colliderList = Physics.OverlapSphere(tr.position+dir, 0.1f, (1 << LayerMask.NameToLayer("UnitNavi")));
				
				foreach(Collider col in colliderList)
				{
					po += tr.position - col.transform.root.position;
				}
				this.congested		= po.normalized;
				this.lastUpdatedTimeCongestedMove	= gameContext.gameData.StageTime;
			}
			tr.position = tr.position+dir+(move*0.5f)*this.congested;
		}
		else
		{
			tr.position = tr.position+dir;
		}

		// Reaching the last index resets the path, so the next Walk repaths.
		if ( path.Length-1 == pathIndex )
		{
			ReachedEndOfPath ();
		}

	}
	#endregion


	/// <summary>
	/// Counts the waypoints left after the current one. For example, 10 points at index 4 gives 5.
	/// </summary>
	public int getRemainingDistance()
	{
		if(this.path != null && this.path.Length > 0)
		{
			return this.path.Length - this.pathIndex -1;
		}
		else
		{
			return 0;
		}
	}
}
