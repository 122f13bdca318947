/// <summary>
/// Game-wide enums for weather, stage modes and clear records, card selection roles, currency
/// transaction kinds, tower card bonuses and tutorial steps. The Weather values 4 to 7 equal the
/// weather codes in WaveConstant.
/// </summary>
public enum Weather
{
	Sunny = 5,
	Rainy = 4,
	Magnetic = 6,
	Cloudy = 7
}

public enum STAGEMODE
{
	NORMAL = 0,
	HELL = 1,
	ENDLESS = 2,
	/// <summary>
	/// Kept well above the 0 to 2 range of the other stage modes.
	/// </summary>
	OVERALL = 99
}

/// <summary>
/// Each value is a distinct bit, so clears can be OR-ed together: NORMAL with HELL gives 6, and all
/// three give 7.
/// </summary>
public enum STAGECLEARMODE
{
	NORMAL = 4,
	HELL = 2,
	ENDLESS = 1,
	NONE = 0
}

public enum SelectedFlag
{
	SELL,
	COMPOSE_BASE,
	COMPOSE_SOURCE
}

/// <summary>
/// Codes fall in two ranges, 1 to 4 and 100 to 109, with NONE at the end of the second.
/// </summary>
public enum TRANSACTION_TYPE
{
	SILVER_EYE = 1,
	CORE_RESURRECTION = 2,
	CRYSTAL_PURCHASE = 3,
	TAPJOY_AWARD = 4,
	STAGE_END = 100,
	CARD_SYSTEM_PURCHASE = 101,
	CARD_SYSTEM_SELL = 102,
	DEBUG_INCREASE = 103,
	DEBUG_DECREASE = 104,
	FIRST_PLAY_CRYSTAL_GIVE = 105,
	ACHIEVEMENT_UNLOCKED = 106,
	CRYSTAL_STAGE_UNLOCK = 107,
	GIFT = 108,
	NONE = 109
}

public enum TowerCardType
{
	IncreasePower,
	ReduceConstructionCost,
	IncreaseAttackSpeed,
	None
}

public enum TuTorialEvent
{
	TUTORIAL_START,
	COREHP_EXPLAIN,
	RESOURCES_EXPLAIN,
	WAVEBAR_EXPLAIN,
	WEATHER_EXPLAIN,
	GAMESPEED_EXPLAIN,
	PAUSE_OPTION_EXPLAIN,
	TIP_CORE_DEFENCE,
	TIP_TOWER_CONSTRUCT,
	TIP_TOWER_CONSTRUCT2,
	TIP_WAVE_ALARM,
	TIP_STRATEGY_INFO,
	TIP_ADD_RESOURCE,
	TIP_SILVER_EYE,
	TIP_SILVER_EYE2,
	TIP_SILVER_EYE3,
	TIP_SILVER_EYE4,
	TIP_SILVER_EYEUSE,
	TIP_ENEMY_COURSE_CHANGE,
	TIP_ENEMY_COURSE_CHANGE2,
	TIP_ENEMY_COURSE_CHANGE3,
	TIP_ENEMY_COURSE_BLOCK,
	TIP_ENEMY_COURSE_BLOCK2,
	TIP_ENEMY_COURSE_BLOCK3,
	TIP_SILVER_EYE5,
	TIP_SILVER_EYEUSE2,
	TIP_ETHER__EXPLAIN,
	TIP_ETHER_BOMB_EXPLAIN,
	TIP_ETHER_REPAIR_EXPLAIN,
	TIP_ETHER_EXPLAIN_COMPLETE,
	TIP_ETHER_EXPLAIN_COMPLETE2,
	TIP_TOWER_UPGRADE,
	TIP_MAP_CHANGE
}
