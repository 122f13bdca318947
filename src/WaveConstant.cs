/*
 * Integer codes for wave event kinds. The weather codes 4 to 7 equal the Weather enum values, so
 * (Weather)4 is Rainy.
 */
using UnityEngine;

public static class WaveConstant
{
	public const int UNIT				= 0;
	public const int MAPCHANGE			= 1;
	public const int CAMERAMOVE			= 2;
	public const int CRUISER			= 3;	
	public const int WEATHER_RAINY		= 4;
	public const int WEATHER_SUNNY		= 5;
	public const int WEATHER_MAGNETIC	= 6;
	public const int WEATHER_CLOUDY		= 7;	
	public const int COREADD			= 8;
	public const int CHECKPOINT_SAVE	= 9;
}
