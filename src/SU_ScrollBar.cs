/*
 * Wraps the Flash scrollbar. The maximum is forced to 100 and the minimum and maximum are read
 * back. `Range` is a separate pixel span, set by the card plate, that turns its offset into a
 * percentage.
 */
using UnityEngine;
using Scaleform.GFx;

public class SU_ScrollBar{
	public const int MAX = 100;

	Value scrollBar;

	int minValue;
	int maxValue;
	
	float range;
	
	public SU_ScrollBar(UI_Scene_SpecialUpgrade ui_su){
		scrollBar = ui_su.valueDictionary["ScrollBar"];
		
		// If the member is missing, the limits stay 0 and ThumbValue writes are ignored.
		if(scrollBar != null){
			scrollBar.SetMember("maximum", (double)MAX);
			
			minValue = (int) scrollBar.GetMember("minimum").GetNumber();
			maxValue = (int) scrollBar.GetMember("maximum").GetNumber();
		}
	}
		
	public float Range{ 
		get{return range;}
		set{range = value;}
	}
	
	public int MinValue {
		get { return minValue; }
		set { minValue = value; }
	}
	
	public int MaxValue {
		get { return maxValue; }
		set { maxValue = value; }
	}
	
	public int ThumbValue {
		get { return (int)scrollBar.GetMember("value").GetNumber(); }
		set {
			if (scrollBar != null) {
				// Clamped to the scrollbar limits, so a computed 130 is stored as 100.
				scrollBar.SetMember("value", Mathf.Clamp(value, minValue, maxValue));
			}
		}
	}
	
	public bool Visible{
		get{ return scrollBar.visible; }
		set { scrollBar.visible = value; }
	}
}
