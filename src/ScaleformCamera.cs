/*
 * Keeps a single Scaleform camera alive and calls a static Java method through AndroidJavaClass at
 * startup. It also batches movie advance requests and opens the loading screen when asked. Other
 * code reaches it through the static SetAdvance and loadingInfo.
 */
using System.Collections.Generic;
using Scaleform.GFx;
using UnityEngine;

public class ScaleformCamera : SFCamera
{
    public struct LoadingInfo
    {
        public bool showBG;
        public bool createLoading;
    }

    public static LoadingInfo loadingInfo = new LoadingInfo();

	private static bool isCreate = false;

	/// <summary>
	/// Shared by all calls; filled by SetAdvance and emptied by SetMovieAdvance.
	/// </summary>
	private static List<Movie> advanceMovies = new List<Movie>(3);



	public void Awake()
	{
		// The flag is static, so it outlives this object; if another SFCamera already exists, this
		// object destroys itself.
		if ( !isCreate )
		{
			LoadFMOD();
			Object[] otherObject = FindObjectsOfType(typeof(SFCamera));

			if( otherObject.Length > 1 )
			{
				Destroy(this.gameObject);
				return;
			}
			isCreate = true;
		}
		else
		{
			isCreate = false;
			Destroy(this.gameObject);
			Debug.Log("Scaleform camera already create !!!!!");
		}
	}

	new public System.Collections.IEnumerator Start()
	{
		base.Start ();
		yield return StartCoroutine("CallPluginAtEndOfFrames");
	}

	public void LoadFMOD()
	{
		AndroidJavaClass activityClass = new AndroidJavaClass( "com.Autodesk.HelloWorldDemo.FMODSample");
		activityClass.CallStatic ( "Loadfmodex" );
	}

	/// <summary>
	/// Requests within half a second are batched: the first one schedules SetMovieAdvance and later
	/// ones only queue. This needs a GameObject named ScaleformCamera that carries this component.
	/// </summary>
	public static void SetAdvance(Scaleform.GFx.Movie destMovie, bool active, float falseTime = 0f)
	{
		{
			ScaleformCamera scaleformCamera = GameObject.Find( "ScaleformCamera" ).GetComponent<ScaleformCamera>();

			destMovie.reserveAdvance = active;
			advanceMovies.Add ( destMovie );

			if ( !scaleformCamera.IsInvoking( "SetMovieAdvance" ) )
			{
				scaleformCamera.Invoke( "SetMovieAdvance", 0.5f );
			}
		}
	}

	private void SetMovieAdvance()
	{
		{
			foreach(Movie movie in advanceMovies)
			{
				movie.SetReserveAdvance();
			}
			advanceMovies.Clear();
		}
	}

	public override void Update()
	{
		base.Update ();

		// One-shot: the flag is cleared after creation, so the next frame does not create another
		// loading screen.
		if ( loadingInfo.createLoading )
		{
			UI_Scene_Loading loading = SWF_UI_Broker.GetInstance.CreateSWF_UI ( SWF_UI_Broker.SWF_LOADING, false ) as UI_Scene_Loading;
			loading.SetBGVisible ( loadingInfo.showBG );
			loadingInfo.createLoading = false;
		}
	}
}
