/*
 * Sends analytics events through JalsavelFlurryHelper.LogEvent, using one reusable event object
 * for each FLURRY_EVENT_TYPE. The singleton's constructor runs Init, which stores an instance of a
 * FlurryEvent subclass for each type in eventMap. LogEvent looks up the type and calls that
 * object's LogEvent. The object first runs its SetEvent override, which copies current game state
 * from singletons such as GameContext, CorePool and TowerPool into its key/value dictionary; it
 * then merges any caller key/value pairs and sends the whole dictionary. Each object keeps its
 * dictionary between calls, so keys set by earlier calls stay in later sends unless they are
 * overwritten.
 */
using UnityEngine;
using System.Collections.Generic;
using PlatformSA;

public class FlurryManager
{
    /// <summary>
    /// Init gives every member an event object, so LogEvent finds a map entry for each value as
    /// long as Init has run and Unload has not.
    /// </summary>
    public enum FLURRY_EVENT_TYPE
    {
        ON_STAGE_START,
        ON_STAGE_CLEAR,         // 스테이지 클리어 할때 호출
        ON_GAME_OVER,
        ON_GAME_RESTART,
        ON_COUNT_TOWER,
        ON_USE_ETHER,
        ON_PURCHASE_CARD,
        ON_SILVER_EYE,
        ON_TOWER_DESTROYED,
        ON_COMPOSE_CARDS,
        ON_CLOSE_CARD_EQUIP_SCENE,
        ON_ATTAIN_CRYSTAL,
        ON_ACHIEVEMENT_UNLOCKED
    }

    /// <summary>
    /// Base event that holds the dictionary to be sent and adds only the User_ID entry itself;
    /// subclasses override SetEvent to add fields read from game state at the moment of logging.
    /// </summary>
    class FlurryEvent
    {
        protected GameContext gc;
        /// <summary>
        /// Lives as long as the event object, and Init creates one object per type, so entries
        /// build up over calls: values get overwritten but keys are never removed.
        /// </summary>
        protected Dictionary<string, string> data2Send = new Dictionary<string, string>();
        protected string eventName = string.Empty;

        /// <summary>
        /// gc is always null at this point in a new object, so the branch runs every time and both
        /// fields are set.
        /// </summary>
        public FlurryEvent()
        {
            if(gc == null)
            {
                gc = GameContext.GetInstance;
                // No class here overrides ToString, so this is the runtime type's full name, e.g.
                // "FlurryManager+StageClearEvent"; the two types registered as plain FlurryEvent
                // share the name "FlurryManager+FlurryEvent".
                eventName = ToString();
            }

        }

        /// <summary>
        /// Sets User_ID only when ComponentSwitch.dratadexHub and GalrarexWrapper.IsUsable are both
        /// true; otherwise any User_ID from an earlier call is left as it was.
        /// </summary>
        virtual protected void SetEvent()
        {
            if (ComponentSwitch.dratadexHub && GalrarexWrapper.IsUsable)
            {
                SetDataValue("User_ID", gc.gameData.UserID);
            }
        }

        /// <summary>
        /// Refreshes the state-derived fields, then sends the whole dictionary, including keys left
        /// over from earlier calls that passed parameters.
        /// </summary>
        virtual public void LogEvent()
        {
            SetEvent();

            JalsavelFlurryHelper.LogEvent(eventName, data2Send);
        }

        /// <summary>
        /// Takes alternating keys and values, e.g. ("Card", "12", "Price", "300") sets Card=12 and
        /// Price=300 before the send.
        /// </summary>
        virtual public void LogEvent(params string[] stringParams)
        {
            SetEvent();

            // With an odd count, e.g. three strings, nothing is sent, but the fields SetEvent just
            // wrote stay in the dictionary and go out with the next send.
            if(stringParams.Length % 2 != 0)    // 키, 밸류 개수가 같아야 한다.
            {
                return;
            }

            // Steps by two so that stringParams[i] is a key and stringParams[i + 1] is its value;
            // if a key repeats, the last value given wins.
            for(int i = 0; i < stringParams.Length; i+=2)
            {
                SetDataValue(stringParams[i], stringParams[i + 1]);
            }

            JalsavelFlurryHelper.LogEvent(eventName, data2Send);
        }

        /// <summary>
        /// Reserves a key with an empty value and leaves an existing value untouched.
        /// </summary>
        protected void AddKey(string key)
        {
            if(!data2Send.ContainsKey(key))
            {
                data2Send.Add(key, string.Empty);
            }
        }

        /// <summary>
        /// Inserts or overwrites, so setting the same key again replaces its value instead of
        /// throwing as Dictionary.Add would.
        /// </summary>
        protected void SetDataValue(string key, string value)
        {
            if (!data2Send.ContainsKey(key))
            {
                data2Send.Add(key, value);
            }

            else
            {
                data2Send[key] = value;
            }
        }
    }


    class StageStartEvent : FlurryEvent
    {
        public StageStartEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Total Ether Count", CorePool.GetInstance.MaxEtherCount.ToString());
        }
    }

    class StageClearEvent : FlurryEvent
    {
         public StageClearEvent() : base()
        {
        }

        /// <summary>
        /// All values are read when LogEvent runs, so the clear grade is whatever
        /// GetClearResultStarCnt returns for gc.StageNum at that moment.
        /// </summary>
        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Clear Grade", gc.gameData.GetClearResultStarCnt(gc.StageNum).ToString());
            // "Unused Resource" here comes from GetUserCrystal, while the game-over and restart
            // events fill the same key from gameData.Money.
            SetDataValue("Unused Resource", gc.gameData.GetUserCrystal.ToString());
            SetDataValue("Core_Hp", CorePool.GetInstance.GetMainCoreListCurrentTotalHP().ToString());
            SetDataValue("Unused Ether Count", CorePool.GetInstance.CurrentEtherCount.ToString());
        }
    }

    class GameOverEvent : FlurryEvent
    {
        public GameOverEvent() : base()
        {
        }

        /// <summary>
        /// Game over and restart (below) send the same six fields from the same sources; only the
        /// event name differs.
        /// </summary>
        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Unused Resource", gc.gameData.Money.ToString());
            SetDataValue("Unused Ether Count", CorePool.GetInstance.CurrentEtherCount.ToString());
            SetDataValue("Last Wave Number", GameAssetManagers.GetInstance.waveControl.GetWaveCount().ToString());
            SetDataValue("Existing Enemy Unit Count", UnitPool.GetInstance.GetUnitCount().ToString());
        }
    }

    class GameRestartEvent : FlurryEvent
    {
        public GameRestartEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Unused Resource", gc.gameData.Money.ToString());
            SetDataValue("Unused Ether Count", CorePool.GetInstance.CurrentEtherCount.ToString());
            SetDataValue("Last Wave Number", GameAssetManagers.GetInstance.waveControl.GetWaveCount().ToString());
            SetDataValue("Existing Enemy Unit Count", UnitPool.GetInstance.GetUnitCount().ToString());
        }
    }

    class CollectTowerInfoEvent : FlurryEvent
    {
        public CollectTowerInfoEvent() : base()
        {
        }

        /// <summary>
        /// Sends one count per tower type from TowerPool; the "Barricade" entry is counted from
        /// TOWER_TYPE_SLOW and the "Ray" entry from TOWER_TYPE_RAYGUN.
        /// </summary>
        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Sword Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_SWORD).ToString());
            SetDataValue("Gun Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_GUN).ToString());
            SetDataValue("Flame Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_FLAME).ToString());
            SetDataValue("Magnum Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_MAGNUM).ToString());
            SetDataValue("Missile Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_MISSILE).ToString());
            SetDataValue("Mortar Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_MORTAR).ToString());
            SetDataValue("Ray Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_RAYGUN).ToString());
            SetDataValue("Barricade Tower Count", TowerPool.GetInstance.GetTowerCountByType(TOWER_TYPE.TOWER_TYPE_SLOW).ToString());
        }
    }

    class UsingEtherEvent : FlurryEvent
    {
        public UsingEtherEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            // Records the ether mode that CorePool holds at logging time, together with the
            // current wave count.
            SetDataValue("Used Ether Type", CorePool.GetInstance.GetCurrentEtherMode().ToString());
            SetDataValue("Wave Number", GameAssetManagers.GetInstance.waveControl.GetWaveCount().ToString());
        }
    }

    class UsingSilverEyeEvent : FlurryEvent
    {
        public UsingSilverEyeEvent() : base()
        {
        }

        /// <summary>
        /// Adds only the stage number to the base data.
        /// </summary>
        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
        }
    }

    class TowerDestroyedEvent : FlurryEvent
    {
        public TowerDestroyedEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            SetDataValue("Stage Number", gc.StageNum.ToString());
            SetDataValue("Game Mode", gc.gameData.StageMode.ToString());
            SetDataValue("Wave Number", GameAssetManagers.GetInstance.waveControl.GetWaveCount().ToString());
        }
    }

    class CardComposingEvent : FlurryEvent
    {
        public CardComposingEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            // Looks up a CardCompViewer in the scene at logging time; Unity's FindObjectOfType
            // returns the first active one found, or null if there is none.
            CardCompViewer cardcomp = UnityEngine.Object.FindObjectOfType(typeof(CardCompViewer)) as CardCompViewer;
            // Unity's bool conversion is false for null or destroyed objects, in which case only
            // the base data and any keys left from earlier calls are sent.
            if (cardcomp)
            {
                SetDataValue("Card Used For Composing0", cardcomp.GetCardInfoLog(CardCompViewer.Select_Tab.Main));
                SetDataValue("Card Used For Composing1", cardcomp.GetCardInfoLog(CardCompViewer.Select_Tab.Sub));
            }
        }
    }

    class EquippedCardsEvent : FlurryEvent
    {
        public EquippedCardsEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            // Writes one entry per slot, so the array must hold at most nine cards and no nulls,
            // since EQUIPPED_CARD_IDS has nine names; e.g. five cards fill Equipped_Card_ID1 to
            // ID5, and ID6 to ID9 keep any values from an earlier call with more cards.
            CardBase[] card = CardSystemManager.GetInstance.GetCardSlot(false);
            for (int i = 0; i < card.Length; ++i)
            {
                SetDataValue(EQUIPPED_CARD_IDS[i], card[i].GetCardLogInfo());
            }
        }
    }

    class ObtainCrystalEvent : FlurryEvent
    {
        public ObtainCrystalEvent() : base()
        {
        }

        protected override void SetEvent()
        {
            base.SetEvent();
            // Uses the manager's key constants, which nested classes can read even though they are
            // private static; it reports the most recent transaction type and amount stored in
            // gameData.
            SetDataValue(HOW_USER_GETS_CRYSTAL, gc.gameData.LatestCrystalTransactionType.ToString());
            SetDataValue(AMOUNT_OF_EARNED_CRYSTAL, gc.gameData.LatestAmountOfCrystalObjtained.ToString());
            SetDataValue(AMOUNT_OF_CURRENT_CRYSTAL, gc.gameData.GetUserCrystal.ToString());

        }
    }

    class AchievementEvent : FlurryManager.FlurryEvent
    {
        public AchievementEvent() : base()
        {
        }
    }


    /// <summary>
    /// One object per event type, created by Init and emptied by Unload.
    /// </summary>
    Dictionary<FLURRY_EVENT_TYPE, FlurryEvent> eventMap = new Dictionary<FLURRY_EVENT_TYPE, FlurryEvent>();


    // Base Data
    static readonly string USER_ID = "User_ID";

    // Stage Start Event
    static readonly string STAGE_NUMBER = "Stage Number";
    static readonly string GAME_MODE = "Game Mode";
    static readonly string TOTAL_ETHER_COUNT = "Total Ether Count";

    // Stage Clear Event
    static readonly string CLEAR_GRADE = "Clear Grade";
    static readonly string UNUSED_RESOURCE = "Unused Resource";
    static readonly string CORE_HP = "Core_Hp";
    static readonly string UNUSED_ETHER_COUNT = "Unused Ether Count";

    // Game Over Event
    static readonly string LAST_WAVE_NUMBER = "Last Wave Number";
    static readonly string EXISTING_ENEMY_UNIT_COUNT = "Existing Enemy Unit Count";

    // On Count Tower
    static readonly string SWORD_TOWER_COUNT = "Sword Tower Count";
    static readonly string GuN_TOWER_COUNT = "Gun Tower Count";
    static readonly string FLAME_TOWER_COUNT = "Flame Tower Count";
    static readonly string MAGNUM_TOWER_COUNT = "Magnum Tower Count";
    static readonly string MISSILE_TOWER_COUNT = "Missile Tower Count";
    static readonly string MORTAR_TOWER_COUNT = "Mortar Tower Count";
    static readonly string RAYGUN_TOWER_COUNT = "Ray Tower Count";
    static readonly string BARRICADE_TOWER_COUNT = "Barricade Tower Count";

    // On Use Ether
    static readonly string USED_ETHER_TYPE = "Used Ether Type";

    // On Compose Cards
    static readonly string CARD_USED_FOR_COMPOSING0 = "Card Used For Composing0";
    static readonly string CARD_USED_FOR_COMPOSING1 = "Card Used For Composing1";

    static readonly string WAVE_NUMBER = "Wave Number";

    // On Close Card Equip Scene
    static readonly string[] EQUIPPED_CARD_IDS = new string[9] {    "Equipped_Card_ID1", "Equipped_Card_ID2", "Equipped_Card_ID3",
                                                                    "Equipped_Card_ID4", "Equipped_Card_ID5", "Equipped_Card_ID6",
                                                                    "Equipped_Card_ID7", "Equipped_Card_ID8", "Equipped_Card_ID9" };

    // On Attain Crystal
    static readonly string HOW_USER_GETS_CRYSTAL = "How User Gets Crystal";
    static readonly string AMOUNT_OF_EARNED_CRYSTAL = "Amount of Earned Crystal";
    static readonly string AMOUNT_OF_CURRENT_CRYSTAL = "Amount of Current Crystal";


    /// <summary>
    /// Private, so callers reach the instance through GetInstance; construction fills the map
    /// straight away.
    /// </summary>
    private FlurryManager()
    {
        Init();
    }

    /// <summary>
    /// Uses Dictionary.Add, so calling Init again while entries exist throws ArgumentException on
    /// the first duplicate type; after Unload it refills the map.
    /// </summary>
    public void Init()
    {
        eventMap.Add(FLURRY_EVENT_TYPE.ON_STAGE_START, new StageStartEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_STAGE_CLEAR, new StageClearEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_GAME_RESTART, new GameRestartEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_GAME_OVER, new GameOverEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_COMPOSE_CARDS, new CardComposingEvent());
        // ON_ACHIEVEMENT_UNLOCKED and ON_PURCHASE_CARD use the base class, so they send only
        // User_ID plus the caller's pairs.
        eventMap.Add(FLURRY_EVENT_TYPE.ON_ACHIEVEMENT_UNLOCKED, new FlurryEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL, new ObtainCrystalEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_CLOSE_CARD_EQUIP_SCENE, new EquippedCardsEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_COUNT_TOWER, new CollectTowerInfoEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_PURCHASE_CARD, new FlurryEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_TOWER_DESTROYED, new TowerDestroyedEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_SILVER_EYE, new UsingSilverEyeEvent());
        eventMap.Add(FLURRY_EVENT_TYPE.ON_USE_ETHER, new UsingEtherEvent());
    }

    public static FlurryManager GetInstance
    {
        get { return Singleton<FlurryManager>.GetInstance; }
    }

    /// <summary>
    /// The type must be present in eventMap, or the indexer throws KeyNotFoundException, as it does
    /// after Unload; passing a null array explicitly throws at .Length.
    /// </summary>
    public void LogEvent(FLURRY_EVENT_TYPE type, params string[] stringParams)
    {
        // An empty params array goes to the overload without the even-count check, so a call with
        // no pairs still logs.
        if (stringParams.Length > 0)
        {
            eventMap[type].LogEvent(stringParams);
        }

        else
        {
            eventMap[type].LogEvent();
        }
    }

    /// <summary>
    /// Drops all event objects and their stored data; LogEvent throws until Init runs again.
    /// </summary>
    public void Unload()
    {
        eventMap.Clear();
    }
}
