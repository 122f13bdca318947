/*
 * Loads real stage layouts through LoadMap and checks what a battle relies on: picking a base from
 * a tap, walker paths from the start to the core, towers kept across a map change, gapless flying
 * routes, the eye drawing only once bought, reward cube taps and two CMATH helpers. LoadMap resets
 * the engine and installs the asset builder first, so each map test starts from an empty world and
 * takes its navi mesh from the layout file.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

// Map, navmesh, flying routes, Silver Eye and reward cubes (src/CMapTemplate, CNaviMesh, CSplineManufacturer,
// TacticsAnalysis, RewardObject, CMATH) on the stage 1 data of Resources/map/Stage21_00.wzd.
[Collection("Game")]
public class MapTests
{
	// Builds a stage's first layout as IngameMapManager does in a battle, with the battle camera where the map puts
	// it. As in the start, a navi map prefab "Map/StageNN_0k" carries its layout's mesh.
	private static IngameMapManager LoadMap(string stageName)
	{
		EngineLoop.Reset();
		EngineLoop.AssetBuilder = (path, blank) =>
		{
			CMapTemplate layout = new CMapTemplate();
			// Drops the path's first three characters, so "Map/Stage21_00" becomes "/Stage21_00"
			// as the layout's file name.
			layout.m_Filename = path.Substring(3);
			layout.LoadStage();
			// The blank object gets the layout's mesh in place of a prefab model.
			blank.AddComponent<MeshFilter>().mesh = layout.BuildMesh();
			return blank;
		};
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject factory = new GameObject("MapFactory");
		factory.tag = "MapFactory";
		factory.AddComponent<CMapFactory>();

		GameAssetManagers managers = GameAssetManagers.GetInstance;
		managers.ingameUI = new IngameUI();
		IngameMapManager map = managers.ingameMapManager = new IngameMapManager();
		map.SetMapTemplate(stageName);
		map.SetNextNaviMapIndexTable();
		map.SetNaviMapModel(0);
		// The camera takes the layout's position and rotation, so screen points computed here
		// match the battle view.
		camera.transform.position = map.GetCurrenteMapTemplate().cameraPosition;
		camera.transform.rotation = map.GetCurrenteMapTemplate().cameraRotation;
		return map;
	}

	[Fact]
	public void TapOnABaseTrianglePicksThatBase()
	{
		IngameMapManager map = LoadMap("Stage21");
		CMapTemplate template = map.GetCurrenteMapTemplate();

		Assert.Equal(4, template.BaseTower.Count);
		// Triangle 20 belongs to base 1, the base tapped below; triangle 18 is road, so a tap on
		// it picks no base.
		Assert.Equal(1, template.BaseTowerMeshIndex[20]);
		Vector3 baseTap = Camera.main.WorldToScreenPoint(template.BaseTower[1]._v3PositionCenter);
		Vector3 roadTap = Camera.main.WorldToScreenPoint(template.MapTriangle[18].GetCenterTri());
		Assert.Equal(1, map.GetBaseTowerIndex(baseTap));
		Assert.Equal(-1, map.GetBaseTowerIndex(roadTap));
	}

	[Fact]
	public void WalkersPathFromTheStartReachesTheCore()
	{
		IngameMapManager map = LoadMap("Stage21");
		CMapTemplate template = map.GetCurrenteMapTemplate();
		List<int> goalCells = template.MainCoreList[0].CellIndex;
		// The goals are the centres of the core's cells, and the path may end in any of them.
		Vector3[] goals = goalCells.ConvertAll(tri => template.MapTriangle[tri].GetCenterTri()).ToArray();
		Path found = null;

		// The test reads found right after this call, so the search must finish inside it.
		new GameObject("walker").AddComponent<Seeker>().StartMultiTargetPath(template.GetStartTriagleCenterPosition(0), goals, false, p => found = p);

		NavMeshGraph graph = AstarPath.active.graphs[0] as NavMeshGraph;
		Assert.False(found.error);
		// Node indexes match map triangle indexes, so the first node is the ground start triangle.
		Assert.Equal(template.GroundStartPoint_List[0], System.Array.IndexOf(graph.nodes, found.path[0]));
		Assert.Contains(System.Array.IndexOf(graph.nodes, found.path[found.path.Length - 1]), goalCells);
	}

	// Stage 5's map change (Stage22_00 -> _01) opens a lane beside the corridor: a tower built on the corridor's
	// base stays on that base in the new layout's numbering and still costs its price, so walkers take the new lane.
	[Fact]
	public void MapChangeKeepsBuiltTowersAndWalkersTakeTheNewLane()
	{
		IngameMapManager map = LoadMap("Stage22");
		GameObject towerFactory = new GameObject("TowerFactory");
		towerFactory.tag = "TowerFactory";
		towerFactory.AddComponent<CTowerFactory>().Tower = new GameObject[0];
		GameAssetManagers.GetInstance.towerConstructionManager = TowerConstructionManager.CreateTowerConstructionManager();
		// Towers go on triangles 2 and 3 of layout 0, the corridor's base.
		map.AddToBuildTowerNaviMesh(2, null);
		map.AddToBuildTowerNaviMesh(3, null);

		// The layout index is set before the model switches to layout 1.
		map.m_MapIndex = 1;
		map.SetNaviMapModel(1);

		CMapTemplate template = map.GetCurrenteMapTemplate();
		// In layout 1 the same base is triangles 4 and 5, and the built marks moved with it.
		Assert.Equal(new[] { 4, 5 }, template.BaseTower[0]._listIdxTris);
		Assert.True(map.IsInBuildTowerNaviMesh(4) && map.IsInBuildTowerNaviMesh(5));
		Path found = null;
		new GameObject("walker").AddComponent<Seeker>().StartMultiTargetPath(template.GetStartTriagleCenterPosition(0), new[] { template.MapTriangle[8].GetCenterTri() }, false, p => found = p);
		NavMeshGraph graph = AstarPath.active.graphs[0] as NavMeshGraph;
		// Those triangles keep their tower price, so the path to triangle 8 goes round them.
		Assert.DoesNotContain(graph.nodes[4], found.path);
		Assert.DoesNotContain(graph.nodes[5], found.path);
	}

	[Fact]
	public void FlyingRouteRunsFromItsFirstToItsLastPointWithoutGaps()
	{
		IngameMapManager map = LoadMap("Stage21");
		List<Vector3> points = map.GetCurrenteMapTemplate().FlyUnitPath_List[0];

		CSplineManufacturer.curvesection[] route = map.navimeshCurrent.splinecurve.getLineGuide(0);

		Assert.Equal(points[0], route[0]._posSectionStart);
		Assert.Equal(points[points.Count - 1], route[route.Length - 1]._posSectionEnd);
		for (int i = 1; i < route.Length; ++i)
		{
			Assert.Equal(route[i - 1]._posSectionEnd, route[i]._posSectionStart);
		}
	}

	[Fact]
	public void SilverEyeDrawsNothingUntilBought()
	{
		EngineLoop.Reset();
		List<string> log = new List<string>();
		// Log lines are collected to see whether the eye drew anything.
		EngineLoop.Log = log.Add;
		GameContext context = GameContext.GetInstance;
		context.StageNum = 2;
		context.StageMapNum = 1;

		Assert.True(TacticsAnalysis.IsEyeUsable());
		TacticsAnalysis.StartTacticsAnalysis(false);
		// Usable is not the same as bought: until SetSilverEyeUsed is called, nothing is drawn.
		Assert.DoesNotContain(log, line => line.StartsWith("Tactics analysis"));

		context.gameData.SetSilverEyeUsed();
		TacticsAnalysis.StartTacticsAnalysis(false);
		Assert.Contains("Tactics analysis: 1 routes", log);
	}

	[Fact]
	public void TappedRewardCubePaysAndGoes()
	{
		EngineLoop.Reset();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 5, -5);
		// Placed five up and five back and pitched 45 degrees down, the camera sees the cube at
		// the origin.
		camera.transform.rotation = Quaternion.Euler(45, 0, 0);
		GameContext context = GameContext.GetInstance;
		context.uiSoundPlayer = new GameObject("UISound").AddComponent<EffectSoundPlayer>();
		GameData data = context.gameData;
		// 100 money plus the cube's resource of 7 gives the 107 checked below.
		data.Money = 100;
		RewardObject cube = new GameObject("cube").AddComponent<RewardObject>();
		cube.resource = 7;
		Vector3 onCube = Camera.main.WorldToScreenPoint(cube.transform.position);

		// A tap 200 pixels to the side misses, so nothing is paid.
		EngineLoop.Tap(onCube.x + 200, onCube.y);
		EngineLoop.Frame(0.02f);
		Assert.False(cube.IsClicked());
		Assert.False(RewardObject.AllRewardsCollected);

		EngineLoop.Tap(onCube.x, onCube.y);
		EngineLoop.Frame(0.02f);
		Assert.True(cube.IsClicked());
		Assert.Equal(107, data.Money);
		Assert.True(RewardObject.AllRewardsCollected);
	}

	[Fact]
	public void CrossOverIsReachedAtTheDestinationAndTurnsFollowEulerAngles()
	{
		Vector3 start = Vector3.zero;
		Vector3 dest = new Vector3(0, 0, 10);

		// At z 9.9 the point is short of the destination at z 10; at the destination, or past it
		// even 2 to the side, it counts as crossed.
		Assert.False(CMATH.crossOverDest(start, dest, new Vector3(3, 0, 9.9f)));
		Assert.True(CMATH.crossOverDest(start, dest, dest));
		Assert.True(CMATH.crossOverDest(start, dest, new Vector3(-2, 0, 12)));
		// Turning forward by 90 degrees about y gives right, checked within 0.0001.
		Assert.True((CMATH.MultiplyAngleToDir(Vector3.forward, new Vector3(0, 90, 0)) - Vector3.right).magnitude < 0.0001f);
	}
}
