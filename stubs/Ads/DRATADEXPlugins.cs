// Stand-in for the DRATADEX Java-side plug-in bridges (Tapjoy, MoPub, NewsBanner2, ActiveUser) and their
// Constants: no ad or offer wall is shown, no points are earned, no callback is sent.
public static class Constants
{
	public const int MOPUB_SMALL = 0;
	public const int MOPUB_BIG = 1;
	public const int MOPUB_STATUSBAR = 2;
	public const int MOPUB_FULL = 3;
}

public class DRATADEXActiveUserPlugin : DRATADEXActiveUserPluginInterface
{
	public override string getVersion ()
	{
		return "stand-in";
	}

	public override void setLogged (bool isLogged)
	{
	}

	public override void setEnableUserAgreeUI ()
	{
	}

	public override void showUserAgreeTerms ()
	{
	}

	public override void setUserAgreeCallback (string unityObjName, string unityFuncName)
	{
	}

	public override void setAppVersionCheckCallback (string unityObjName, string unityFuncName)
	{
	}

	public override void start ()
	{
	}

	public override void showAppVersionCheckDialog ()
	{
	}
}

public class DRATADEXTapjoyPlugin
{
	public void setNotifier (string unityObjName, string unityFuncName)
	{
	}

	public void setLog (bool enable)
	{
	}

	public void setConnectInfo (string appId, string secretKey)
	{
	}

	public void tapjoyConnect ()
	{
	}

	public void showOffers ()
	{
	}

	public void getPoints ()
	{
	}

	public void getFeaturedApp ()
	{
	}

	public void spendPoints (int points)
	{
	}
}

public class DRATADEXMopubPlugin
{
	public void setLog (bool enable)
	{
	}

	public void conversionTracking (string appId)
	{
	}

	public string getVersion ()
	{
		return "stand-in";
	}

	public void setNotifier (string unityObjName, string unityFuncName)
	{
	}

	public void setMopubID (int ad, string adUnitId)
	{
	}

	public void create (int ad)
	{
	}

	public void setAdProperty (int ad, int position, int size, int flags)
	{
	}

	public int getScreenSize (int kind)
	{
		return 0;
	}

	public void setVisible (int ad, int visible)
	{
	}

	public void destroy (int ad)
	{
	}
}

public class DRATADEXNewsBanner2Plugin
{
	public void setNotifier (string unityObjName, string unityFuncName)
	{
	}

	public void setCPINotifier (string unityObjName, string unityFuncName)
	{
	}

	public void init (int a, int b, int c)
	{
	}

	public void show ()
	{
	}

	public void hide ()
	{
	}
}
