/// <summary>
/// Names and indices shared by the unit classes. The SECOND_STATUS_* indices follow
/// UnitBase.SECOND_STATE, so m_SecondState[(int)state] is that state's slot.
/// </summary>
public static class UNITBASE_CONSTANTS
{
	public const string ANI_CLIP_SPAWN = "spawn";
	public const string ANI_CLIP_MOVE = "move";
	public const string ANI_CLIP_ATTACK = "attack";
	public const string ANI_CLIP_DIE = "die";
	
	public const string PROPERTY_IllumOff = "_IllumOff";
	
	public const string LAYER_ARTMAPMODEL = "ArtMapModel";
	public const string LAYER_NAVIMESH = "NaviMesh";
	
	public const string UNIT_FACTORY = "UnitFactory";
	
	public const int SECOND_STATUS_DOWNSPEED = (int)UnitBase.SECOND_STATE.DOWNSPEED;
	public const int SECOND_STATUS_BURN = (int)UnitBase.SECOND_STATE.BURN;
	public const int SECOND_STATUS_POISON = (int)UnitBase.SECOND_STATE.POISON;
	public const int SECOND_STATUS_INVALITYSHILD = (int)UnitBase.SECOND_STATE.INVALITYSHILD;
	public const int SECOND_STATUS_MAX_COUNT = 4;
	
	/// <summary>
	/// A dead unit's object is removed this long after it dies, time for its die clip and fade.
	/// </summary>
	public const float DIE_DESTROY_TIME = 2.0f;
	
	/// <summary>
	/// How fast a unit turns to face its target (share of the turn per second).
	/// </summary>
	public const float ROTATE_SPEED = 5.0f;
}
