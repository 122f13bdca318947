// Stand-in for Scaleform GFx's Unity integration: Scaleform.SFManager. Keeps the live movies
// (SFMovieList), advances them each frame, destroys them, and plays the SWF's part:
// - on a movie's first advance, the SWF's first frame: it calls the screen's registration
//   callbacks with fresh clips (PlayFirstFrame);
// - ExternalInterface calls: Call(movie, method, args...) calls a public method of the screen by
//   name, as the SWF does when a button is pressed. The start uses it to press buttons.
// Every movie created and destroyed, first frame, callback and call prints one line (Log).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Scaleform.GFx;

namespace Scaleform
{
	public class SFManager
	{
		static readonly Dictionary<long, Movie> liveMovies = new Dictionary<long, Movie>();

		readonly List<Movie> movies = new List<Movie>();

		/// <summary>The manager made last by an SFCamera; the start reaches the movies through it.</summary>
		public static SFManager Current;

		/// <summary>The font set chosen by ApplyLanguage ("Korean", "Latin", "Japanese", "Chinese").</summary>
		public string Language = string.Empty;

		public SFManager()
		{
			Current = this;
		}

		public List<Movie> SFMovieList
		{
			get { return movies; }
		}

		internal void AddMovie(Movie movie)
		{
			movies.Add(movie);
			liveMovies[movie.MovieID] = movie;
			Log("movie created: " + MovieLabel(movie.MovieID) + " (" + movie.GetType().Name + ")");
		}

		public void DestroyMovie(Movie movie)
		{
			if (!movies.Remove(movie))
				return;
			liveMovies.Remove(movie.MovieID);
			Log("movie destroyed: " + movie.MovieName + " (" + movie.GetType().Name + ")");
		}

		/// <summary>True when a point lies on a shape of a shown movie (Movie.DoHitTest).</summary>
		public bool DoHitTest(float x, float y)
		{
			foreach (Movie movie in movies)
			{
				if (movie.movieVisible && movie.DoHitTest(x, y))
					return true;
			}
			return false;
		}

		public void ApplyLanguage(string language)
		{
			Language = language;
			Log("language: " + language);
		}

		/// <summary>
		/// Advances the movies. The timeline of a movie moves only while it advances (not held by
		/// SetReserveAdvance); the stand-in's timeline is the first frame, played once, also while
		/// Time.timeScale is 0 (the silver eye window, UI_Scene_IngameEye, is opened during the
		/// tutorial's pause and is shown then without bAdvanceWhenGamePaused). A movie whose first frame has played
		/// gets its Update every frame, paused or not (UI_Scene_CheckButton's Update shows a message
		/// set during a pause). A movie destroyed during the pass is skipped.
		/// </summary>
		public void Update()
		{
			foreach (Movie movie in movies.ToArray())
			{
				if (!movie.firstFramePlayed && movie.advancing)
				{
					movie.firstFramePlayed = true;
					PlayFirstFrame(movie);
				}
				if (movie.firstFramePlayed && movies.Contains(movie))
					movie.Update();
			}
		}

		/// <summary>
		/// The SWF's first frame hands each registered clip to the screen: every public method of the
		/// screen that takes only Values (at least one) and whose name says it registers a clip
		/// ("Regist" in it, or ending in "Callback": OnRegisterMainMenuCallback, blank_mcCallback) is
		/// called once per name, through its overload with the most parameters (the SWF passes the
		/// whole set: OnRegisterTutorialGlowCallback(Value, Value)), each parameter a fresh clip named
		/// after it. They run in declaration order. The SWF's own frame order is not known, so a
		/// callback that throws (it needs what a later one sets: UI_Scene_BattleField's
		/// OnRegisterWave_TCallback needs clip_UiLayOut from OnRegisterTutorialGlowCallback) has its
		/// valueDictionary entries taken back and is called again after the others; if it throws
		/// again, the exception goes on to the frame loop, as a script's exception does.
		/// </summary>
		static void PlayFirstFrame(Movie movie)
		{
			Log(MovieLabel(movie.MovieID) + " first frame");
			List<MethodInfo> chosen = new List<MethodInfo>();
			foreach (MethodInfo m in movie.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!IsRegistration(m))
					continue;
				int same = chosen.FindIndex(c => c.Name == m.Name);
				if (same < 0)
					chosen.Add(m);
				else if (m.GetParameters().Length > chosen[same].GetParameters().Length)
					chosen[same] = m;
			}
			chosen.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			List<MethodInfo> again = new List<MethodInfo>();
			foreach (MethodInfo m in chosen)
			{
				if (!Register(movie, m, false))
					again.Add(m);
			}
			foreach (MethodInfo m in again)
				Register(movie, m, true);
		}

		static bool IsRegistration(MethodInfo m)
		{
			if (m.DeclaringType == typeof(Movie) || m.DeclaringType == typeof(object) || m.ReturnType != typeof(void))
				return false;
			if (m.Name.IndexOf("Regist", StringComparison.Ordinal) < 0 && !m.Name.EndsWith("Callback", StringComparison.Ordinal))
				return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
				return false;
			foreach (ParameterInfo p in ps)
			{
				if (p.ParameterType != typeof(Value))
					return false;
			}
			return true;
		}

		static bool Register(Movie movie, MethodInfo m, bool last)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = Value.NewClip(ps[i].Name, movie.MovieID);
			Dictionary<string, Value> dict = movie.valueDictionary;
			Dictionary<string, Value> before = dict == null ? null : new Dictionary<string, Value>(dict);
			Log(MovieLabel(movie.MovieID) + " registers " + m.Name + "(" + string.Join(", ", Array.ConvertAll(ps, p => p.Name)) + ")");
			try
			{
				m.Invoke(movie, args);
				return true;
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				if (last)
					ExceptionDispatchInfo.Capture(inner).Throw();
				Log(m.Name + " failed (" + inner.GetType().Name + ": " + inner.Message + "); called again after the others");
				movie.valueDictionary = dict;
				if (dict != null)
				{
					dict.Clear();
					foreach (KeyValuePair<string, Value> kv in before)
						dict.Add(kv.Key, kv.Value);
				}
				return false;
			}
		}

		// ---- the SWF's calls into the screens (ExternalInterface) ----

		/// <summary>
		/// A live movie of the current manager by screen class name ("UI_Scene_MainMenu", or without
		/// its prefix: "MainMenu"), or by MovieName ("MainMenu_LG.swf", "MainMenu_LG", or a part of it
		/// as SWF_UI_Broker.GetSWFMovie matches). Null when none.
		/// </summary>
		public static Movie FindMovie(string name)
		{
			if (Current == null)
				return null;
			foreach (Movie m in Current.movies)
			{
				string cls = m.GetType().Name;
				if (cls == name || cls == "UI_Scene_" + name || cls == "UI_" + name || m.MovieName == name || m.MovieName == name + ".swf")
					return m;
			}
			foreach (Movie m in Current.movies)
			{
				if (m.MovieName != null && m.MovieName.Contains(name))
					return m;
			}
			return null;
		}

		/// <summary>Call(FindMovie(movieName), method, args); throws when no live movie matches.</summary>
		public static object Call(string movieName, string method, params object[] args)
		{
			Movie movie = FindMovie(movieName);
			if (movie == null)
				throw new ArgumentException("no live movie named " + movieName);
			return Call(movie, method, args);
		}

		/// <summary>
		/// Calls the screen's public method by name, as the SWF does. The overload is chosen by the
		/// number of arguments; when none has that many parameters, one whose extra trailing
		/// parameters are all Values is taken and given fresh clips. Arguments are converted to the
		/// parameter types (int, uint, double, bool, string, Value), strings parsed with the invariant
		/// culture; a plain argument for a Value parameter becomes a Value holding it. Returns what
		/// the method returns; an exception thrown by the method is rethrown as it is.
		/// </summary>
		public static object Call(Movie movie, string method, params object[] args)
		{
			args = args ?? new object[0];
			MethodInfo target = null;
			foreach (MethodInfo m in movie.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != method)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == args.Length)
				{
					target = m;
					break;
				}
				if (ps.Length > args.Length && (target == null || ps.Length < target.GetParameters().Length) && TrailingValues(ps, args.Length))
					target = m;
			}
			if (target == null)
				throw new MissingMethodException(movie.GetType().Name + " has no public " + method + " taking " + args.Length + " arguments");
			ParameterInfo[] pars = target.GetParameters();
			object[] callArgs = new object[pars.Length];
			for (int i = 0; i < pars.Length; i++)
				callArgs[i] = i < args.Length ? ToParameter(args[i], pars[i].ParameterType, movie.MovieID) : Value.NewClip(pars[i].Name, movie.MovieID);
			Log("call " + MovieLabel(movie.MovieID) + " " + method + "(" + string.Join(", ", Array.ConvertAll(callArgs, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
			try
			{
				return target.Invoke(movie, callArgs);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				throw;
			}
		}

		static bool TrailingValues(ParameterInfo[] ps, int from)
		{
			for (int i = from; i < ps.Length; i++)
			{
				if (ps[i].ParameterType != typeof(Value))
					return false;
			}
			return true;
		}

		static object ToParameter(object a, Type t, long movieId)
		{
			if (t == typeof(Value))
			{
				if (a == null || a is Value)
					return a;
				if (a is bool) return new Value((bool)a, movieId);
				if (a is int) return new Value((int)a, movieId);
				if (a is uint) return new Value((uint)a, movieId);
				if (a is string) return new Value((string)a, movieId);
				return new Value(Convert.ToDouble(a, CultureInfo.InvariantCulture), movieId);
			}
			if (a == null || t.IsInstanceOfType(a))
				return a;
			if (t == typeof(bool) && a is string)
			{
				string s = (string)a;
				return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			}
			return Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
		}

		// ---- output ----

		internal static string MovieLabel(long movieId)
		{
			Movie movie;
			return liveMovies.TryGetValue(movieId, out movie) ? movie.MovieName : movieId == 0 ? "-" : "movie#" + movieId;
		}

		internal static void Log(string line)
		{
			UnityEngine.Debug.Log("SF " + line);
		}
	}
}
