// The start: plays Unity's part for the game, and no more. It plays an Android device with the main
// expansion file installed, builds the first scene (Scenes.Logo), runs the frame loop at a fixed step,
// builds each scene the game loads (Scenes.Build through EngineLoop.SceneLoader) and the art assets
// the game loads (Scenes.Asset), and feeds it input read from a script file or standard input:
//   wait SECONDS | call SCREEN METHOD [ARGS...] | key NAME | tap X Y | quit     ('#' starts a comment)
// A call argument $NAME (or $NAME.K) is the first argument of the last (K-th last) "Invoke NAME(...)"
// the game made on a clip: a value the SWF hands back, e.g. a card id.
// Every line printed is one thing that happened; the start's own lines begin with "> " (a command
// read), "= " (what a call returned), "scene " (a scene built) or "! " (an error of a command).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Scaleform;
using UnityEngine;

public static class Program
{
	public const float Step = 1f / 30f;

	// (method, first argument) of the game's Invoke calls on clips, in order
	static readonly List<KeyValuePair<string, string>> invoked = new List<KeyValuePair<string, string>>();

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
		string obb = Path.Combine(Application.persistentDataPath, "obb");
		Directory.CreateDirectory(obb);
		File.WriteAllBytes(Path.Combine(obb, "main.1.game.obb"), new byte[0]);
		EngineLoop.SceneLoader = Scenes.Build;
		EngineLoop.AssetBuilder = Scenes.Asset;
		Action<string> log = EngineLoop.Log;
		invoked.Clear();
		EngineLoop.Log = l => { Remember(l); log(l); };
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
		if (EngineLoop.QuitRequested)
			EngineLoop.Log("> the game quit (Application.Quit)");
		EngineLoop.Log = log;
	}

	static bool Command(string[] w)
	{
		try
		{
			switch (w[0])
			{
			case "wait":
				return Frames(float.Parse(w[1], CultureInfo.InvariantCulture));
			case "call":
				object[] args = new object[w.Length - 3];
				for (int i = 0; i < args.Length; i++)
					args[i] = w[i + 3].StartsWith("$") ? Recall(w[i + 3].Substring(1)) : w[i + 3];
				object result = SFManager.Call(w[1], w[2], args);
				if (result != null)
					EngineLoop.Log("= " + result);
				return Frames(Step);
			case "key":
				EngineLoop.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				return Frames(2 * Step);
			case "tap":
				EngineLoop.Tap(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				return Frames(2 * Step);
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

	// "... Invoke NAME(first, ...)" as the Scaleform stand-in prints it
	static void Remember(string line)
	{
		int at = line.IndexOf(" Invoke ", StringComparison.Ordinal);
		if (at < 0 || !line.EndsWith(")"))
			return;
		int open = line.IndexOf('(', at);
		string args = line.Substring(open + 1, line.Length - open - 2);
		int comma = args.IndexOf(", ", StringComparison.Ordinal);
		invoked.Add(new KeyValuePair<string, string>(line.Substring(at + 8, open - at - 8), (comma < 0 ? args : args.Substring(0, comma)).Trim('"')));
	}

	// NAME or NAME.K: the first argument of the last (K-th last) Invoke NAME
	static string Recall(string name)
	{
		int k = 1, dot = name.IndexOf('.');
		if (dot >= 0)
		{
			k = int.Parse(name.Substring(dot + 1), CultureInfo.InvariantCulture);
			name = name.Substring(0, dot);
		}
		for (int i = invoked.Count - 1; i >= 0; i--)
			if (invoked[i].Key == name && --k == 0)
				return invoked[i].Value;
		throw new ArgumentException("no Invoke " + name + " seen");
	}
}
