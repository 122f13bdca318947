using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The Silver Eye: draws over the battlefield the routes the enemies will take. The routes of a
/// stage are data, TacticalAnalysisDirectory/StageNN_00.pdt (after a map change _01), as
/// BattleFieldMain.CollectTacticsAnalysisData writes them: int route count, then per route an int
/// point count and x, y, z floats per point (BinaryWriter). It is a paid item: nothing is drawn
/// until the eye has been bought for the stage.
/// </summary>
public static class TacticsAnalysis
{
	private static List<VectorLine> routeLines = new List<VectorLine>();

	/// <summary>
	/// The eye can be offered in this stage: a normal stage whose routes are known.
	/// </summary>
	public static bool IsEyeUsable()
	{
		return !GameContext.GetInstance.isEndlessMode && GetRouteFile(false) != null;
	}

	public static void StartTacticsAnalysis(bool mapChanged)
	{
		string routeFile = GetRouteFile(mapChanged);
		if (!GameContext.GetInstance.gameData.IsSilverEyeUsed() || !IsEyeUsable() || routeFile == null)
		{
			return;
		}

		for (int i = 0; i < routeLines.Count; ++i)
		{
			VectorLine line = routeLines[i];
			Vector.DestroyLine(ref line);
		}
		routeLines.Clear();

		using (Stream stream = CFileManager.GetInstance.LoadFile(FileConstants.TacticalAnalysisDirectory + routeFile + FileConstants.CSVfileExt))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				int routeCount = reader.ReadInt32();
				for (int i = 0; i < routeCount; ++i)
				{
					Vector3[] points = new Vector3[reader.ReadInt32()];
					for (int j = 0; j < points.Length; ++j)
					{
						float x = reader.ReadSingle();
						float y = reader.ReadSingle();
						float z = reader.ReadSingle();
						points[j] = new Vector3(x, y, z);
					}
					VectorLine line = new VectorLine("TacticsAnalysis", points, null, 4.0f, LineType.Continuous);
					Vector.DrawLine3D(line);
					routeLines.Add(line);
				}
			}
		}
		Debug.Log("Tactics analysis: " + routeLines.Count + " routes");
	}

	private static string GetRouteFile(bool mapChanged)
	{
		string name = "Stage" + GameContext.GetInstance.StageMapNum.ToString("00") + (mapChanged ? "_01" : "_00");
		string[] files = CFileManager.GetFileListInDirectory(FileConstants.TacticalAnalysisDirectory, name, FileConstants.CSVfileExt);
		return files.Length > 0 ? files[0] : null;
	}
}
