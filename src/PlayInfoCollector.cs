using UnityEngine;
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Appends comma-separated values to a file. Each value is preceded by the separator, so every row
/// starts with an empty column, and the stream is flushed after every value.
/// </summary>
class CSVWriter {
    private FileStream m_OutFile = null;
    private StreamWriter m_OutStream = null;
    private string m_DivValue = ",";

    public CSVWriter(string fileName) {
        Init(fileName);
    }

    protected void Init(string fileName) {
        // Append creates the file if it is missing and always writes at its end.
        m_OutFile = new System.IO.FileStream(fileName, System.IO.FileMode.Append);
        m_OutStream = new System.IO.StreamWriter(m_OutFile);
    }

    public void Close() {

        if (m_OutStream != null) {
            m_OutStream.Close();
        }
        if (m_OutFile != null) {
            m_OutFile.Close();
        }
    }

    public void write(IConvertible value) {
        m_OutStream.Write(m_DivValue);

        // DateTime uses a fixed pattern. Other values go through ToString, unquoted, which is why
        // the list fields are joined with "| " to stay in one column.
        if (value.GetType() == typeof(DateTime)) {
            m_OutStream.Write(((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss"));
        } else {
            m_OutStream.Write(value.ToString());
        }

        m_OutStream.Flush();
    }

    public void nextLine() {
        m_OutStream.WriteLine();
        m_OutStream.Flush();
    }
}

/// <summary>
/// Collects one game's tower, wave, HP and unit data, then writes it as a CSV row or sends it as a
/// Flurry event. Tower handlers need resetData to have run first, because towerBuilt and towerSold
/// are null until then.
/// </summary>
public class PlayInfoCollector{

    // used for writing log info to a (.CSV) file:
    // WriteInfo mathod is called on both sides of
    //(1)[mission success] or (2)[mission failed]

    // POINT : it is DIFFERENT from 'data class(GameInfo)'


        /***************************************************/

    //CHECKLIST of data to collect :
    //
    //1. date/time, 2.games performed in last 24hr(between WriteInfo calls), 3.tower constructed(count and type), 4.core damages,
    //5. waves performed, 6.resource after the entire game ended, 
    //7. sald tower count and type, 8.total tower count in fld, 9. computer name
    //recently added : 10. total score considering both time and wave, 11. hp history, 12. unit alive history
    //plus : 13. play count per tower

        /***************************************************/


    //file name of an output file
    private string outputFile;

    //current wave
    private int currentWave;

    //sequency of core hp when a new wave started
    private string coreHPHistory;
    private string unitAliveHistory;

    //constructed towers : key is modelID, value is count
    private Dictionary<int, int> towerBuilt;

    //sold towers: key is modelID, value is count(build towers are also counted)
    private Dictionary<int, int> towerSold;




    //constructor
    public PlayInfoCollector(string filename){

        //set output file
        outputFile = filename;

        //register handler to notify build/sell event
        TowerPool.GetInstance.OnTowerConstructed += TowerConstructedHandler;
        // These handlers fire from the constructor onward. A tower event before StartEventHandler
        // or resetData hits a null dictionary.
        TowerPool.GetInstance.OnTowerSold += TowerSoldHandler;
    }

    //reset data
    public void resetData(){

        // Fresh dictionaries, so no counts carry over from the previous game.
        towerBuilt = new Dictionary<int, int>();
        towerSold = new Dictionary<int, int>();
        currentWave = 0;
        coreHPHistory = string.Empty;
        unitAliveHistory = string.Empty;
    }
    //write info
    private void WriteInfo(string extraInfo = "no extra info"){
        GameContext gc = GameContext.GetInstance;

        string strBuild = string.Empty;
        string strSold  = string.Empty;
        string strAlive = string.Empty;
        int countBuilt = 0;
        int countSold = 0;

        //count and average resource by iterating tower hashmap
        foreach (KeyValuePair<int, int> kv in towerBuilt) {
            // Produces "id_count" pairs. For example, {11:2, 21:1} gives "11_2| 21_1" and
            // countBuilt 3, and the pair order follows the dictionary's enumeration.
            if (strBuild.Length > 0) { strBuild += "| "; }
            strBuild += kv.Key + "_" + kv.Value;  //towerID_cnt

            countBuilt += kv.Value;
        }

        countSold = 0;
        foreach (KeyValuePair<int, int> kv in towerSold) {
            if (strSold.Length > 0) { strSold += "| "; }
            strSold += kv.Key + "_" + kv.Value;  //tower_id 

            countSold += kv.Value;
        }

        // Reads UnitPool's private _pool field by reflection. Renaming that field or changing its
        // type makes InvokeMember or the cast throw.
        Type type = typeof(UnitPool);
        Dictionary<int, UnitBase> _pool = (Dictionary<int, UnitBase>)type.InvokeMember("_pool",
            BindingFlags.NonPublic |
            BindingFlags.Instance |
            BindingFlags.GetField,
            null, UnitPool.GetInstance, null);
        
        foreach (KeyValuePair<int, UnitBase> kv in _pool)
        {
            if (strAlive.Length > 0) { strAlive += "| "; }
            strAlive += kv.Value.getModelID();
        }

        // Returning here writes nothing and leaves the collected data in place.
        if (currentWave < 1) return;//abornal data (not denying test play)

        // Each call opens the file, appends one row and closes it. The column order below is the
        // file format, so inserting a column shifts every later column relative to existing rows.
        CSVWriter _writer = new CSVWriter(outputFile);
        _writer.write(DateTime.Now);//date/time
        _writer.write(Process.GetCurrentProcess().ProcessName);//exe file name (<< use this for detecting "test play" data)

        _writer.write(gc.StageMapNum.ToString() + "_" + gc.gameData.StageMode.ToString());//StageID
        _writer.write(currentWave);//current wave
        _writer.write(coreHPHistory);//current core hp
        _writer.write(gc.gameData.Money); //resources left
        _writer.write(countBuilt); //count of towers built
        _writer.write(countSold);//count of towers sold
        _writer.write(gc.gameData.gameScore.TotalGameScore);//score
        _writer.write(unitAliveHistory);//unit alive
        _writer.write(extraInfo);

        _writer.write(strBuild);//towers built : type and count in each tower
        _writer.write(strSold);//towers sold : type and count in each tower
        //+added computer name (because authorized players are be identified by the information , not guarantee that"players authorized by Naver account" is same as "player identified by internet protocol"
        _writer.write(Environment.MachineName);//computer name : it will be same if the one PLAY mission twice
        
        _writer.write(strAlive);//current alive only towerID
        // POINT : total point of a tower is decided by "tower built count(by type). and  "the difference between built tower count and sold tower count)
        _writer.nextLine();

        _writer.Close();

        // Clears the data, including currentWave. If both end handlers are hooked to the same
        // event, the one running second sees wave 0.
        resetData();

        //manual sending after writing data is done
        try{
            // The sender is started by a relative name. Any exception from starting it is ignored,
            // and the row is already written by then.
            ProcessStartInfo processInfo = new ProcessStartInfo("SendPlayerInfo.exe");
            processInfo.WindowStyle = ProcessWindowStyle.Minimized;

            Process.Start(processInfo);
        }
        catch (Exception) {
        }

    }

    public void StartEventHandler(object obj, EventArgs args){

        resetData();
    }

    //handler for the game end(mission failed) case
    public void EndEventHandlerForWindows(object obj, EventArgs args){
        // args must be a StringEventArgs. Otherwise the as-cast yields null and reading eventInfo
        // throws.
        GameContext.StringEventArgs argsStr = args as GameContext.StringEventArgs;

        //for writing data based on win/lose event, the next line should be written before "uictrl.Destroy();" is called
        WriteInfo( argsStr.eventInfo );
    }

    public void EndEventHandlerForFlurry(object obj, EventArgs args) {
        GameContext.StringEventArgs argsStr = args as GameContext.StringEventArgs;
        GameContext gc = GameContext.GetInstance;
        // Logs only past wave 1, while the CSV path accepts wave 1. Stage is padded to two digits,
        // so 3 becomes "03". resetData runs whether or not an event is sent.
        if (currentWave > 1) {
            Dictionary<string, string> logInfo = new Dictionary<string, string>();
            logInfo.Add("Stage", gc.StageNum.ToString("00"));
            logInfo.Add("Mode", gc.gameData.StageMode.ToString());
            logInfo.Add("Wave", currentWave.ToString());
            logInfo.Add("Resources", gc.gameData.Money.ToString());
            JalsavelFlurryHelper.LogEvent(argsStr.eventInfo, logInfo);
        }
        resetData();
    }

    //hander to notify new wave started event from GamContext
    public void NewWaveEventHandler(object obj, EventArgs args)
    {
        GameContext.WaveEventArgs argsWave = args as GameContext.WaveEventArgs;

        //looks like signal is sent twice for each wave , need check!
        if (currentWave == argsWave.wave) return;

        currentWave = argsWave.wave; // POINT :  argument is obtained from GameContext

        //store core hp
        if (coreHPHistory.Length > 0)
        {
            coreHPHistory += "| ";
        }
        // Histories grow one entry per wave. For example, HP 100 and then 80 gives "100| 80".
        coreHPHistory += argsWave.HP;

        //store unitAlive
        if (unitAliveHistory.Length > 0)
        {
            unitAliveHistory += "| ";
        }
        unitAliveHistory += argsWave.unitCount;

    }

    //handler to notify new tower built event from TowerPool
    public void TowerConstructedHandler(TowerBase tower) {
        // Counts builds per model ID, starting at 1 on the first build of that model.
        if (towerBuilt.ContainsKey(tower.towerModelID)) {
            towerBuilt[tower.towerModelID]++;
        } else {
            towerBuilt.Add(tower.towerModelID, 1);
        }
    }

    //handler to notify tower sold envent from TowerPool
    public void TowerSoldHandler(TowerBase tower) {
        // Counts sales per model ID, the same way as builds.
        if (towerSold.ContainsKey(tower.towerModelID)) {
            towerSold[tower.towerModelID]++;
        } else {
            towerSold.Add(tower.towerModelID, 1);
        }
    }
}
