/*
 * Binds the in-game tower build, sell, direction and upgrade menus to their Scaleform clips and
 * decides which one is shown. The registration callback makes the menu clip visible and passes
 * each level's child clip to SetTowerObjectsFromFlashClip. That method links the buttons under a
 * named scene root and stores the root, hidden, in constructionMenuList.
 * RequestToggleTowerBuildMenu picks a root from the build place and tower id, updates the info
 * panel and shows it, while TurnOff hides it and resets the range displays. Button callbacks
 * forward a tower id to the TowerConstructMenu on the shown root.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_TowerBuild : Movie
{
	/// <summary>
	/// Root names must equal GameObject names in the scene, because roots are found with
	/// GameObject.Find and later matched by name in constructionMenuList.
	/// </summary>
	public const string Str_MenuObj_Default	= "Clip_ConstructionMenu";
	public const string Str_MenuObj_Dummy	= "Clip_ConstructionMenuDummy";
	
	public const string Str_MenuObj_Sell	= "Clip_SellTowerMenu";
	public const string Str_MenuObj_Dir		= "Clip_TowerDirectionMenu";
	
	/// <summary>
	/// Upgrade root names are Clip_Upgrade0 plus the id of the tower being upgraded, the same
	/// string RequestToggleTowerBuildMenu builds; tower 212 opens Clip_Upgrade0212.
	/// </summary>
	public const string Str_MenuObj_Up111	= "Clip_Upgrade0111";
	public const string Str_MenuObj_Up112	= "Clip_Upgrade0112";
	public const string Str_MenuObj_Up123	= "Clip_Upgrade0123";
	public const string Str_MenuObj_Up133	= "Clip_Upgrade0133";
	public const string Str_MenuObj_Up211	= "Clip_Upgrade0211";
	public const string Str_MenuObj_Up212	= "Clip_Upgrade0212";
	public const string Str_MenuObj_Up223	= "Clip_Upgrade0223";
	public const string Str_MenuObj_Up233	= "Clip_Upgrade0233";
	public const string Str_MenuObj_Up311	= "Clip_Upgrade0311";
	public const string Str_MenuObj_Up312	= "Clip_Upgrade0312";
	public const string Str_MenuObj_Up323	= "Clip_Upgrade0323";
	public const string Str_MenuObj_Up333	= "Clip_Upgrade0333";
	public const string Str_MenuObj_Up411	= "Clip_Upgrade0411";
	public const string Str_MenuObj_Up412	= "Clip_Upgrade0412";
	public const string Str_MenuObj_Up423	= "Clip_Upgrade0423";
	public const string Str_MenuObj_Up433	= "Clip_Upgrade0433";
	public const string Str_MenuObj_Up511	= "Clip_Upgrade0511";
	public const string Str_MenuObj_Up512	= "Clip_Upgrade0512";
	public const string Str_MenuObj_Up523	= "Clip_Upgrade0523";
	public const string Str_MenuObj_Up533	= "Clip_Upgrade0533";
	public const string Str_MenuObj_Up611	= "Clip_Upgrade0611";
	public const string Str_MenuObj_Up612	= "Clip_Upgrade0612";
	public const string Str_MenuObj_Up623	= "Clip_Upgrade0623";
	public const string Str_MenuObj_Up633	= "Clip_Upgrade0633";
	public const string Str_MenuObj_Up711	= "Clip_Upgrade0711";
	public const string Str_MenuObj_Up712	= "Clip_Upgrade0712";
	public const string Str_MenuObj_Up723	= "Clip_Upgrade0723";
	public const string Str_MenuObj_Up733	= "Clip_Upgrade0733";
	
	
	/// <summary>
	/// Every registered menu root, searched by name; roots are only added, never removed.
	/// </summary>
	List<GameObject> constructionMenuList	= new List<GameObject>();

	/// <summary>
	/// Build place whose menu is open, or -1 when none; read through TargetBaseIndex.
	/// </summary>
	int previousBuildPlaceIndex	= -1;

	/// <summary>
	/// Root currently shown, or null after TurnOff.
	/// </summary>
	GameObject actived_constructionMenu;
	
	Clip_TowerInfo towerBuildInfo;
	
	public UI_Scene_TowerBuild(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp) {}
	/// <summary>
	/// GameObject.Find returns only active objects, so each root must be active in the scene when
	/// this runs. The root is deactivated at the end, so a second call with the same name would
	/// find nothing. GetComponentsInChildren without includeInactive likewise returns only buttons
	/// on active objects.
	/// </summary>
	private void SetTowerObjectsFromFlashClip(Value flashValue, string rootObjName)
	{
		GameObject rootObj				= GameObject.Find(rootObjName);
		Clip_TowerBuildButton[] objs	= rootObj.GetComponentsInChildren<Clip_TowerBuildButton>();

		foreach (Clip_TowerBuildButton obj in objs)
		{
			Value member = flashValue.GetMember(obj.clipNameOfFlash);
			obj.InitClip(member);
			obj.gameObject.active = false;
		}
		
		// Buttons and root start hidden; RequestToggleTowerBuildMenu shows them with
		// SetActiveRecursively.
		rootObj.active = false;
		constructionMenuList.Add(rootObj);
	}

	public void OnRegisterTowerMenuCallback(Value flashValue)
	{
		// The whole menu clip is made visible once; after this, the code here only toggles the
		// Unity roots.
		SFDisplayInfo dInfo	= flashValue.GetDisplayInfo();
		dInfo.Visible		= true;
		flashValue.SetDisplayInfo(dInfo);
		
		// Each level clip serves several roots. tower_menu holds the build, dummy and sell menus,
		// and level2 holds the upgrades of towers ending in 11. Level3 holds those ending in 12,
		// and level4 those ending in 23 and 33 plus the direction menu.
		Value member = flashValue.GetMember("tower_menu");
		SetTowerMenuLV1(member);
		
		member = flashValue.GetMember("tower_menu_level2");
		SetTowerMenuLV2(member);

		member = flashValue.GetMember("tower_menu_level3");
		SetTowerMenuLV3(member);
		
		member = flashValue.GetMember("tower_menu_level4");
		SetTowerMenuLV4(member);
	}

	public void SetTowerMenuLV1(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Default);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Dummy);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Sell);
	}
	public void SetTowerMenuLV2(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up111);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up211);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up311);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up411);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up511);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up611);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up711);
	}
	public void SetTowerMenuLV3(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up112);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up212);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up312);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up412);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up512);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up612);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up712);
	}
	public void SetTowerMenuLV4(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up123);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up223);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up323);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up423);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up523);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up623);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up723);

		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up133);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up233);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up333);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up433);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up533);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up633);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up733);
		
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Dir);
	}

	public void OnRegisterTower_infoCallback(Value flashValue)
	{
		// FindGameObjectsWithTag returns only active objects. Only the first one named
		// Clip_TowerInfo is bound, and if none is found towerBuildInfo stays null.
		GameObject[] sfClips	= GameObject.FindGameObjectsWithTag("SF_Clip");
		
		foreach (GameObject sfClip in sfClips)
		{
			if (sfClip.name == "Clip_TowerInfo") {
				UIClip uiClip		= sfClip.GetComponent<UIClip>();
				uiClip.flashclip	= flashValue;
	
				towerBuildInfo		= sfClip.GetComponent<Clip_TowerInfo>();
				break;
			}
		}
	}
	
	//connect UI button
	public void onTouchTowerBuildMenu(int towerID)
	{
		// Unity's object truth test is false for null or destroyed objects, so a touch is dropped
		// when no menu is shown or its root has no TowerConstructMenu.
		if (actived_constructionMenu) {
			TowerConstructMenu towerMenu	= actived_constructionMenu.GetComponent<TowerConstructMenu>();
			if (towerMenu) {
				towerMenu.OnTouch(towerID);
			}
		}
	}
	
	//Sword
	public void onTouchSword()				{	onTouchTowerBuildMenu(111);}
	//Submachine
	public void onTouchSubmachine()			{	onTouchTowerBuildMenu(211);}
	//Flame
	public void onTouchFlame()				{	onTouchTowerBuildMenu(311);}
	//Laser
	public void onTouchLaser()				{	onTouchTowerBuildMenu(611);}
	//Barricade
	public void onTouchBarricade()			{	onTouchTowerBuildMenu(811);}
	//Anti-Air
	public void onTouchAntiAir()			{	onTouchTowerBuildMenu(511);}
	//Mortar
	public void onTouchMortar()				{	onTouchTowerBuildMenu(411);}
	//Slow
	public void onTouchSlow()				{	onTouchTowerBuildMenu(711);}
	//Salvage
	public void onTouchSalvage()			{	onTouchTowerBuildMenu(0);}

	// Lv1 - Lv2
	//Electric-Sword
	public void onTouchElectric_sword()		{	onTouchTowerBuildMenu(112);}
	//Machine
	public void onTouchMachine()			{	onTouchTowerBuildMenu(212);}
	//Long_Flame
	public void onTouchLong_flame()			{	onTouchTowerBuildMenu(312);}
	//Twin_Laser
	public void onTouchTwin_Laser()			{	onTouchTowerBuildMenu(612);}
	//Air_MissileII
	public void onTouchAir_missileII()		{	onTouchTowerBuildMenu(512);}
	//Long_Mortar
	public void onTouchLong_mortar()		{	onTouchTowerBuildMenu(412);}
	//Slow_II
	public void onTouchSlowII()				{	onTouchTowerBuildMenu(712);}

	
	// Lv2 - Lv3
	//Oxtopus
	public void onTouchOxtopus()			{	onTouchTowerBuildMenu(123);}
	//Vulcan
	public void onTouchVulcan()				{	onTouchTowerBuildMenu(223);}
	//Napalm
	public void onTouchNapalm()				{	onTouchTowerBuildMenu(323);}
	//Laser_beam
	public void onTouchLaser_beam()			{	onTouchTowerBuildMenu(623);}
	//Quad_airmine
	public void onTouchQuad_airmine()		{	onTouchTowerBuildMenu(523);}
	//Ground_missile
	public void onTouchGround_missile()		{	onTouchTowerBuildMenu(423);}
	//Damage_boost
	public void onTouchDamage_boost()		{	onTouchTowerBuildMenu(723);}
	
	
	//Hammer
	public void onTouchHammer()				{	onTouchTowerBuildMenu(133);}
	//Railgun
	public void onTouchRailgun()			{	onTouchTowerBuildMenu(233);}
	//Flame Mortar
	public void onTouchFlame_mortar()		{	onTouchTowerBuildMenu(333);}
	//Chain Shock
	public void onTouchChain_shock()		{	onTouchTowerBuildMenu(633);}
	//Air_MissileIII
	public void onTouchAir_missileIII()		{	onTouchTowerBuildMenu(533);}
	//Cluster
	public void onTouchCluster()			{	onTouchTowerBuildMenu(433);}
	//Speed_boost
	public void onTouchSpeed_boost()		{	onTouchTowerBuildMenu(733);}
	
	// Lv3 - Lv4
	//ElectricOctopus
	public void onTouchElectric_octopus()	{	onTouchTowerBuildMenu(124);}
	//Twinvulcan
	public void onTouchTwinvulcan()			{	onTouchTowerBuildMenu(224);}
	//DeadlyNapalm
	public void onTouchDeadly_napalm()		{	onTouchTowerBuildMenu(324);}
	//EnergyBeam
	public void onTouchEnergy_beam()		{	onTouchTowerBuildMenu(624);}
	//Hexa_airmine
	public void onTouchHexa_airmine()		{	onTouchTowerBuildMenu(524);}
	//Ground_missileII
	public void onTouchGround_missileII()	{	onTouchTowerBuildMenu(424);}
	//Damage_boostII
	public void onTouchDamage_boostII()		{	onTouchTowerBuildMenu(724);}
	//Rotate
	public void onTouchRotate()				{	onTouchTowerBuildMenu(100);}
	
	// Lv4 - Lv5
	//Electric_Hammer
	public void onTouchElectric_hammer()	{	onTouchTowerBuildMenu(134);}
	//Railcannon
	public void onTouchRailcannon()			{	onTouchTowerBuildMenu(234);}
	//Blaze Mortar
	public void onBlaze_mortar()			{	onTouchTowerBuildMenu(334);}
	//Chain_Thunder
	public void onTouchChain_thunder()		{	onTouchTowerBuildMenu(634);}
	//Air_MissileIV
	public void onTouchAir_missileIV()		{	onTouchTowerBuildMenu(534);}
	//Massive_Cluster
	public void onTouchMassive_cluster()	{	onTouchTowerBuildMenu(434);}
	//Speed_boostII
	public void onSpeed_boostII()			{	onTouchTowerBuildMenu(734);}

	public int	TargetBaseIndex
	{
		get	{ return previousBuildPlaceIndex;	}
	}
	/// <summary>
	/// Returns true when a menu root was toggled and recorded as active, and false when the call
	/// only closed menus. The default selectTowerID of -1 opens the construction menu, while a
	/// tower id opens that tower's menu.
	/// </summary>
	public bool RequestToggleTowerBuildMenu(int buildPlaceindex, int selectTowerID = -1)
	{
		if (buildPlaceindex < 0) {
			TurnOff();
			return false;
		}

		// With a menu open, a positive tower id closes it instead of switching, so a second call
		// is needed to open that tower's menu.
		if (selectTowerID > 0 && actived_constructionMenu) {
			TurnOff();
			return false;
		}
		
		// With a menu open and no tower selected, the same build place closes it, so a repeated
		// tap toggles off. Another build place closes the old menu and falls through to open the
		// new one.
		if (selectTowerID < 0 && actived_constructionMenu && buildPlaceindex >= 0) {
			if (previousBuildPlaceIndex == buildPlaceindex) {
				TurnOff();
				return false;
			}
			else {
				TurnOff();
				// turn off prev 
			}
		}
		
		previousBuildPlaceIndex	= buildPlaceindex;
		GameAssetManagers.GetInstance.ingameUI.towerRangeOn(true);

		GameObject obj	= null;
		// Ids ending in 4 have no upgrade menu; 624 gets the direction menu and any other, such as
		// 134, gets the sell menu.
		if (selectTowerID % 10 == 4) {
			if (selectTowerID == 624) {
				obj = constructionMenuList.Find((GameObject menu) => menu.name == Str_MenuObj_Dir);
			}
			else {
				obj = constructionMenuList.Find((GameObject menu) => menu.name == Str_MenuObj_Sell);
			}
		}
		else if (selectTowerID == -1) {
			obj = constructionMenuList.Find((GameObject menu) => menu.name == Str_MenuObj_Default);
		}
		else if (selectTowerID == 811) {
			obj = constructionMenuList.Find((GameObject menu) => menu.name == Str_MenuObj_Dummy);
		}
		else {
			// Other ids become an upgrade root name, so 311 gives Clip_Upgrade0311; an id with no
			// registered root makes Find return null.
			string menuRootName = "Clip_Upgrade0" + selectTowerID;
			obj = constructionMenuList.Find(delegate(GameObject menu) {
				return menu.name == menuRootName;
			});
		}
		
		// The info panel is updated for every opened menu, with -1 when no tower is selected.
		towerBuildInfo.srcTowerId	= selectTowerID;
		towerBuildInfo.SetTowerInfo(selectTowerID);

		// Roots are hidden at registration and by TurnOff, so the toggle normally shows the root;
		// SetActiveRecursively then gives its buttons the same state.
		obj.active = !obj.active;
		obj.SetActiveRecursively(obj.active);

		// Keeps only one menu visible by hiding a different root still recorded as active.
		if (actived_constructionMenu && actived_constructionMenu != obj) {
			actived_constructionMenu.active = false;
			actived_constructionMenu.SetActiveRecursively(actived_constructionMenu.active);
		}
		
		// Recorded even when the toggle just hid obj, which is why IsShowBuildMenu checks the
		// root's own active flag.
		actived_constructionMenu = obj;
		return true;
	}

	/// <summary>
	/// Hides the shown root and its buttons and clears the reference. It also turns off the tower
	/// info and every range display and sets the build place back to -1, and with no menu shown it
	/// still resets the range UI and the index.
	/// </summary>
	public void TurnOff()
	{
		if (actived_constructionMenu) {
			actived_constructionMenu.active = false;
			actived_constructionMenu.SetActiveRecursively(actived_constructionMenu.active);

			actived_constructionMenu = null;
		}

		GameAssetManagers.GetInstance.ingameUI.DisableTowerInfoObj();
		GameAssetManagers.GetInstance.ingameUI.TowerRangeViewOff();
		GameAssetManagers.GetInstance.ingameUI.TurnOffPreviousTowerAttackRangeUI();
		GameAssetManagers.GetInstance.ingameUI.towerRangeOn(false);
		
		previousBuildPlaceIndex	= -1;
	}

	public bool IsShowBuildMenu()
	{
		// True only when a root is recorded and that root itself is active.
		if (actived_constructionMenu == null) {
			return false;
		}

		return actived_constructionMenu.active;
	}
}
