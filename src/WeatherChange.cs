/*
 * Applies a weather event across the battlefield. ChangeWeather maps one of four weather presets
 * to a Weather value in game data. It then pushes that value to the icon emitter and weather info
 * if they are in the scene, the battlefield camera and every pooled tower, and finally notifies
 * subscribers. Access goes through a singleton.
 */
using UnityEngine;

public sealed class WeatherChange
{
    WeatherChange() { }

    public static WeatherChange GetInstance
    {
        get
        {
            return Singleton<WeatherChange>.GetInstance;
        }
    }

    public delegate void WeatherChangeDelegate(int weather);

    /// <summary>
    /// Subscribers added here are called at the end of ChangeWeather.
    /// </summary>
    public event WeatherChangeDelegate changeEvent;
    
    // 날씨 변경에 대한 이벤트를 등록 한다.
    // 사용법: 이벤트를 받아야 하는 곳에서 함수를 만들고, AddEventSubscriber(this.메서드명)
    public void AddEventSubscriber(WeatherChangeDelegate func)
    {
        changeEvent += func;
    }
    
    // 날씨 변경에 대한 이벤트를 해제 한다.
    // 사용법: AddEventSubscriber와 동일.
    public void RemoveEventSubscriber(WeatherChangeDelegate func)
    {
        changeEvent -= func;
    }


    // 특정 날씨로 변경한다.
    public void ChangeWeather(int weather)
    {
        GameContext gameContext = GameContext.GetInstance;

        // Any value other than the four weather presets returns at once, leaving game data, scene
        // objects and subscribers untouched.
        switch (weather)
        {
            case (int)EVENT_PRESET.WEATHER_RAINY:
                {
                    gameContext.gameData.CurrentWeather = Weather.Rainy;
                    break;
                }
            case (int)EVENT_PRESET.WEATHER_SUNNY:
                {
                    gameContext.gameData.CurrentWeather = Weather.Sunny;
                    break;
                }

            case (int)EVENT_PRESET.WEATHER_MAGNATIC:
                {
                    gameContext.gameData.CurrentWeather = Weather.Magnetic;
                    break;
                }
            case (int)EVENT_PRESET.WEATHER_CLOUDY:
                {
                    gameContext.gameData.CurrentWeather = Weather.Cloudy;
                    break;
                }
            default:
		        return;
        }

        // The icon emitter and the weather info clip are found by scene search and updated only if
        // present.
        CTowerWeatherIconEmitter iconEmitter = Object.FindObjectOfType(typeof(CTowerWeatherIconEmitter)) as CTowerWeatherIconEmitter;
        if (iconEmitter)
        {
            iconEmitter.ResetWeather(gameContext.gameData.CurrentWeather);
        }

        Clip_WeatherInfo weatherInfo = Object.FindObjectOfType(typeof(Clip_WeatherInfo)) as Clip_WeatherInfo;
        if (weatherInfo)
        {
            weatherInfo.SetWeatherInfo(gameContext.gameData.CurrentWeather);
        }

        BattleFieldCamera bfCam = GameAssetManagers.GetInstance.ingameUI.mainCameraObject.GetComponent<BattleFieldCamera>();
		bfCam.SetWeather(gameContext.gameData.CurrentWeather);

        System.Collections.Generic.Dictionary<int, TowerBase>.ValueCollection towerList = TowerPool.GetInstance.GetTowerList();
        foreach (TowerBase tower in towerList)
        {
            tower.ApplyTowerWeatherState(gameContext.gameData.CurrentWeather);
        }

        // Copying the event to a local before the null check means a subscriber removed in between
        // cannot cause a null call. Subscribers receive the preset number, not the Weather value.
        WeatherChangeDelegate handler = changeEvent;
        if (handler != null)
        {
            handler(weather);
        }
    }
}
