/*
 * Holds per-icon settings; icon_clipName is the Flash symbol that Clip_WaveInfo attaches.
 */
using UnityEngine;
using Scaleform;

public class Clip_WaveInfoUnitIcon : UIClip
{
	public int scaleX = 100;
	public int scaleY = 100;
	public string icon_clipName = string.Empty;
}
