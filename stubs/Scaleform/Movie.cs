// Stand-in for Scaleform GFx's Unity integration: Scaleform.GFx.Movie, the C# side of a loaded SWF.
// A subclass is a game screen; the SWF calls its public methods by name (SFManager.Call does that
// here). The constructor adds the movie to its SFManager, which plays the SWF's first frame on the
// movie's first advance (after the subclass constructor has run, so a screen can set fields before
// its registration callbacks come, as UI_Scene_Loading.SetBGVisible relies on).
// Also holds the members the game added to the plug-in: valueDictionary, RegisterRootMovie,
// SetMovieVisible, IsClipVisible, bAdvanceWhenGamePaused, reserveAdvance/SetReserveAdvance,
// DoHitTest(x, y), and Instantiate/DontDestroyOnLoad for UI_Scene_Opening.
using System.Collections.Generic;
using Scaleform;

namespace Scaleform.GFx
{
	public class Movie
	{
		static long lastMovieId;

		public SFManager sfMgr;
		public string MovieName;
		public long MovieID;
		public Dictionary<string, Value> valueDictionary = new Dictionary<string, Value>();
		/// <summary>When set, the movie keeps advancing while Time.timeScale is 0.</summary>
		public bool bAdvanceWhenGamePaused;
		/// <summary>Advance state that SetReserveAdvance applies.</summary>
		public bool reserveAdvance;

		internal bool advancing = true;
		internal bool firstFramePlayed;
		internal bool movieVisible = true;
		internal bool focused;

		public Movie()
		{
		}

		public Movie(SFManager sfmgr, SFMovieCreationParams cp)
		{
			sfMgr = sfmgr;
			MovieName = cp.MovieName;
			MovieID = ++lastMovieId;
			sfmgr.AddMovie(this);
		}

		public void SetFocus(bool focus)
		{
			focused = focus;
		}

		/// <summary>Called by SFManager every frame once the movie's first frame has played.</summary>
		public virtual void Update()
		{
		}

		public void RegisterRootMovie(Value root)
		{
			valueDictionary.Add("Root", root);
		}

		public virtual void SetMovieVisible(bool visible)
		{
			movieVisible = visible;
			SFManager.Log(SFManager.MovieLabel(MovieID) + (visible ? " shown" : " hidden"));
		}

		public bool IsClipVisible(string key)
		{
			Value clip;
			return valueDictionary != null && valueDictionary.TryGetValue(key, out clip) && clip != null && clip.visible;
		}

		public void SetReserveAdvance()
		{
			advancing = reserveAdvance;
		}

		/// <summary>
		/// The SWF's shapes are not here, so no point lies on a shape of the movie: a touch always goes
		/// on to the game underneath. Buttons are pressed by name (SFManager.Call).
		/// </summary>
		public bool DoHitTest(float x, float y)
		{
			return false;
		}

		protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
		{
			return UnityEngine.Object.Instantiate(original);
		}

		protected static void DontDestroyOnLoad(UnityEngine.Object target)
		{
			UnityEngine.Object.DontDestroyOnLoad(target);
		}
	}
}
