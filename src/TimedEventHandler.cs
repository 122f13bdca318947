/*
 * Keeps one multicast delegate per TIMEEVENT_TYPE and invokes it on PostMessage, as a shared hub
 * reached through GetInstance. Every type gets a null entry on construction and in ClearEvent, so
 * lookups by type always find a key, and posting to a type with no listeners does nothing.
 */
using System;
using System.Collections.Generic;


public class TimedEventHandler
{
    public enum TIMEEVENT_TYPE
    {
        TIME_STOP,
        TOWER_BOOST,
        TIME_RESUME,
        TOWER_BOOST_DONE
    }

    public class TimedEventArgs : EventArgs
    {
        public bool on;
        public float time;
    }
    

    protected Dictionary<TIMEEVENT_TYPE, TimedEvent> timedEventMap = new Dictionary<TIMEEVENT_TYPE, TimedEvent>();
    private TimedEventHandler()
    {
        ClearEvent();
    }

    public static TimedEventHandler GetInstance
    {
        get
        {
            return Singleton<TimedEventHandler>.GetInstance;
        }
    }

    public delegate void TimedEvent(EventArgs args);

    public virtual void RegisterEvent(TIMEEVENT_TYPE type, TimedEvent e)
    {
        lock (this.timedEventMap)
        {
            // Combining with a null entry yields e itself; registering the same handler twice
            // makes it run twice per post.
            timedEventMap[type] = (TimedEvent)Delegate.Combine(timedEventMap[type], e);
        }
    }

    public virtual void UnRegisterEvent(TIMEEVENT_TYPE type, TimedEvent e)
    {
        lock (timedEventMap)
        {
            // Removes the last matching registration; removing the only one leaves the entry null.
            timedEventMap[type] = (TimedEvent)Delegate.Remove(timedEventMap[type], e);
        }
    }

    public virtual void PostMessage(TIMEEVENT_TYPE type, EventArgs arg)
    {

        // Listeners run synchronously in registration order on the caller's thread.
        if (timedEventMap[type] != null)
        {
            timedEventMap[type](arg);
        }
    }

    public virtual void ClearEvent()
    {
        // Drops all listeners, then restores a null entry for every type.
        timedEventMap.Clear();
 
        foreach (TIMEEVENT_TYPE type in Enum.GetValues(typeof(TIMEEVENT_TYPE)))
        {
            timedEventMap.Add(type, null);
        }  
    }
}
