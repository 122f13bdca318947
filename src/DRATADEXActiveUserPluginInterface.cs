/// <summary>
/// Abstract contract for a plugin that reports its version, tracks login state, shows
/// user-agreement terms and an app-version dialog, and registers Unity callbacks by object and
/// function name.
/// </summary>
public abstract class DRATADEXActiveUserPluginInterface :DRATADEXCommonPluginInterface
{
	public abstract string getVersion();
	public abstract void setLogged(bool isLogged);
	public abstract void setEnableUserAgreeUI();
	public abstract void showUserAgreeTerms();
	public abstract void setUserAgreeCallback(string unityObjName, string unityFuncName);
	public abstract void setAppVersionCheckCallback(string unityObjName, string unityFuncName);
	public abstract void start();
	public abstract void showAppVersionCheckDialog();
}
