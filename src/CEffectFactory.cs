/*
 * Builds a persistent registry of effect settings. On Start it fills string-keyed tables of
 * CEffectProperty values, one table per kind of effect, and only then calls TowerPool and
 * UnitPool, so any table those calls read already holds its entries. The GameObject arrays are
 * public fields set from outside this code, and other code reads the tables through public
 * dictionaries. AllFxObject gives each added effect a new integer key. Because the object survives
 * scene loads, the tables are built once per instance and kept for the rest of the run, while the
 * K key can flip effectSwitch at any time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// As a MonoBehaviour this must sit on a GameObject in a scene. Unity then calls Awake, Start and
/// Update on it, and that is the only route by which the tables here get filled.
/// </summary>
public class CEffectFactory : MonoBehaviour {
		
		//effect list
		public GameObject[] m_TowerEffects;
		/// <summary>
		/// Like m_TowerEffects above, these public arrays are serialized by Unity and assigned
		/// outside this code. Nothing in this class reads or writes them.
		/// </summary>
		public GameObject[] m_UnitDamageEffects;
		public GameObject[] m_TrailEffects;
		public GameObject[] m_ExtraEffects;
		public GameObject[] m_UnitAttackEffects;
		public GameObject[] m_UnitDieEffects;
		public GameObject[] m_UnitHitEffects;
		public GameObject[] m_UnitMoveEffects;
		public GameObject[] m_IntervalPlayEffects;
		/// <summary>
		/// Starts true. Within this class, only Update changes it, flipping it on each K press.
		/// Because it is public, other code can read or set it as well.
		/// </summary>
		public bool effectSwitch=true;
		/// <summary>
		/// Holds the last key handed out by AddEffect. Starting at -1 makes the first key 0.
		/// </summary>
		public int effectNum=-1;
		
		//attack fx
    	public Dictionary<string, CEffectProperty> AttactFxtable = new Dictionary<string, CEffectProperty>();
		//damage fx
		public Dictionary<string, CEffectProperty> DamageFxtable = new Dictionary<string, CEffectProperty>();
		//trail fx
		public Dictionary<string, CEffectProperty> TrailFxtable = new Dictionary<string, CEffectProperty>();
		//extra fx
		public Dictionary<string, CEffectProperty> ExtraFxtable = new Dictionary<string, CEffectProperty>();
		//unit attack
		public Dictionary<string, CEffectProperty> UnitAttackFxtable = new Dictionary<string, CEffectProperty>();
		//unit die
		public Dictionary<string, CEffectProperty> UnitDieFxtable = new Dictionary<string, CEffectProperty>();
		//unit hit
		public Dictionary<string, CEffectProperty> UnitHitFxtable = new Dictionary<string, CEffectProperty>();	
		//unit move
		public Dictionary<string, CEffectProperty> UnitMoveFxtable = new Dictionary<string, CEffectProperty>();			
		//interval
		public Dictionary<string, CEffectProperty> IntervalFxtable = new Dictionary<string, CEffectProperty>();
		
		/// <summary>
		/// Maps the integer keys made by AddEffect to effect objects. Within this class only
		/// AddEffect writes to it, so its Count equals the number of AddEffect calls made so far.
		/// </summary>
		public Dictionary<int, GameObject> AllFxObject = new Dictionary<int, GameObject>();
	
		/// <summary>
		/// Stores an effect under the next free integer key. The same GameObject added twice is
		/// stored under two keys, and a null argument is stored as a null value, since Dictionary
		/// accepts null values.
		/// </summary>
		public void AddEffect(GameObject effect)
		{
			// Incrementing before the Add is what yields keys 0, 1, 2 and so on. For example,
			// after three calls effectNum is 2 and AllFxObject holds keys 0, 1 and 2.
			effectNum++;
			// Keys stay unique only while effectNum rises solely here. If other code sets the
			// public effectNum back to a key already used, Dictionary.Add throws an
			// ArgumentException and the effect is not stored.
			AllFxObject.Add(effectNum,effect);
		}
		
		public void RemoveEffect(GameObject effect)
		{
			
		}
		
		/// <summary>
		/// Runs before Start, so the tables are still empty at this point. Any other script that
		/// reads them from its own Awake sees no entries.
		/// </summary>
		void Awake()
		{
			// Keeps this GameObject alive across scene loads, so the tables and AllFxObject
			// survive scene changes instead of being rebuilt. Unity honours this only for root
			// GameObjects.
			Object.DontDestroyOnLoad(gameObject);
		}
	
		// Use this for initialization
		void Start () {
			// Each Set call uses Dictionary.Add with literal keys. A key repeated inside one
			// method would throw an ArgumentException and abort Start, which would leave the later
			// tables empty and skip the pool calls. Start runs once per component, so on a single
			// instance the tables are never filled twice.
			SetTowerAttackFXTable();
			SetUnitDamageFXTable();
			SetTrailFXTable();
			SetExtraFXTable();
			SetUnitAttackFXTable();
			SetUnitDieFXTable();
			SetUnitHitFXTable();
			SetUnitMoveFXTable();
			SetTowerIntervalFXTable();
			// These pool calls come after all the table-filling calls, so any table they read is
			// already complete when they run. Moving them earlier would expose those calls to
			// empty tables.
			TowerPool.GetInstance.SetTowerEffect();
			UnitPool.GetInstance.SetUnitEffect();
		}
		
		/// <summary>
		/// Input.GetKeyDown is true only on the frame the key goes down. Holding K therefore flips
		/// effectSwitch once, and each separate press flips it again: true becomes false, then
		/// true.
		/// </summary>
		void Update(){
			if(Input.GetKeyDown(KeyCode.K))
			{
				effectSwitch = !effectSwitch;		
			}
		}
		
		/// <summary>
		/// Fills the attack table. Keys are three-character strings plus four keys ending in "o".
		/// Every entry passes -1 as the second argument, 0 as the fifth and false as the last. The
		/// third argument is -1 or 3, except for "633" and "634", which pass 2.
		/// </summary>
		void SetTowerAttackFXTable()
		{
			// Each entry is a separate CEffectProperty instance, even where the arguments repeat.
			// Changing one entry's object at run time therefore leaves the others untouched.
			AttactFxtable.Add("211",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("212",new CEffectProperty(1, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("223",new CEffectProperty(2, -1, -1, new Vector3(0,0,0),0,false));
			// Only this entry and "633"/"634" pass a nonzero offset vector in this table.
			AttactFxtable.Add("224",new CEffectProperty(3, -1, -1, new Vector3(0.23f,0.023f,0.016f),0,false));
			AttactFxtable.Add("233",new CEffectProperty(4, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("234",new CEffectProperty(5, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("311",new CEffectProperty(7, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("312",new CEffectProperty(9, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("323",new CEffectProperty(11, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("324",new CEffectProperty(13, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("333",new CEffectProperty(14, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("334",new CEffectProperty(15, -1, -1, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("411",new CEffectProperty(16, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("412",new CEffectProperty(17, -1, 3, new Vector3(0,0,0),0,false));
			// "412", "423" and "424" all pass 17 as the first argument. Several keys can share
			// that value, so lookups by different keys can return equal settings.
			AttactFxtable.Add("423",new CEffectProperty(17, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("424",new CEffectProperty(17, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("433",new CEffectProperty(19, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("434",new CEffectProperty(20, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("511",new CEffectProperty(21, -1, 3, new Vector3(0,0,0),0,false));
			AttactFxtable.Add("512",new CEffectProperty(21, -1, 3, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("523",new CEffectProperty(23, -1, 3, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("524",new CEffectProperty(23, -1, 3, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("533",new CEffectProperty(32, -1, 3, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("534",new CEffectProperty(32, -1, 3, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("611",new CEffectProperty(25, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("612",new CEffectProperty(26, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("623",new CEffectProperty(27, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("624",new CEffectProperty(28, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("633",new CEffectProperty(33, -1, 2, new Vector3(0,0.2f,0.1f),0,false));	
			AttactFxtable.Add("634",new CEffectProperty(34, -1, 2, new Vector3(0,0.2f,0.1f),0,false));	
			AttactFxtable.Add("711",new CEffectProperty(29, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("712",new CEffectProperty(30, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("723",new CEffectProperty(31, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("724",new CEffectProperty(29, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("733",new CEffectProperty(30, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("734",new CEffectProperty(31, -1, -1, new Vector3(0,0,0),0,false));	

			// Keys ending in "o" are distinct strings from "233", "234", "623" and "624". A lookup
			// must add the suffix itself to reach these entries, and an indexer lookup of a
			// missing key throws KeyNotFoundException, while TryGetValue returns false.
			AttactFxtable.Add("233o",new CEffectProperty(33, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("234o",new CEffectProperty(33, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("623o",new CEffectProperty(34, -1, -1, new Vector3(0,0,0),0,false));	
			AttactFxtable.Add("624o",new CEffectProperty(34, -1, -1, new Vector3(0,0,0),0,false));	
		}

     	/// <summary>
     	/// Fills the damage table. Its keys mix three-character strings, the same strings with a
     	/// "d" or "b" suffix, and four-character strings. Only the four-character keys from "2331"
     	/// through "5341" pass true as the last argument; every other entry passes false.
     	/// </summary>
     	protected void SetUnitDamageFXTable() 
		{
			// The +1 here is just 1 and behaves exactly like the 1 used in later entries. As the
			// third argument is accepted as a float elsewhere, the int literal converts
			// implicitly.
			DamageFxtable.Add("111",new CEffectProperty(0, -1, +1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("112",new CEffectProperty(1, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("123",new CEffectProperty(2, -1, -1, new Vector3(0,0,0),0,false));
			// "123" and "123d" are separate keys with different first arguments, 2 and 3. The
			// caller picks between them by building the key string.
			DamageFxtable.Add("123d",new CEffectProperty(3, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("124",new CEffectProperty(4, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("124d",new CEffectProperty(5, -1, -1, new Vector3(0,-0.1f,0.04f),0,false));
			DamageFxtable.Add("133",new CEffectProperty(6, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("133d",new CEffectProperty(7, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("134",new CEffectProperty(8, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("134d",new CEffectProperty(9, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("211",new CEffectProperty(10, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("212",new CEffectProperty(11, -1, -1, new Vector3(0,0,0),0,false));
			// This entry passes the only negative whole-number offset vector in the table, (-10,
			// -3, 12). The other nonzero offsets are small fractions or (0, 3, 0).
			DamageFxtable.Add("223",new CEffectProperty(12, -1, -1, new Vector3(-10,-3,12),0,false));
			DamageFxtable.Add("224",new CEffectProperty(34, -1, -1, new Vector3(0,-0.1f,0.04f),0,false));
			DamageFxtable.Add("233",new CEffectProperty(13, -1, 3, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("234",new CEffectProperty(14, -1, 3, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("311",new CEffectProperty(15, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("312",new CEffectProperty(16, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("323",new CEffectProperty(17, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("324",new CEffectProperty(18, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("423",new CEffectProperty(22, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("424",new CEffectProperty(22, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("433",new CEffectProperty(50, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("434",new CEffectProperty(50, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("511",new CEffectProperty(23, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("512",new CEffectProperty(23, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("523",new CEffectProperty(24, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("523d",new CEffectProperty(25, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("524",new CEffectProperty(24, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("524d",new CEffectProperty(25, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("533",new CEffectProperty(23, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("534",new CEffectProperty(23, -1, 1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("611",new CEffectProperty(26, -1, -1, new Vector3(0,0,0),0,false));
			// "6111" and "6121" sit beside "611" and "612" as separate keys. Both pairs repeat
			// their first arguments, 26 for the shorter keys and 27 for the longer ones.
			DamageFxtable.Add("6111",new CEffectProperty(27, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("612",new CEffectProperty(26, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("6121",new CEffectProperty(27, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("623",new CEffectProperty(28, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("624",new CEffectProperty(29, -1, -1, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("633",new CEffectProperty(30, -1, 4, new Vector3(0,0,0),0,false));
			DamageFxtable.Add("634",new CEffectProperty(31, -1, 4, new Vector3(0,0,0),0,false));
			// "8111" and "8121" pass (54, third 5), while "811b" and "812b" pass (55, third 15).
			// All four use the offset (0, 3, 0).
			DamageFxtable.Add("8111",new CEffectProperty(54, -1, 5, new Vector3(0,3,0),0,false));
			DamageFxtable.Add("811b",new CEffectProperty(55, -1, 15, new Vector3(0,3,0),0,false));
			DamageFxtable.Add("8121",new CEffectProperty(54, -1, 5, new Vector3(0,3,0),0,false));
			DamageFxtable.Add("812b",new CEffectProperty(55, -1, 15, new Vector3(0,3,0),0,false));
			// From here to "5341", every entry passes true as the last argument and no offset.
			DamageFxtable.Add("2331",new CEffectProperty(35, -1, 3, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("2341",new CEffectProperty(36, -1, 3, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("3331",new CEffectProperty(37, -1, 3, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("3341",new CEffectProperty(38, -1, 3, new Vector3(0,0,0),0,true));
			// The third argument takes fractional values such as 0.5f here and 3.5f further down,
			// so it is a float rather than an int.
			DamageFxtable.Add("4111",new CEffectProperty(39, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4121",new CEffectProperty(39, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4231",new CEffectProperty(40, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4241",new CEffectProperty(40, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4232",new CEffectProperty(41, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4242",new CEffectProperty(41, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4331",new CEffectProperty(42, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4341",new CEffectProperty(42, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4332",new CEffectProperty(43, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4342",new CEffectProperty(43, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4333",new CEffectProperty(51, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4343",new CEffectProperty(51, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4334",new CEffectProperty(52, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("4344",new CEffectProperty(52, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("5111",new CEffectProperty(44, -1, 3, new Vector3(0,0,0),0,true));
			// "5111" and "5121" share first argument 44 but differ in the third, 3 against 0.5f.
			// Equal first arguments therefore do not imply equal entries.
			DamageFxtable.Add("5121",new CEffectProperty(44, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("5231",new CEffectProperty(46, -1, 3.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("5241",new CEffectProperty(46, -1, 3.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("5331",new CEffectProperty(44, -1, 0.5f, new Vector3(0,0,0),0,true));
			DamageFxtable.Add("5341",new CEffectProperty(44, -1, 0.5f, new Vector3(0,0,0),0,true));
			// The "b" entries from here on use the offset (0, 0.05f, 0), and their third argument
			// ranges from 3 to 10.
			DamageFxtable.Add("333b",new CEffectProperty(32, -1, 5, new Vector3(0,0.05f,0),0,false));	
			DamageFxtable.Add("334b",new CEffectProperty(33, -1, 10, new Vector3(0,0.05f,0),0,false));	
			
			DamageFxtable.Add("411b",new CEffectProperty(21, -1, 3, new Vector3(0,0.05f,0),0,false));	
			DamageFxtable.Add("412b",new CEffectProperty(21, -1, 3, new Vector3(0,0.05f,0),0,false));	
			DamageFxtable.Add("433b",new CEffectProperty(35, -1, 3, new Vector3(0,0.05f,0),0,false));	
			DamageFxtable.Add("434b",new CEffectProperty(36, -1, 3, new Vector3(0,0.05f,0),0,false));	
        }
		
		/// <summary>
		/// Fills the trail table. Next to three-character keys it has the one- and two-character
		/// keys "1" to "7" and "11". This is the only table where the fifth argument is nonzero: it
		/// is 1 for the 61x and 63x keys and 3 for "111", "1", "2" and "3".
		/// </summary>
		protected void SetTrailFXTable()
		{
			TrailFxtable.Add("211",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("212",new CEffectProperty(1, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("223",new CEffectProperty(2, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("224",new CEffectProperty(2, -1, -1, new Vector3(0,0,0),0,false));
			// "4" through "7" and "11" all pass the same arguments as "211". A trail lookup by any
			// of these keys returns equal settings.
			TrailFxtable.Add("4",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("5",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("6",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("7",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("11",new CEffectProperty(0, -1, -1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("611",new CEffectProperty(35, -1, -1, new Vector3(0,0,0),1,false));
			TrailFxtable.Add("612",new CEffectProperty(35, -1, -1, new Vector3(0,0,0),1,false));
			// "623" and "624" differ from "611" and "612": they pass third argument 1 and fifth
			// argument 0 instead of -1 and 1.
			TrailFxtable.Add("623",new CEffectProperty(6, -1, 1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("624",new CEffectProperty(7, -1, 1, new Vector3(0,0,0),0,false));
			TrailFxtable.Add("633",new CEffectProperty(35, -1, 0.5f, new Vector3(0,0,0),1,false));
			TrailFxtable.Add("634",new CEffectProperty(35, -1, 0.5f, new Vector3(0,0,0),1,false));
			TrailFxtable.Add("111",new CEffectProperty(20, -1, -1, new Vector3(0,0,0),3,false));
			TrailFxtable.Add("1",new CEffectProperty(24, -1, -1, new Vector3(0,0,0),3,false));
			TrailFxtable.Add("2",new CEffectProperty(25, -1, -1, new Vector3(0,0,0),3,false));
			TrailFxtable.Add("3",new CEffectProperty(26, -1, -1, new Vector3(0,0,0),3,false));
		}
		
		protected void SetExtraFXTable(){
		}
		
		/// <summary>
		/// Fills the unit attack table. Keys "10", "12", "13", "14", "16" and "18" are absent;
		/// "1010", "1012", "1013", "1014", "1016" and "1018" are present instead. Lookups must pass
		/// these exact strings.
		/// </summary>
		protected void SetUnitAttackFXTable(){
			UnitAttackFxtable.Add("4",new CEffectProperty(0, -1, -1, new Vector3(0,0,-0.30f),0,false));	
			UnitAttackFxtable.Add("5",new CEffectProperty(1, -1, 0.5f, new Vector3(0,0,0.1f),0,false));	
			UnitAttackFxtable.Add("6",new CEffectProperty(2, -1, -1, new Vector3(0,0,0.25f),0,false));	
			UnitAttackFxtable.Add("7",new CEffectProperty(3, -1, -1, new Vector3(0,0,0),0,false));
			UnitAttackFxtable.Add("8",new CEffectProperty(4, -1, 2, new Vector3(0,0,0),0,false));
			// This is the only entry in any table whose second argument is 0 rather than -1.
			UnitAttackFxtable.Add("9",new CEffectProperty(5, 0, 0.2f, new Vector3(0,0,0),0,false));		
			UnitAttackFxtable.Add("1010",new CEffectProperty(6, -1, -1, new Vector3(0,0,0),0,false));		
			UnitAttackFxtable.Add("11",new CEffectProperty(7, -1, -1, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("1012",new CEffectProperty(8, -1, 4, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("1013",new CEffectProperty(9, -1, 2, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("1014",new CEffectProperty(10, -1, 2, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("15",new CEffectProperty(11, -1, 4, new Vector3(0,0,0),0,false));	
			// "1016", "17", "1018" and "19" repeat the arguments of "1014" exactly.
			UnitAttackFxtable.Add("1016",new CEffectProperty(10, -1, 2, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("17",new CEffectProperty(10, -1, 2, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("1018",new CEffectProperty(10, -1, 2, new Vector3(0,0,0),0,false));	
			UnitAttackFxtable.Add("19",new CEffectProperty(10, -1, 2, new Vector3(0,0,0),0,false));	
		}
		
		/// <summary>
		/// Fills the unit die table. Many keys have plain, "d" and "b" forms, such as "19", "19d"
		/// and "19b". All three are separate entries, so the caller chooses one by the suffix it
		/// appends. Plain and "d" entries mostly pass 5 as the third argument; "b" entries pass -1.
		/// </summary>
		protected void SetUnitDieFXTable(){
			// "1d" is the only entry in this table with an offset whose x is nonzero, (5.3f,
			// -0.1f, 0).
			UnitDieFxtable.Add("1d",new CEffectProperty(0, -1, 5, new Vector3(5.3f,-0.1f,0),0,false));	
			UnitDieFxtable.Add("2d",new CEffectProperty(1, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("3d",new CEffectProperty(1, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("4d",new CEffectProperty(0, -1, 5, new Vector3(0,0,0),0,false));	
			// "1", "4" and "5" pass third argument 1, while the other plain keys here pass 5.
			UnitDieFxtable.Add("1",new CEffectProperty(2, -1, 1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("2",new CEffectProperty(3, -1, 5, new Vector3(0,0,0.1f),0,false));	
			UnitDieFxtable.Add("3",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("4",new CEffectProperty(2, -1, 1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("5",new CEffectProperty(2, -1, 1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("6",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("7",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("8",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("9",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1010",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("11",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1012",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1013",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1014",new CEffectProperty(3, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("15d",new CEffectProperty(7, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("15",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1016d",new CEffectProperty(9, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1016",new CEffectProperty(10, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("17d",new CEffectProperty(11, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("17",new CEffectProperty(12, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1018d",new CEffectProperty(13, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1018",new CEffectProperty(14, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("19d",new CEffectProperty(15, -1, 5, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("19",new CEffectProperty(16, -1, 5, new Vector3(0,0,0),0,false));									
			UnitDieFxtable.Add("9b",new CEffectProperty(17, -1, -1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1012b",new CEffectProperty(18, -1, -1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("1013b",new CEffectProperty(19, -1, -1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("17b",new CEffectProperty(20, -1, -1, new Vector3(0,0,0),0,false));	
			UnitDieFxtable.Add("19b",new CEffectProperty(21, -1, -1, new Vector3(0,0,0),0,false));	
		}
		
		/// <summary>
		/// Fills the unit hit table. Every entry passes third argument 5 and false as the last
		/// argument, and only "2" has a nonzero offset.
		/// </summary>
		protected void SetUnitHitFXTable(){
			UnitHitFxtable.Add("1",new CEffectProperty(0, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("2",new CEffectProperty(2, -1, 5, new Vector3(0,0,0.1f),0,false));	
			UnitHitFxtable.Add("3",new CEffectProperty(2, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("4",new CEffectProperty(0, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("5",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("6",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("7",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("8",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("9",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1010",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("11",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1012",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1013",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1014",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("15",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1016",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("17",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("1018",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitHitFxtable.Add("19",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
		}
		
		/// <summary>
		/// Holds the same keys with the same arguments as the unit hit table. The two tables still
		/// contain separate objects, so a change to one table's entry at run time does not reach
		/// the other.
		/// </summary>
		protected void SetUnitMoveFXTable(){
			UnitMoveFxtable.Add("1",new CEffectProperty(0, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("2",new CEffectProperty(2, -1, 5, new Vector3(0,0,0.1f),0,false));	
			UnitMoveFxtable.Add("3",new CEffectProperty(2, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("4",new CEffectProperty(0, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("5",new CEffectProperty(4, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("6",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("7",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("8",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("9",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1010",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("11",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1012",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1013",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1014",new CEffectProperty(6, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("15",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1016",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("17",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("1018",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
			UnitMoveFxtable.Add("19",new CEffectProperty(8, -1, 5, new Vector3(0,0,0),0,false));	
		}
		
		protected void SetTowerIntervalFXTable(){
		}		
}
