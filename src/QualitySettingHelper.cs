using UnityEngine;

/// <summary>
/// Quality Setting Helper.
/// This scripts allows macthing quality setting independently from built-in PresetSettings.
/// </summary>
[AddComponentMenu("Jalsavel/Quality Setting Helper")]
public class QualitySettingHelper : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector. It overrides the preset's shadow distance once, on Awake.
	/// </summary>
	public float shadowDistance = 100;

	/// <summary>
	/// Runs only once per instance. Later quality-level changes can replace this value.
	/// </summary>
	void Awake ()
	{
		QualitySettings.shadowDistance = shadowDistance;
	}
}
