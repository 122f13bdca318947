/// <summary>
/// Wave event types (WaveProperty.m_Type); the values are WaveConstant's, and the weather ones equal
/// the Weather enum.
/// </summary>
public enum EVENT_PRESET
{
	SPAWN_UNIT = WaveConstant.UNIT,
	CHANGE_MAP = WaveConstant.MAPCHANGE,
	CRUISER_ON = WaveConstant.CRUISER,
	WEATHER_RAINY = WaveConstant.WEATHER_RAINY,
	WEATHER_SUNNY = WaveConstant.WEATHER_SUNNY,
	WEATHER_MAGNATIC = WaveConstant.WEATHER_MAGNETIC,
	WEATHER_CLOUDY = WaveConstant.WEATHER_CLOUDY,
	CORE_ON = WaveConstant.COREADD,
	CHECK_POINT = WaveConstant.CHECKPOINT_SAVE
}
