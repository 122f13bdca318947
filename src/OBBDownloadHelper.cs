/*
 * Waits for an Android expansion file to be present and loaded, then reports completion through a
 * callback. OBBReading stores the callback, resolves the expansion and main file paths, and starts
 * LoadOBB. That coroutine fetches and polls for the file if needed, loads it, and then sets
 * IsLoadComplete and invokes the callback.
 */
using UnityEngine;
using System.Collections;

public class OBBDownloadHelper
{

    public delegate void DownLoadCompeleteCallback();

    DownLoadCompeleteCallback downloadCompleteCallBack;

    bool isLoadComplete = false;

    string expansionPath=null;

    public bool IsLoadComplete
    {
        get
        {
            return isLoadComplete;
        }
    }

    public OBBDownloadHelper()
    {
    }

    public void OBBReading(DownLoadCompeleteCallback callback)
    {
        isLoadComplete = false;

        downloadCompleteCallBack = callback;

        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            Application.Quit();
        }
        expansionPath = GooglePlayDownloader.GetExpansionFilePath();        
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expansionPath);

        CoroutineHandler.Start_Coroutine(LoadOBB(mainPath));
	}

    IEnumerator LoadOBB(string mainPath)
    {
        // When the main file is absent, a fetch is started and the path is rechecked every 0.5
        // seconds until it appears.
        if (mainPath == null)
        {
            GooglePlayDownloader.FetchOBB();

            do
            {
                mainPath = GooglePlayDownloader.GetMainOBBPath(expansionPath);
                yield return new WaitForSeconds(0.5f);
            }
            while (mainPath == null);
        }

        string uri = "file://" + mainPath;		
        Debug.Log("Main Expansion Path = " + uri);

        using (WWW www = WWW.LoadFromCacheOrDownload(uri, 0))
        {
            yield return www;
            // Polls every 0.1 seconds until the "UISound" resource loads; only then is loading
            // marked complete and the callback invoked.
            while (true)
            {
                Object Testobj = Resources.Load("UISound");
                if (Testobj != null)
                {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log("OBB Loading is Succeeded");
            isLoadComplete = true;
            downloadCompleteCallBack();
        }
    }
}
