/// <summary>
/// Weather codes for WeatherChange.ChangeWeather. The weathers themselves are the Weather codes
/// 4 to 7; NONE is no weather, so ChangeWeather leaves the current one as it is.
/// </summary>
public static class CWeatherEffect
{
	public static class WEATHER_EFFECT
	{
		public const int NONE = 0;
	}
}
