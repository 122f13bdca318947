/// <summary>
/// Shared enumerations for attack targets, stage conditions, card sorting and types, ether skills,
/// effect states, splines, graphics options, graph debug display, heuristics and mouse phases;
/// every value is set explicitly, so stored or compared integers keep their meaning.
/// </summary>
public enum ATTACK_TARGET
{
	CORE = 0,
	TOWER = 1,
}

public enum CONDITION_TYPE
{
	/// <summary>
	/// The five tower restrictions each take one hexadecimal digit: 1, 16, 256, 4096 and 65536 are
	/// 0x1 through 0x10000.
	/// </summary>
	TOWER_TYPE_RESTRICTION = 1,
	TOWER_LEVEL_RESTRICTION = 16,
	TOWER_COUNT_RESTRICTION = 256,
	TOWER_TYPE_LEVEL_RESTRICTION = 4096,
	TOWER_TYPE_COUNT_RESTRICTION = 65536,
	COLLECT_ALL_CUBES = 32,
	USE_ALL_TOWER_BASE = 64,
	AMOUNT_OF_REMAINED_RESOURCE = 128,
	NUMBER_OF_SUB_CORE_LEFT = 256,
	NO_CARD_EQUIPPED = 512,
	NO_ETHER = 1024,
	PERFECT_CLEAR = 2048,
	/// <summary>
	/// 69905 is 0x11111, the sum of the five tower restriction values, so a bitwise AND with it
	/// keeps only those bits.
	/// </summary>
	TOWER_LEVEL_TYPE = 69905,
	NONE = 0,
}

public enum CardSortOption
{
	SORT_LEVEL_ASCEND = 0,
	SORT_LEVEL_DESCEND = 1,
	SORT_TYPE_ASCEND = 2,
	SORT_TYPE_DESCEND = 3,
}

public enum CardSystemMsg
{
	Success = 0,
	PriceIsNotEnough = 1,
	Error = 2,
}

public enum CardType
{
	NormalTower = 0,
	Ether = 1,
	CoreShield = 2,
	None = 3,
}

public enum ConnectionType
{
	Connection = 0,
	ModifyNode = 1,
}

public enum ETHER_TYPE
{
	NONE = 0,
	HEAL = 1,
	CORE_BEAM = 2,
	TIME_STOP = 3,
	BOOST_TOWER = 4,
	BUILD_SUBCORE = 5,
	/// <summary>
	/// One past BUILD_SUBCORE, so it equals the number of entries from NONE through BUILD_SUBCORE.
	/// </summary>
	MAX_ETHER = 6,
}

public enum E_FXSTYLE
{
	ALLWAYSPLAY = 0,
	BUILD_STATE = 1,
	IDLE_STATE = 2,
	OBSERVE_STATE = 3,
	PREATTACK_STATE = 4,
	ATTACK_STATE = 5,
	MOVE_STATE = 6,
	DAMAGE_STATE = 7,
}

public enum E_TARGETTYPE
{
	UNIT = 0,
	CORE = 1,
	TOWER = 2,
}

public enum E_TYPE_SPLINE
{
	/// <summary>
	/// SPLINE_NULL and SPLINE_END bracket the three usable kinds, 0 through 2.
	/// </summary>
	SPLINE_NULL = -1,
	SPLINE_ROUNDEDNONUNIFORMSPLINE = 0,
	SPLINE_SMOOTHNONUNIFORMSPLINE = 1,
	SPLINE_TIMEDUNIFORMSPLINE = 2,
	SPLINE_END = 3,
}

public enum GRAPHIC_OPTION_TYPE
{
	SHADOW = 0,
	LIGHT_PROBE = 1,
	SHADER_LOD_LEVEL = 2,
	UNIT_LOD_LEVEL = 3,
	FOG = 4,
	TEXTURE_LEVEL = 5,
}

public enum GraphDebugMode
{
	Areas = 0,
	G = 1,
	H = 2,
	F = 3,
	Penalty = 4,
	Connections = 5,
	Tags = 6,
}

public enum Heuristic
{
	Manhattan = 0,
	DiagonalManhattan = 1,
	Euclidean = 2,
	None = 3,
}

public enum MOUSE_EVENT_PHASE
{
	LEFT_UP = 0,
	LEFT_DOWN = 1,
	LEFT_PRESS = 2,
	RIGHT_DOWN = 3,
	RIGHT_UP = 4,
	RIGHT_PRESS = 5,
	MOVE = 6,
	NONE = 7,
}
