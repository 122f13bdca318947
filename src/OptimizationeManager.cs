/*
 * Holds one device quality tier, Optimal by default, and on Init pushes matching shader LOD, fog,
 * texture limit, LOD level and shadow settings into Unity while recording each one in
 * graphics_Options. The typed properties unbox those recorded values, so each is readable only
 * after Init has filled its entry. The single instance comes from Singleton<OptimizationeManager>
 * through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptimizationeManager
{
	OPTIMIZATION_OPTION optimization_Options = OPTIMIZATION_OPTION.Optimal;

	/// デバイスに依存するオブジェクトの最適化設定
	Dictionary<GRAPHIC_OPTION_TYPE, System.Object> graphics_Options = new Dictionary<GRAPHIC_OPTION_TYPE, System.Object>();

	/// <summary>
	/// Every enum value is pre-added with null, so the setters can use the indexer and the getters
	/// always find the key. Unboxing a null entry to bool or int throws NullReferenceException.
	/// </summary>
	private OptimizationeManager()
	{
		foreach (GRAPHIC_OPTION_TYPE type in System.Enum.GetValues(typeof(GRAPHIC_OPTION_TYPE)))
		{
			graphics_Options.Add(type, null);
		}
	}

	public OPTIMIZATION_OPTION GetCurrentGraphicsSetting
	{
		get{ return optimization_Options; }
	}

	public bool UsingGraphicsSetting( OPTIMIZATION_OPTION option )
	{
		return optimization_Options.Equals( option );
	}

	public static OptimizationeManager Instance
	{
		get{ return Singleton<OptimizationeManager>.GetInstance; }
	}

	public void Init()
	{
		// CheckDevice runs first because every setter below branches on optimization_Options.
		CheckDevice();

		SetInitialGraphicQuality();
		SetTextureQuality();
		SetUnitLODLevel();
		SetShadowLevel();
	}

	public bool LightProbe
	{
		get{ return (bool)graphics_Options[GRAPHIC_OPTION_TYPE.LIGHT_PROBE]; }
	}
	public int TextureQuality
	{
		get{ return (int)graphics_Options[GRAPHIC_OPTION_TYPE.TEXTURE_LEVEL]; }
	}

	public bool Shadow
	{
		get{ return (bool)graphics_Options[GRAPHIC_OPTION_TYPE.SHADOW]; }
	}

	public bool Fog
	{
		get{ return (bool)graphics_Options[GRAPHIC_OPTION_TYPE.FOG]; }
	}
	public int ShaderLODLevel
	{
		get{ return (int)graphics_Options[GRAPHIC_OPTION_TYPE.SHADER_LOD_LEVEL]; }
	}

	public int UnitLODLevel
	{
		get{ return (int)graphics_Options[GRAPHIC_OPTION_TYPE.UNIT_LOD_LEVEL]; }
	}

	/// <summary>
	/// True only for the HighEnd and Optimal tiers.
	/// </summary>
	public bool Usable
	{
		get
		{ 
			switch (optimization_Options)
			{
			case OPTIMIZATION_OPTION.HighEnd:
				return true;
			case OPTIMIZATION_OPTION.Optimal:
				return true;
			case OPTIMIZATION_OPTION.iPhone4:
				return false;
			default:
				return false;
			}
		}
	}

	public void SetGraphicQualityToOptimal()
	{
		// Applies the Optimal tier's engine settings but leaves graphics_Options untouched, so the
		// getters keep reporting what Init stored.
		Shader.globalMaximumLOD = 200;
		RenderSettings.fog = true;
		
		QualitySettings.masterTextureLimit = 0;
	}

	/// iOS,Androidそれぞれの環境に応じた最適化設定をおこなう
	private void CheckDevice()
	{
		CheckDevice_IOS();
		CheckDevice_Android();
	}

	private void CheckDevice_IOS()
	{
	}

	private void CheckDevice_Android()
	{
	}

	/// シャドウの最適化設定をおこなう
	private void SetShadowLevel()
	{
		// FindObjectOfType returns a single Light. The else pairs with the inner if, so when no
		// Light is found neither branch runs and SHADOW stays null. Below HighEnd, that light is
		// destroyed.
		Object obj = Object.FindObjectOfType(typeof(Light));
		if( obj )
		if (false == optimization_Options.Equals(OPTIMIZATION_OPTION.HighEnd))
		{
			graphics_Options[GRAPHIC_OPTION_TYPE.SHADOW] = false;

			Object.Destroy(obj);
		}
		else
		{
			graphics_Options[GRAPHIC_OPTION_TYPE.SHADOW] = true;
		}
	}

	/// ユニットのLOD最適化の設定をおこなう
	private void SetUnitLODLevel()
	{
		switch (optimization_Options)
		{
		case OPTIMIZATION_OPTION.iPhone4:
			// A maximumLODLevel of 1 stops LOD 0 meshes from being used.
			QualitySettings.maximumLODLevel = 1;
			graphics_Options[GRAPHIC_OPTION_TYPE.UNIT_LOD_LEVEL] = 1;
			break;
		case OPTIMIZATION_OPTION.Optimal:
		case OPTIMIZATION_OPTION.HighEnd:
			QualitySettings.maximumLODLevel = 0;
			graphics_Options[GRAPHIC_OPTION_TYPE.UNIT_LOD_LEVEL] = 0;
			break;
		}
	}

	/// シェーダーのLOD最適化の設定をおこなう
	private void SetInitialGraphicQuality()
	{
		switch (optimization_Options)
		{
		case OPTIMIZATION_OPTION.iPhone4:
			// Shader.globalMaximumLOD caps which subshaders can run: 100, 200 or 300 by tier.
			Shader.globalMaximumLOD = 100;
			RenderSettings.fog = false;
			graphics_Options[GRAPHIC_OPTION_TYPE.LIGHT_PROBE] = false;
			graphics_Options[GRAPHIC_OPTION_TYPE.SHADER_LOD_LEVEL] = 100;
			graphics_Options[GRAPHIC_OPTION_TYPE.FOG] = false;
			break;
		case OPTIMIZATION_OPTION.Optimal:
			Shader.globalMaximumLOD = 200;
			RenderSettings.fog = true;
			graphics_Options[GRAPHIC_OPTION_TYPE.LIGHT_PROBE] = true;
			graphics_Options[GRAPHIC_OPTION_TYPE.SHADER_LOD_LEVEL] = 200;
			graphics_Options[GRAPHIC_OPTION_TYPE.FOG] = true;
			break;
		case OPTIMIZATION_OPTION.HighEnd:
			Shader.globalMaximumLOD = 300;
			RenderSettings.fog = true;
			graphics_Options[GRAPHIC_OPTION_TYPE.LIGHT_PROBE] = true;
			graphics_Options[GRAPHIC_OPTION_TYPE.SHADER_LOD_LEVEL] = 300;
			graphics_Options[GRAPHIC_OPTION_TYPE.FOG] = true;
			break;
		}
	}

	private void SetTextureQuality()
	{
		switch (optimization_Options)
		{
		case OPTIMIZATION_OPTION.iPhone4:
			// A masterTextureLimit of 1 drops the top mip level, which halves texture resolution.
			QualitySettings.masterTextureLimit = 1;
			graphics_Options[GRAPHIC_OPTION_TYPE.TEXTURE_LEVEL] = 1;
			break;
		case OPTIMIZATION_OPTION.Optimal:
		case OPTIMIZATION_OPTION.HighEnd:
			QualitySettings.masterTextureLimit = 0;
			graphics_Options[GRAPHIC_OPTION_TYPE.TEXTURE_LEVEL] = 0;
			break;
		}
	}
}
