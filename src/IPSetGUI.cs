/*
 * A debug overlay for editing the server IP, data port and log port held on CFileManager, toggling
 * its TCP load and log flags, and summoning the genie, drawn only while
 * ComponentSwitch.openSecretChamber is true. Start waits each frame until SWF_UI_Broker is ready,
 * then LoadServerInfo reads the semicolon-joined values from PlayerPrefs, and SaveFile writes them
 * back in the same order. Update watches a per-platform gesture, and OnMenuBtn uses it to toggle a
 * shared pause through Time.timeScale, resetting CFileManager on resume.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// For Debug purpose
/// </summary>
public class IPSetGUI : MonoBehaviour
{
    const string filename = "./data/dataserver.txt";
    const string connkey = "connInfo";
    /// <summary>
    /// Static, so the pause state is shared by every instance and outlives this object after Close
    /// destroys it.
    /// </summary>
    static bool pausing = false;

    bool isClosed = false;
    bool isDeveloperModeOpen = false;

    public int ip_field_x = 20;
    public int ip_field_y = 70;

    public int port_field_x = 20;
    public int port_field_y = 140;

    public int port2_field_x = 20;
    public int port2_field_y = 210;

    public int save_btn_x = 160;
    public int save_btn_y = 96;

    static int touchcount = 0;
    IEnumerator Start()
    {
        // LoadServerInfo runs only after the broker is ready, so its values replace whatever
        // CFileManager held before then.
        while (!SWF_UI_Broker.GetInstance.IsReady())
        {
            yield return new WaitForEndOfFrame();
        }
        LoadServerInfo();
    }


    public void OnGUI()
    {
        if (!ComponentSwitch.openSecretChamber)
            return;

        if (!isClosed)
        {
            if (GUI.Button(new Rect(0, 20, 200, 40), "Toggle\nDeveloperOption"))
            {
                isDeveloperModeOpen = !isDeveloperModeOpen;
            }
            if (isDeveloperModeOpen)
            {
                CFileManager.serverIP = GUI.TextField(new Rect(ip_field_x, ip_field_y, 120, 60), CFileManager.serverIP, 15);
                CFileManager.serverPort = GUI.TextField(new Rect(port_field_x, port_field_y, 120, 60), CFileManager.serverPort, 15);
                CFileManager.serverPort_2 = GUI.TextField(new Rect(port2_field_x, port2_field_y, 120, 60), CFileManager.serverPort_2, 15);

                if (GUI.Button(new Rect(save_btn_x, save_btn_y, 50, 40), "SAVE"))
                {
                    SaveFile();
                }

                // These toggles write straight into CFileManager's static flags on every GUI pass;
                // SaveFile does not store them.
                CFileManager.isTCP_load = GUI.Toggle(new Rect(20,280, 200, 50), CFileManager.isTCP_load, "Data Tcp Load");
                CFileManager.isTCP_logger_use = GUI.Toggle(new Rect(20,340, 200, 50), CFileManager.isTCP_logger_use, "Log Tcp Send");
                if (!GameContext.GetInstance.GenieSummoned && GUI.Button(new Rect(10, Screen.height - 100, 200, 50), "Summon Genie"))
                {
                    GameContext.GetInstance.GenieSummoned = true;
                }
            }
			
			// The button fills the bottom-right tenth of the screen; on 1280x720 it sits at (1152,
			// 648) and is 128x72. Reset still runs when no TempLogoControl is found, and then this
			// object is not destroyed.
			if(GUI.Button(new Rect(Screen.width*0.9f,Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f),"Close"))
			{
                TempLogoControl control = FindObjectOfType(typeof(TempLogoControl)) as TempLogoControl;
                if (control) { control.ProceedGamePlay = true; Destroy(gameObject); }
				CFileManager.GetInstance.Reset();
			}
        }

    }


    public void Update()
    {
        //Temporary method of opening the develop mode for user
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                if (Input.GetKeyUp(KeyCode.Menu))
                {
                    OnMenuBtn();
                }
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                if (Input.GetMouseButtonUp(1))
                {
                    OnMenuBtn();
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                // Fires when exactly three touches are down and the first of them has ended; the
                // other touches' phases are not checked.
                if (Input.touchCount == 3 && Input.touches[0].phase == TouchPhase.Ended)
                {
                    OnMenuBtn();
                }
                break;
        }
    }

    void SaveFile()
    {
        // The order IP, data port, log port must match the indices read back in LoadServerInfo; a
        // value containing ';' would shift the fields.
        string value = CFileManager.serverIP + ";" + CFileManager.serverPort + ";" + CFileManager.serverPort_2;
        PlayerPrefs.SetString(connkey, value);
        PlayerPrefs.Save();
    }

    void LoadServerInfo()
    {
        if (PlayerPrefs.HasKey(connkey))
        {
            string fileStr = PlayerPrefs.GetString(connkey, string.Empty);
            char[] separatorArray = { ';' };
            string[] dataArray = fileStr.Split(separatorArray);

            if (dataArray.Length < 3)
            {
                CFileManager.serverIP = "My IP";
                CFileManager.serverPort = "Data Port";
                CFileManager.serverPort_2 = "Log Port";
            }
            else
            {
                CFileManager.serverIP = dataArray[0];
                CFileManager.serverPort = dataArray[1];
                CFileManager.serverPort_2 = dataArray[2];
            }
        }
        else
        {
            CFileManager.serverIP = "My IP";
            CFileManager.serverPort = "Data Port";
            CFileManager.serverPort_2 = "Log Port";
        }
    }

    void OnMenuBtn()
    {
        touchcount++;
        pausing = !pausing;
        if (pausing)
        {
            // OnGUI and Update still run at a time scale of zero, so the same gesture can resume
            // play.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            CFileManager.GetInstance.Reset();
        }
    }
}
