/*
 * Runs a timed ether effect on its own GameObject. The effect is a tower boost or a time stop,
 * started in Start and undone in Update after 12 seconds of stage time, after which the object
 * destroys itself. A static flag per ether type records which effect is running. CreateTimedEther
 * uses it to refuse a second effect of the same type, and GetCurrentEtherMode reports it. Init
 * runs right after AddComponent, before Start.
 */
using UnityEngine;
public class CoreTimedEther : MonoBehaviour
{
    private float startTime;
    private ETHER_TYPE effectType;

    /// <summary>
    /// Effect length in seconds of stage time, counted from the stage time read in Init.
    /// </summary>
    private float duration = 12f;

    private static bool isCreated = false;

    private bool isRunning = false;

    /// <summary>
    /// Shared by all instances and indexed by ETHER_TYPE.
    /// </summary>
    private static bool[] activatedTimer = new bool[(int)ETHER_TYPE.MAX_ETHER];



    private void Init(ETHER_TYPE type)
    {
        effectType = type;
        startTime = GameContext.GetInstance.gameData.StageTime;
    }

    private void Start()
    {
        switch (effectType)
        {
            case ETHER_TYPE.BOOST_TOWER:
                // The boost is applied with 2 here and undone with 0.5 in Update.
                TowerPool.GetInstance.BroadcastBoostMode(2f);
                activatedTimer[(int)ETHER_TYPE.BOOST_TOWER] = true;
                isRunning = true;
                break;
            case ETHER_TYPE.TIME_STOP:
                // Stops all units and posts TIME_STOP, with on=false and a 12-second time, to
                // registered listeners.
                UnitPool.GetInstance.NotifyMoveCommandToAllUnits(false);
                TimedEventHandler.TimedEventArgs args = new TimedEventHandler.TimedEventArgs();
                
                args.on = false;
                args.time = 12f;
                           
                TimedEventHandler.GetInstance.PostMessage(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, args);               

                activatedTimer[(int)ETHER_TYPE.TIME_STOP] = true;
                isRunning = true;


                break;
        }
    }

    private void OnDestroy()
    {
        // If the object is destroyed before the effect ends, only the flag is cleared so a new
        // effect can start; the effect itself is not undone here.
        if (isRunning)
        {
            activatedTimer[(int)effectType] = false;
            isRunning = false;
        }
    }

    private void Update()
    {
        // Example: an effect started at stage time 30 ends on the first frame after 42.
        if (GameContext.GetInstance.gameData.StageTime - startTime > duration)
        {
            switch (effectType)
            {
                case ETHER_TYPE.BOOST_TOWER:
                    TowerPool.GetInstance.BroadcastBoostMode(0.5f);
                  
                    activatedTimer[(int)ETHER_TYPE.BOOST_TOWER] = false;
                    break;
                case ETHER_TYPE.TIME_STOP:
                    UnitPool.GetInstance.NotifyMoveCommandToAllUnits(true);
                    TimedEventHandler.TimedEventArgs args = new TimedEventHandler.TimedEventArgs();
                    args.on = true;
                    args.time = 12f;
                    
                    TimedEventHandler.GetInstance.PostMessage(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME, args);

                    activatedTimer[(int)ETHER_TYPE.TIME_STOP] = false;

                    break;
            }
            isRunning = false;
            Destroy(this.gameObject);
        }
    }

    public static CoreTimedEther CreateTimedEther(ETHER_TYPE type)
    {
        // The flags are reset only on the first call after the class loads.
        if (isCreated == false)
        {
            for (int i = 0; i < (int)ETHER_TYPE.MAX_ETHER; ++i)
            {
                activatedTimer[i] = false;
            }

            isCreated = true;
        }

        // Only TIME_STOP and BOOST_TOWER can be created, and only while that type is not already
        // running; any other request does nothing.
        if ((type.Equals(ETHER_TYPE.TIME_STOP) && activatedTimer[(int)ETHER_TYPE.TIME_STOP] == false)
            || (type.Equals(ETHER_TYPE.BOOST_TOWER) && activatedTimer[(int)ETHER_TYPE.BOOST_TOWER] == false))
        {
            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_USE_ETHER);
            GameObject etherHandler = new GameObject(type.ToString());
            CoreTimedEther etherEffect = etherHandler.AddComponent<CoreTimedEther>();
            etherEffect.Init(type);
        }

        // Null is returned on every path; the effect lives on the new GameObject.
        return null;
    }

    public static ETHER_TYPE GetCurrentEtherMode()
    {
        // TIME_STOP is reported first when both are running.
        if(activatedTimer[(int)ETHER_TYPE.TIME_STOP] == true)          
        {
            return ETHER_TYPE.TIME_STOP;
        }
        else if (activatedTimer[(int)ETHER_TYPE.BOOST_TOWER] == true)
        {
            return ETHER_TYPE.BOOST_TOWER;
        }
        else
        {
            return ETHER_TYPE.NONE;
        }
    }
}
