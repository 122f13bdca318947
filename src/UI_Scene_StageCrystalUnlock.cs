/*
 * An empty Movie subclass with no members of its own.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_StageCrystalUnlock : Movie
{
}
