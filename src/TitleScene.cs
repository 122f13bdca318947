/*
 * Starts the title music, waits until the SWF broker is ready, creates the SWF chosen in nextSWF
 * and removes a loading SWF if one exists. It then unloads unused assets every 300 seconds for as
 * long as this object lives.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TitleScene : MonoBehaviour
{
    IEnumerator Start()
    {
        // moved from 'GameFSM.QuitState'
        GameContext gc = GameContext.GetInstance;

        gc.bgmPlayer.Play(2010, false);

        // Make sure Scaleform is inited & Title SWF loading is completed
        while(SWF_UI_Broker.GetInstance.IsReady() != true)
        {
            yield return new WaitForEndOfFrame(); 
        }

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.GetInstance.nextSWF, false);

        Scaleform.GFx.Movie loading = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_LOADING);
        if (loading != null)
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING); // 아마 처음 게임 실행시에 ?
        
        StartCoroutine(CleanUp());
        gc.pauseMenuName = "Pause Menu";
    }

    IEnumerator CleanUp()
    {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(300);
        // Each pass starts the next one, so the cycle never ends on its own.
        StartCoroutine(CleanUp());
    }
}
