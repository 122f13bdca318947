// The start's scenes: what each scene the game loads holds of the game's own scripts, under the names,
// tags and types the code finds them by (read off src/; see /work/notes/scenes.md). No art: a model the
// code instantiates is a blank object carrying its script.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public static class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Opening_Scaleform", () => Creator("Opening") },
		{ "Title_Scaleform", () => Make("TitleScene", typeof(TitleScene)) },
		{ "Empty_Scaleform", () => Make("Empty", typeof(Empty)) },
		{ "Nothing", () => Make("UI_Scene_Nothing", typeof(UI_Scene_Nothing)) },
		{ "TowerFactory", TowerFactory },
		{ "UnitFactory", UnitFactory },
		{ "EffectFactory", EffectFactory },
		{ "PauseMenu_SF", () => Creator("PauseMenu") },
		{ "PurchaseWindow_SF", () => Make("PurchaseWindowCreator", typeof(PurchaseWindowCreator)) },
		{ "SpecialUpgrade_Scaleform", () => Creator("SpecialUpgrade") },
		{ "CrystalShop_SF", () => Creator("CrystalShop") },
		{ "Option_SF", () => Creator("Option") },
		{ "InfoMenu_SF", () => Creator("InfomationMenu") },
		{ "TowerInfo_SF", () => Creator("TowerInfo") },
		{ "EnemyInfo_SF", () => Creator("EnemyInfo") },
		{ "Ending_SF", () => { Creator("Ending"); Make("EndingControl", typeof(EndingControl)); } },
		{ "LogoMotionCFK", LogoMotionCFK },
		// "Title", "OptionMenu" and "Upsell" are the old UI's scenes: only a joystick Start button in the
		// ending, UIWorker's unused menu handlers and the ad build (ComponentSwitch.AdEnabled) load them.
	};

	static Scenes()
	{
		for (int map = 1; map <= 22; map++)
			table["Stage" + map.ToString("00")] = Stage;
	}

	/// <summary>The first scene: the main camera, the Scaleform camera and TempLogoControl.</summary>
	public static void Logo()
	{
		Log("Logo");
		MainCamera();
		Make("ScaleformCamera", typeof(ScaleformCamera)).tag = "ScaleFormCamera";
		Make("TempLogoControl", typeof(TempLogoControl));
		Activate();
	}

	/// <summary>EngineLoop.SceneLoader: builds the named scene.</summary>
	public static void Build(string name, bool additive)
	{
		Action build;
		if (!table.TryGetValue(name, out build))
		{
			Log(name + ": nothing of it is built");
			return;
		}
		Log(name);
		build();
		Activate();
	}

	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>As a scene loads: every object and field is in place before the first Awake.</summary>
	static void Activate()
	{
		foreach (GameObject g in roots)
			g.SetActive(true);
		roots.Clear();
	}

	static void Log(string what)
	{
		EngineLoop.Log("scene " + what);
	}

	/// <summary>A root object of the scene being built (woken by Activate).</summary>
	static GameObject Make(string name, params Type[] scripts)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		roots.Add(g);
		foreach (Type t in scripts)
			g.AddComponent(t);
		return g;
	}

	static void Creator(string swf)
	{
		Make("SWFCreator").AddComponent<SWFCreator>().SWF_FileName = swf;
	}

	static GameObject MainCamera()
	{
		GameObject cam = Make("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		return cam;
	}

	/// <summary>The maker's logo after the ending: a panel fading in and out, then a black one that loads the title.</summary>
	static void LogoMotionCFK()
	{
		MainCamera();
		LogoMotion logo = Make("Logo", typeof(MeshRenderer), typeof(LogoMotion)).GetComponent<LogoMotion>();
		logo.endTime = 3f;
		LogoMotion black = Make("BlackPanel", typeof(MeshRenderer), typeof(LogoMotion)).GetComponent<LogoMotion>();
		black.startTime = 3f;
		black.endTime = 4f;
		black.BlackPanel = true;
		black.lastOne = true;
	}

	// ---- a battle: StageNN (NN = GameContext.StageMapNum) ----
	static void Stage()
	{
		CMapTemplate map = new CMapTemplate();
		map.m_Filename = "/" + Application.loadedLevelName + "_00";
		map.LoadStage();
		GameObject cam = MainCamera();
		cam.transform.position = map.cameraPosition;
		cam.transform.rotation = map.cameraRotation;
		BattleFieldCamera view = cam.AddComponent<BattleFieldCamera>();
		view.weather_rain = Weather(cam, "weather_rain", "weather_rain_real2", out view.weather_rain_real2);
		view.weather_magnetic = Weather(cam, "weather_magnetic", "weather_magnetic_real1", out view.weather_magnetic_real1);
		view.weather_cloudy = Weather(cam, "weather_cloudy", "weather_cloudy_real1", out view.weather_cloudy_real1);
		cam.AddComponent<BloomAndLensFlares>();
		new GameObject("AudioListener").transform.parent = cam.transform;

		Make("MapFactory", typeof(CMapFactory)).tag = "MapFactory";
		Make("A*", typeof(AstarPath));
		PropFactory();
		foreach (Type t in new[] { typeof(CCoreHPBarEmitter), typeof(CUnitHPBarEmitter), typeof(CUnitShadowEmitter), typeof(CUnitShieldEmitter), typeof(CTowerbaseEmitter), typeof(CTowerWeatherIconEmitter) })
		{
			GameObject e = Make(t.Name, typeof(ParticleEmitter), typeof(ParticleRenderer), t);
			e.GetComponent<ParticleRenderer>().sharedMaterial = new Material((Shader)null);
			if (t == typeof(CTowerbaseEmitter))
				e.GetComponent<CTowerbaseEmitter>().alphaCurve = new AnimationCurve(new Keyframe(0f, 1f));
		}
		UIWorker worker = Make("UIWorker", typeof(UIWorker)).GetComponent<UIWorker>();
		GameObject range = Make("AttackRange");
		new GameObject("AttackRangeUI").transform.parent = range.transform;
		new GameObject("AttackRangeUI2").transform.parent = range.transform;
		Hud(worker);
		Make("BattleFieldMain", typeof(BattleFieldMain));
	}

	/// <summary>A weather effect of the battle camera (off until the weather comes) and its fading part.</summary>
	static Transform Weather(GameObject cam, string name, string fading, out Transform fade)
	{
		GameObject w = Child(cam, name);
		w.SetActive(false);
		GameObject f = Child(w, fading, typeof(MeshRenderer));
		f.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		fade = f.transform;
		return w.transform;
	}

	static void PropFactory()
	{
		CPropFactory f = Make("PropFactory", typeof(CPropFactory)).GetComponent<CPropFactory>();
		string[] names = { "CoreMain", "CoreSub", "CorePortal", "Prop0", "BasePlate", "Prop2", "Prop3", "Prop4", "Prop5", "Prop6", "LaserDirection", "Prop8", "BuildProp", "CoreBroken" };
		GameObject[] t = Templates(f.gameObject, names, null);
		for (int i = 0; i < 3; i++)
		{
			t[i].AddComponent<EffectSoundPlayer>();
			foreach (string n in new[] { "CORE_IDLE", "CORE_READY", "CORE_ATTACK", "CORE_BOOM", "CORE_HEAL", "CORE_DESTROY", "GATE_001", "GATE_002" })
				Sound(t[i], "SE_" + n);
			t[i].AddComponent<CoreBase>().brokenModel = t[13];
			t[i].AddComponent<BoxCollider>();
		}
		GameObject head = new GameObject("head");
		head.transform.parent = t[0].transform;
		head.AddComponent<Rotation>().TransformToRotate = head.transform;
		Clips(t[2].AddComponent<Animation>(), "02_down", "03_stand", "04_energy", "05_rotate");
		// the plate's clips time a build (PlateAnimation): "open" outlasts its 1.2 s wait and the
		// 1.25 s rebuild, "change" the old tower's 2.2 s fall, a 3 s wait and the rebuild
		Animation plate = t[4].AddComponent<Animation>();
		Clips(plate, "close");
		Clip(plate, "open", 2.5f);
		Clip(plate, "change", 4.5f);
		t[4].AddComponent<PlateAnimation>();
		f.m_CoreMainModels = t[0];
		f.m_CoreSubModels = t[1];
		f.m_CorePortalModel = t[2];
		f.m_PropModels = new GameObject[10];
		Array.Copy(t, 3, f.m_PropModels, 0, 10);
	}

	/// <summary>Animation clips of art not here: one second long unless the code times something by them.</summary>
	static void Clips(Animation a, params string[] names)
	{
		foreach (string n in names)
			Clip(a, n, 1f);
	}

	static void Clip(Animation a, string name, float length)
	{
		AnimationClip c = new AnimationClip();
		c.length = length;
		a.AddClip(c, name);
	}

	/// <summary>SF_UI: the HUD's script objects, bound to the HUD movies' clips by name (tag SF_Clip).</summary>
	static void Hud(UIWorker worker)
	{
		GameObject ui = Make("SF_UI");
		Child(ui, "InGameTextMsgMgr", typeof(InGameTextMsgMgr));
		Child(ui, "Clip_CoreHPState", typeof(Clip_CoreHPState)).tag = "SF_Clip";
		Child(ui, "Clip_WeatherInfo", typeof(UIClip), typeof(Clip_WeatherInfo)).tag = "SF_Clip";
		GameObject wave = Child(ui, "Clip_WaveInfo", typeof(Clip_WaveInfo));
		wave.tag = "SF_Clip";
		string[] kinds = { "bio_light", "bio_heavy", "mechanic_light", "mechanic_heavy", "air_light", "air_heavy", "boss", "mapchange" };
		Clip_WaveInfoUnitIcon[] icons = new Clip_WaveInfoUnitIcon[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			icons[i] = Child(wave, "WaveClip_" + kinds[i], typeof(Clip_WaveInfoUnitIcon)).GetComponent<Clip_WaveInfoUnitIcon>();
			icons[i].icon_clipName = "WaveIcon_" + kinds[i];
		}
		wave.GetComponent<Clip_WaveInfo>().icons = icons;
		Child(ui, "SpawnNavi", typeof(SpawnNavi));
		GameObject info = Child(ui, "Clip_TowerInfo", typeof(UIClip), typeof(Clip_TowerInfo));
		info.tag = "SF_Clip";
		Menu(ui, "Clip_ConstructionMenu", info, worker, 111, 211, 311, 411, 511, 611, 711, 811);
		Menu(ui, "Clip_ConstructionMenuDummy", info, worker, 0);
		Menu(ui, "Clip_SellTowerMenu", info, worker, 0);
		Menu(ui, "Clip_TowerDirectionMenu", info, worker, 100, 0);
		for (int family = 1; family <= 7; family++)
		{
			int f = family * 100;
			Menu(ui, "Clip_Upgrade0" + (f + 11), info, worker, f + 12, 0);
			Menu(ui, "Clip_Upgrade0" + (f + 12), info, worker, f + 23, f + 33, 0);
			Menu(ui, "Clip_Upgrade0" + (f + 23), info, worker, f + 24, 0);
			Menu(ui, "Clip_Upgrade0" + (f + 33), info, worker, f + 34, 0);
		}
	}

	static readonly Dictionary<int, string> builds = new Dictionary<int, string>
	{
		{ 111, "ConstructMelee" }, { 211, "ConstructGun" }, { 311, "ConstructFlame" }, { 411, "ConstructMortar" },
		{ 511, "ConstructMissile" }, { 611, "ConstructLaser" }, { 711, "ConstructEmp" }, { 811, "ConstructDummy" },
		{ 0, "SellTower" }, { 100, "SetAngleObject" },
	};

	/// <summary>A build menu: TowerConstructMenu over one button per tower id (its UIWorker method, its Flash clip).</summary>
	static void Menu(GameObject ui, string name, GameObject info, UIWorker worker, params int[] ids)
	{
		GameObject menu = Child(ui, name);
		foreach (int id in ids)
		{
			GameObject b = new GameObject("Button" + id.ToString("0000"));
			b.transform.parent = menu.transform;
			Clip_TowerBuildButton btn = b.AddComponent<Clip_TowerBuildButton>();
			btn.TowerID = id;
			btn.methodToInvoke = builds.ContainsKey(id) ? builds[id] : "UpgradeTo" + id.ToString("0000");
			btn.clipNameOfFlash = id == 0 ? "sell_btn" : "tower" + id.ToString("0000") + "_btn";
			btn.scriptWithMethodToInvoke = worker;
			btn.towerInfoObj = info;
			b.AddComponent<ConstructHelper>();
		}
		menu.AddComponent<TowerConstructMenu>();
	}

	/// <summary>A field the prefab sets that the script keeps non-public ([SerializeField]).</summary>
	static void Set(object script, string field, object value)
	{
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(script, value);
				return;
			}
		}
	}

	static GameObject Child(GameObject parent, string name, params Type[] scripts)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in scripts)
			g.AddComponent(t);
		return g;
	}

	// ---- Resources that are art (EngineLoop.AssetBuilder): blank prefabs with the game's scripts they carry ----
	public static UnityEngine.Object Asset(string path, GameObject blank)
	{
		(Type script, string movie, string clip, string plate) card;
		if (cards.TryGetValue(path, out card))
			Card(blank, path, card.script, card.movie, card.clip, card.plate);
		if (path.StartsWith("BGM/") || path.StartsWith("Voice/"))
			return Clip(blank.name);
		if (path == "UISound")
		{
			blank.AddComponent<EffectSoundPlayer>();
			foreach (string n in Enum.GetNames(typeof(EffectSoundPlayer.UI_SOUND)))
				Sound(blank, "SE_UI_" + n);
			foreach (string n in Enum.GetNames(typeof(EffectSoundPlayer.eCARD_SOUND)))
				Sound(blank, "SE_Card_" + n);
		}
		if (path.StartsWith("Map/"))
		{
			CMapTemplate map = new CMapTemplate();
			map.m_Filename = path.Substring(3);
			map.LoadStage();
			blank.AddComponent<MeshFilter>().mesh = map.BuildMesh();
		}
		if (path.EndsWith("_Camera"))
		{
			CMapTemplate area = new CMapTemplate();
			area.m_Filename = "/" + blank.name.Replace("_Camera", "_00");
			area.LoadStage();
			blank.AddComponent<MeshCollider>().sharedMesh = area.BuildMesh();
		}
		if (path == "TutorInfoArrow")
		{
			HudClip(blank, path);
			blank.AddComponent<TutorInfoArrow>();
		}
		if (path == "DeathEffects")
		{
			GameObject[] fx = new GameObject[13];
			for (int i = 0; i < fx.Length; i++)
			{
				fx[i] = (GameObject)Resources.Load(path + "/fx" + i);
				fx[i].AddComponent<ParticleTimer>();
			}
			blank.AddComponent<UnitDeathEffectControl>().DeathEffects = fx;
		}
		if (path == "BuildingDamageFXControl")
			blank.AddComponent<BuildingDamageFXControl>().BDDamageFXs = new[] { (GameObject)Resources.Load(path + "/melee"), (GameObject)Resources.Load(path + "/shoot") };
		if (path == "EtherAtkTargetPos")
		{
			HudClip(blank, path);
			blank.AddComponent<EtherAtkTargetPos>();
		}
		if (path == "BulletEther")
		{
			blank.AddComponent<BulletEtherAttack>();
			Sounds(blank, "SE_CORE_BOOM");
		}
		if (path == "EnviFX/fx_TelePort")
			blank.AddComponent<AudioSource>();
		if (path.StartsWith("NaviClip_") && !path.Contains("/"))
		{
			HudClip(blank, path);
			blank.AddComponent<SpawnBody_SF>();
			blank.AddComponent<SpawnTimer_SF>();
			GameObject arrow = (GameObject)Resources.Load(path + "/arrow");
			arrow.transform.parent = blank.transform;
			HudClip(arrow, "NaviArrow");
			arrow.AddComponent<SpawnArrow_SF>();
		}
		// a cruiser over a start base (Cruise_StageNN_KK): each copy arrives (its default clip, played as it
		// is made), idles (looping) and leaves, with the sound player its CruiseAnimation finds
		if (path.StartsWith("Cruise_"))
		{
			Animation cruise = blank.AddComponent<Animation>();
			foreach (string n in new[] { "Arrive", "Idle", "Leave" })
			{
				Clip(cruise, n, 1f);
				cruise.GetClip(n).name = n;
			}
			cruise["Idle"].wrapMode = WrapMode.Loop;
			cruise.clip = cruise.GetClip("Arrive");
			cruise.playAutomatically = true;
			Sounds(blank, "SE_CRUISER_MOVE", "SE_CRUISER_IDLE");
			blank.AddComponent<CruiseAnimation>();
		}
		return blank;
	}

	/// <summary>
	/// The card shop's and crystal shop's prefabs: a viewer with its script; a plate, the UIClip of the clip
	/// its screen registers under that key; a card, a UIClip attaching its symbol under that key (or the one
	/// the code gives), placed from its plate prefab (parentObj).
	/// </summary>
	static readonly Dictionary<string, (Type script, string movie, string clip, string plate)> cards = new Dictionary<string, (Type, string, string, string)>
	{
		{ "CardResultViewer", (typeof(CardResultViewer), null, null, null) },
		{ "CardEquipSlotViewer", (typeof(CardEquipSlotViewer), null, null, null) },
		{ "CardCompoundViewer", (typeof(CardCompViewer), null, null, null) },
		{ "CardClip_ShopBasePlate", (typeof(Clip_ShopCardBasePlate), "SpecialUpgrade", "EmptyBase", null) },
		{ "CardClip_BuyBasePlate", (typeof(Clip_BuyCardBasePlate), "SpecialUpgrade", "EmptyBuyBase", null) },
		{ "CardClip_InvenBaseEquipPlate", (typeof(Clip_InvenCardBasePlate), "SpecialUpgrade", "EmptyInvenEquipBase", null) },
		{ "CardClip_InvenBaseCompPlate", (typeof(Clip_InvenCardBasePlate), "SpecialUpgrade", "EmptyInvenCompBase", null) },
		{ "CardClip_InvenBaseSellPlate", (typeof(Clip_InvenCardBasePlate), "SpecialUpgrade", "EmptyInvenSellBase", null) },
		{ "CardClip_PackageCard", (typeof(Clip_PackageCard), "SpecialUpgrade", "EmptyBase", "CardClip_ShopBasePlate") },
		{ "CardClip_BackfaceCard", (typeof(Clip_BackfaceCard), "SpecialUpgrade", "EmptyBuyBase", "CardClip_BuyBasePlate") },
		{ "CardClip_FrontfaceCard", (typeof(Clip_FrontfaceCard), "SpecialUpgrade", "", "CardClip_InvenBaseEquipPlate") },
		{ "CardClip_ViewSlotCard", (typeof(Clip_FrontfaceCard), "SpecialUpgrade", "", null) },
		{ "CrystalShopBasePlate", (typeof(CrystalShopBasePlate), "CrystalShop", "emptypoint", null) },
		{ "CrystalShopGoodsCard", (typeof(CrystalShopGoodsCard), "CrystalShop", "emptypoint", "CrystalShopBasePlate") },
	};

	static void Card(GameObject blank, string path, Type script, string movie, string clip, string plate)
	{
		UIClip c = blank.AddComponent(script) as UIClip;
		if (c == null)
			return;
		c.flashFileName = movie;
		c.defaultShow = true;
		c.attachClip = c is Clip_Card;
		if (c.attachClip)
			c.parentClipName = clip;
		c.flashClipName = c.attachClip ? path : clip;
		if (plate != null)
			((Clip_Card)c).parentObj = (GameObject)Resources.Load(plate);
	}

	/// <summary>A UIClip that attaches its Flash symbol under the HUD movie's root clip.</summary>
	static UIClip HudClip(GameObject g, string symbol)
	{
		UIClip c = g.AddComponent<UIClip>();
		c.flashFileName = SWF_UI_Broker.SWF_INGAMEHUD_UI;
		c.attachClip = true;
		c.parentClipName = "root";
		c.flashClipName = symbol;
		c.defaultShow = true;
		return c;
	}

	static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		c.length = 1f;
		return c;
	}

	static void Sound(GameObject g, string clip)
	{
		AudioSource s = g.AddComponent<AudioSource>();
		s.playOnAwake = false;
		s.clip = Clip(clip);
	}

	// ---- factories (additive, kept) ----
	static readonly string[] towerIds = { "0111", "0112", "0123", "0124", "0133", "0134", "0211", "0212", "0223", "0224", "0233", "0234",
		"0311", "0312", "0323", "0324", "0333", "0334", "0411", "0412", "0423", "0424", "0433", "0434", "0511", "0512", "0523", "0524",
		"0533", "0534", "0611", "0612", "0623", "0624", "0633", "0634", "0711", "0712", "0723", "0724", "0733", "0734", "0811" };
	static readonly Type[] towerScripts = { typeof(TowerMele), typeof(TowerMele), typeof(TowerOctopus), typeof(TowerOctopus), typeof(TowerMele), typeof(TowerMele),
		typeof(TowerNormal), typeof(TowerNormal), typeof(TowerNormal), typeof(TowerNormal), typeof(TowerRailgun), typeof(TowerRailgun),
		typeof(TowerFlame), typeof(TowerFlame), typeof(TowerFlame), typeof(TowerFlame), typeof(TowerFlameBall), typeof(TowerFlameBall),
		typeof(TowerMortarCannon), typeof(TowerMortarCannon), typeof(TowerMortarLead), typeof(TowerMortarLeadLV4), typeof(TowerMortarChild), typeof(TowerMortarChild),
		typeof(TowerMissileSmallLV1), typeof(TowerMissileSmallLV2), typeof(TowerMissileAirMineLV3), typeof(TowerMissileAirMineLV4), typeof(TowerMissileMultyLv3), typeof(TowerMissileMultyLv4),
		typeof(TowerNormal), typeof(TowerNormal), typeof(TowerLaserEnergy), typeof(TowerLaserEnergyLV4), typeof(TowerLaserWing), typeof(TowerLaserWing),
		typeof(TowerEmp), typeof(TowerEmpSlow), typeof(TowerEmpPowerUp), typeof(TowerEmpPowerUp), typeof(TowerEmpAttackSpeed), typeof(TowerEmpAttackSpeed),
		typeof(TowerSuicide) };

	/// <summary>The shell each launcher fires (its bulletObject): the bullet script its code looks up.</summary>
	static readonly Dictionary<Type, Type> shells = new Dictionary<Type, Type>
	{
		{ typeof(TowerMissileSmallLV1), typeof(BulletMissile) }, { typeof(TowerMissileSmallLV2), typeof(BulletMissile) },
		{ typeof(TowerMissileMultyLv3), typeof(BulletMissile) }, { typeof(TowerMissileMultyLv4), typeof(BulletMissile) },
		{ typeof(TowerMissileAirMineLV3), typeof(BulletMissileAirMine) }, { typeof(TowerMissileAirMineLV4), typeof(BulletMissileAirMine) },
		{ typeof(TowerMortarCannon), typeof(BulletMortarCannon) }, { typeof(TowerMortarLead), typeof(BulletMortarLead) },
		{ typeof(TowerMortarLeadLV4), typeof(BulletMortarLead) }, { typeof(TowerMortarChild), typeof(BulletMortarChild) },
	};

	static void TowerFactory()
	{
		GameObject f = Make("TowerFactory");
		f.tag = "TowerFactory";
		GameObject[] t = Templates(f, towerIds, null);
		Dictionary<Type, GameObject> bullets = Shells(f);
		for (int i = 0; i < t.Length; i++)
		{
			Component tower = Tower(t[i], towerScripts[i]);
			if (shells.ContainsKey(towerScripts[i]))
				Set(tower, "bulletObject", bullets[shells[towerScripts[i]]]);
		}
		f.AddComponent<CTowerFactory>().Tower = t;
	}

	/// <summary>
	/// The shells, with the parts, clips and sound player (a child: it stays behind as the shell
	/// is reused) their scripts look up; the cluster shell's body, its small shells and its effects.
	/// </summary>
	static Dictionary<Type, GameObject> Shells(GameObject f)
	{
		Dictionary<Type, GameObject> b = new Dictionary<Type, GameObject>();
		Type[] types = { typeof(BulletMissile), typeof(BulletMissileAirMine), typeof(BulletMortarCannon), typeof(BulletMortarLead), typeof(BulletMortarChild) };
		GameObject[] t = Templates(f, Array.ConvertAll(types, s => s.Name), types);
		for (int i = 0; i < t.Length; i++)
			b[types[i]] = t[i];
		b[typeof(BulletMissile)].AddComponent<SphereCollider>().isTrigger = true;
		Sounds(b[typeof(BulletMissile)], "SE_MISSILE_BOOM");
		GameObject mine = b[typeof(BulletMissileAirMine)];
		mine.AddComponent<SphereCollider>().isTrigger = true;
		Clips(mine.AddComponent<Animation>(), "ani0");
		Sounds(mine, "SE_AIR_ATTACK1", "SE_AIR_ATTACK2");
		GameObject mortar = b[typeof(BulletMortarCannon)];
		Child(mortar, "fx_trail_line_moter_01", typeof(TrailRenderer));
		List<string> booms = new List<string>();
		foreach (KeyValuePair<string, string> s in GameContext.GetInstance.soundManager.towerData)
			if (s.Key.EndsWith("_" + (int)EffectSoundPlayer.TOWER_STATE.EXPLOSION))
				booms.Add(s.Value);
		Sounds(mortar, booms.ToArray());
		GameObject lead = b[typeof(BulletMortarLead)];
		Clips(lead.AddComponent<Animation>(), "ani0");
		Child(lead, "fx_cannon_02_fire_cir", typeof(ParticleEmitter));
		Child(lead, "fx_trail_line_Guided");
		Sounds(lead, "SE_MISSILE_BOOM");
		BulletMortarChild cluster = b[typeof(BulletMortarChild)].GetComponent<BulletMortarChild>();
		cluster.m_DefaultBullet = Child(cluster.gameObject, "bullet");
		cluster.m_SmallBullets = new GameObject[4];
		for (int i = 0; i < cluster.m_SmallBullets.Length; i++)
			cluster.m_SmallBullets[i] = Child(cluster.gameObject, "small" + i);
		GameObject[] fx = Blanks(f, "ClusterEffect", 3);
		cluster.StartEffect = fx[0];
		cluster.TopEffect = fx[1];
		cluster.ExplosionEffect = fx[2];
		Sounds(cluster.gameObject);
		return b;
	}

	/// <summary>A sound player on a child, with its clips.</summary>
	static void Sounds(GameObject g, params string[] clips)
	{
		GameObject player = Child(g, "sound", typeof(EffectSoundPlayer));
		foreach (string c in clips)
			Sound(player, c);
	}

	/// <summary>
	/// A tower model: the root (named by its id, with its sound player) holds the tower script on a
	/// child with its observe trigger, the "base" and turning "rotate_y" parts, the range ring, the
	/// shield walls, and the collider that enemies find it by (layer TowerRange2).
	/// </summary>
	static Component Tower(GameObject root, Type script)
	{
		root.AddComponent<EffectSoundPlayer>();
		foreach (string clip in new List<string>(GameContext.GetInstance.soundManager.towerData.Values) { "BG_TOWERBASE_UP", "BG_TOWERBASE_DOWN", "BG_TOWERBASE_UPGRADE", "BG_BARRICADE_DOWN", "SE_TOWER_DESTROYED" })
			Sound(root, clip);
		GameObject tower = Child(root, "tower");
		tower.AddComponent<SphereCollider>().isTrigger = true;
		Component c = tower.AddComponent(script);
		Child(root, "base", typeof(MeshRenderer));
		GameObject head = Child(root, "rotate_y", typeof(MeshRenderer), typeof(TurretRotation));
		foreach (string gun in new[] { "R_gun_effect", "L_gun_effect", "R_gun_effect1", "L_gun_effect1", "R_gun_effect2", "L_gun_effect2", "R_gun_effect3", "L_gun_effect3" })
			Child(head, gun);
		// the attack effect: a railgun shoots from between it and the tower, a mortar's shells start at it
		if (typeof(TowerLaserEnergy).IsAssignableFrom(script) || script == typeof(TowerRailgun) || script == typeof(TowerMortarCannon))
			Child(head, "fx", typeof(TowerAttackFX));
		// a beam tower's beams: a trigger scaled along z to the range (its parent)
		if (typeof(TowerLaserEnergy).IsAssignableFrom(script))
		{
			for (int i = script == typeof(TowerLaserEnergyLV4) ? 2 : 1; i > 0; i--)
				Child(Child(root, "beam" + i), "laser", typeof(BoxCollider), typeof(LaserEnergy)).GetComponent<BoxCollider>().isTrigger = true;
		}
		// a flame tower's flame: a trigger reaching forward from the nozzle, its holder stretched to the range
		if (script == typeof(TowerFlame))
		{
			Child(head, "EmitPosition");
			BoxCollider flame = Child(Child(root, "flame"), "fire", typeof(BoxCollider), typeof(BulletFlame)).GetComponent<BoxCollider>();
			flame.isTrigger = true;
			flame.center = new Vector3(0f, 0f, 0.5f);
		}
		// a flame mortar's fire: a trigger around the tower, its holder stretched along z to the range (a
		// sphere takes its largest scale, so the fire covers the range all round)
		if (script == typeof(TowerFlameBall))
		{
			SphereCollider fire = Child(Child(head, "fireball"), "fire", typeof(SphereCollider), typeof(FrameEnergy)).GetComponent<SphereCollider>();
			fire.isTrigger = true;
			fire.radius = 1f;
		}
		Child(root, "AttackRangeUI");
		GameObject shield = Child(root, "Shield");
		foreach (string side in new[] { "Shield_Front", "Shield_Back", "Shield_Right", "Shield_Left" })
			Child(shield, side);
		GameObject body = Child(root, "collider", typeof(BoxCollider), typeof(TowerCollider));
		body.layer = LayerMask.NameToLayer("TowerRange2");
		return c;
	}

	static readonly string[] unitIds = { "1", "5", "1010", "100", "1100" };
	static readonly Type[] unitScripts = { typeof(UnitWalking), typeof(UnitWalking), typeof(UnitFlying), typeof(UnitWalkingArrowUI), typeof(UnitFlyingArrowUI) };

	/// <summary>
	/// Unit models: a walker moves by Seeker and UnitwalkingMover; each has its body collider on UnitNavi
	/// holding the point towers aim at. The path arrows (100, 1100) carry no range; the walking one moves by
	/// UIArrowMover, and DrawNaviLine (on a child, which goes once the line is drawn) draws its path.
	/// </summary>
	static void UnitFactory()
	{
		GameObject f = Make("UnitFactory");
		f.tag = "UnitFactory";
		GameObject[] t = Templates(f, unitIds, null);
		GameObject[] rewards = Blanks(f, "Reward", 3);
		for (int i = 0; i < t.Length; i++)
		{
			bool arrow = unitScripts[i] == typeof(UnitWalkingArrowUI) || unitScripts[i] == typeof(UnitFlyingArrowUI);
			if (typeof(UnitWalking).IsAssignableFrom(unitScripts[i]))
			{
				t[i].AddComponent<Seeker>();
				t[i].AddComponent(arrow ? typeof(UIArrowMover) : typeof(UnitwalkingMover));
			}
			if (unitScripts[i] == typeof(UnitWalkingArrowUI))
				Child(t[i], "line", typeof(DrawNaviLine)).GetComponent<DrawNaviLine>().mover = t[i].GetComponent<UIArrowMover>();
			Clips(t[i].AddComponent<Animation>(), "spawn", "move", "attack", "die");
			t[i].AddComponent<EffectSoundPlayer>();
			foreach (string clip in new List<string>(GameContext.GetInstance.soundManager.unitData.Values) { "SE_BIO_KILL", "SE_MECHA_KILL" })
				Sound(t[i], clip);
			// the body: 0.4 wide, from the feet (which the units' crowding looks for) to twice the aim point
			BoxCollider body = t[i].AddComponent<BoxCollider>();
			t[i].layer = LayerMask.NameToLayer("UnitNavi");
			UnitBase unit = (UnitBase)t[i].AddComponent(unitScripts[i]);
			body.center = Vector3.up * unit.centerHeight;
			body.size = new Vector3(0.4f, 2f * unit.centerHeight, 0.4f);
			if (unit is UnitWalking)
				for (int r = 0; r < 3; r++)
					Set(unit, "rewardObject" + (r + 1), rewards[r]);
			if (arrow)
				continue;
			GameObject range = Child(t[i], "range", typeof(SphereCollider), typeof(UnitWalking).IsAssignableFrom(unitScripts[i]) ? typeof(UnitRangeWalking) : typeof(UnitRange));
			range.GetComponent<SphereCollider>().isTrigger = true;
		}
		f.AddComponent<CUnitFactory>().m_UnitModel = t;
	}

	static void EffectFactory()
	{
		GameObject f = Make("EffectFactory");
		f.tag = "EffectFactory";
		CEffectFactory e = f.AddComponent<CEffectFactory>();
		e.m_TowerEffects = Blanks(f, "TowerEffect", 35);
		e.m_UnitDamageEffects = Blanks(f, "UnitDamageEffect", 56);
		e.m_TrailEffects = Blanks(f, "TrailEffect", 36);
		e.m_ExtraEffects = Blanks(f, "ExtraEffect", 0);
		e.m_UnitAttackEffects = Blanks(f, "UnitAttackEffect", 12);
		e.m_UnitDieEffects = Blanks(f, "UnitDieEffect", 22);
		e.m_UnitHitEffects = Blanks(f, "UnitHitEffect", 9);
		e.m_UnitMoveEffects = Blanks(f, "UnitMoveEffect", 9);
		e.m_IntervalPlayEffects = Blanks(f, "IntervalEffect", 0);
	}

	/// <summary>
	/// Templates (prefabs), one per name with its script (none when scripts is null), under an inactive
	/// holder of the owner: they get no messages, and a copy (a root) is active.
	/// </summary>
	static GameObject[] Templates(GameObject owner, string[] names, Type[] scripts)
	{
		GameObject holder = new GameObject("templates");
		holder.SetActive(false);
		holder.transform.parent = owner.transform;
		GameObject[] t = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			t[i] = new GameObject(names[i]);
			t[i].transform.parent = holder.transform;
			if (scripts != null)
				t[i].AddComponent(scripts[i]);
		}
		return t;
	}

	static GameObject[] Blanks(GameObject owner, string name, int count)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
			names[i] = name + i;
		return Templates(owner, names, null);
	}
}
