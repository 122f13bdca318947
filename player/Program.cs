// The start: plays Unity's part for the game, and no more. It plays an Android device with the main
// expansion file installed, builds the first scene (Scenes.Logo), runs the frame loop at a fixed step,
// builds each scene the game loads (Scenes.Build through EngineLoop.SceneLoader), and feeds it input
// read from a script file or standard input:
//   wait SECONDS | call SCREEN METHOD [ARGS...] | key NAME | tap X Y | quit     ('#' starts a comment)
// Every line printed is one thing that happened; the start's own lines begin with "> " (a command
// read), "scene " (a scene built) or "! " (an error of a command).
using System;
using System.IO;
using Scaleform;
using UnityEngine;

public static class Program
{
	public const float Step = 1f / 30f;

	public static int Main(string[] args)
	{
		using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
			Run(input);
		return 0;
	}

	/// <summary>Starts the game and plays the script to its end or to `quit` (or until the game quits).</summary>
	public static void Run(TextReader input)
	{
		EngineLoop.Platform = RuntimePlatform.Android;
		if (Environment.GetEnvironmentVariable("PLAYER_FRAMES") != null) { Action<string> log = EngineLoop.Log; EngineLoop.Log = l => log(Time.frameCount + " " + l); }
		string obb = Path.Combine(Application.persistentDataPath, "obb");
		Directory.CreateDirectory(obb);
		File.WriteAllBytes(Path.Combine(obb, "main.1.game.obb"), new byte[0]);
		EngineLoop.SceneLoader = Scenes.Build;
		EngineLoop.AssetBuilder = Scenes.Asset;
		Scenes.Logo();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			string[] w = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			EngineLoop.Log("> " + string.Join(" ", w));
			if (!Command(w))
				break;
		}
	}

	static bool Command(string[] w)
	{
		try
		{
			switch (w[0])
			{
			case "wait":
				return Frames(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
			case "call":
				object[] args = new object[w.Length - 3];
				Array.Copy(w, 3, args, 0, args.Length);
				object result = SFManager.Call(w[1], w[2], args);
				if (result != null)
					EngineLoop.Log("= " + result);
				return Frames(Step);
			case "key":
				EngineLoop.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				return Frames(2 * Step);
			case "tap":
				EngineLoop.Tap(float.Parse(w[1]), float.Parse(w[2]));
				return Frames(2 * Step);
			case "debug":
				EngineLoop.Log("cam " + Camera.main.transform.position + " " + Camera.main.transform.eulerAngles + " fov " + Camera.main.fieldOfView);
				foreach (CBASE__ b in GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower)
					EngineLoop.Log("base " + b._v3PositionCenter + " -> " + Camera.main.WorldToScreenPoint(b._v3PositionCenter));
				return true;
			case "quit":
				return false;
			}
			EngineLoop.Log("! unknown command " + w[0]);
		}
		catch (Exception e)
		{
			System.Reflection.MethodBase at = new System.Diagnostics.StackTrace(e).GetFrame(0).GetMethod();
			EngineLoop.Log("! " + e.GetType().Name + ": " + e.Message + " (in " + at.DeclaringType + "." + at.Name + ")");
		}
		return true;
	}

	/// <summary>Plays frames of Step for the given seconds; false once the game has quit.</summary>
	static bool Frames(float seconds)
	{
		for (float t = 0f; t < seconds - 0.0001f; t += Step)
		{
			if (!EngineLoop.Frame(Step))
				return false;
		}
		return true;
	}
}
