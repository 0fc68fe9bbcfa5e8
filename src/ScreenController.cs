/*
 * Converts GUI rectangles, vectors, sizes and fonts from a 1024×768 reference layout to the
 * current screen. Scale factors are computed on first use and cached in private static fields that
 * are never recomputed. Most conversions use the smaller axis ratio. convertRectToMax uses the
 * larger, and convertWidth and convertHeight use their own axis. The dpi helpers treat 320 dpi or
 * more as retina.
 */
using UnityEngine;
using System;

[Serializable]
public class ScreenController{

	[NonSerialized]
	private const uint  DEFAULT_WIDTH  = 1024;
	[NonSerialized]
	private const uint  DEFAULT_HEIGHT = 768;
	[NonSerialized]
	private static float  msScale;
	[NonSerialized]
	private static float msScaleMax;
	[NonSerialized]
	private static bool msInitialized = false;
	[NonSerialized]
	private static float  msScaleWidth;
	[NonSerialized]
	private static float  msScaleHeight;
	[NonSerialized]
	public const int FONT_SIZE = 23;
	[NonSerialized]
	public const int WARNING_FONT_SIZE = 30;
	[NonSerialized]
	public const int YOU_LOST_FONT_SIZE = 60;
	[NonSerialized]
	public const int TOP_ELEMENTS_FONT_SIZE = 28;
	[NonSerialized]
	public const int BUTTON_FONT_SIZE = 54;
	[NonSerialized]
	public const int BUY_BTN_FONT = 40;
	[NonSerialized]
	public const int ACTIVATION_EPISODE_BTN_FONT = 38;
	[NonSerialized]
	public const int BANK_LABEL_FONT = 30;
	[NonSerialized]
	public const int PUZZLE_FINISH_WINDOW_FONT = 60;

	static private void  initialize (){
		msInitialized  = true;
		msScaleWidth = ((float)Screen.width)/((float)DEFAULT_WIDTH);
		msScaleHeight = ((float)Screen.height)/((float)DEFAULT_HEIGHT);
		// On 1280×720 the width ratio is 1.25 and the height ratio is 0.9375. msScale is then
		// 0.9375 and msScaleMax is 1.25.
		msScale 	 = Mathf.Min(msScaleWidth, msScaleHeight);
		msScaleMax 	 = Mathf.Max(msScaleWidth, msScaleHeight);
	}

	static public float getScaleFactor() {
		if (!msInitialized)
			initialize();
		return msScale;
	}

	static public Rect convertRectToMax(Rect rect){
		if (!msInitialized)
			initialize();
		// All four fields share one factor, so proportions are kept and the rectangle may spill
		// past the shorter axis.
		rect.x 		 = rect.x 		* msScaleMax;
		rect.y 		 = rect.y 		* msScaleMax;
		rect.height  = rect.height 	* msScaleMax;
		rect.width	 = rect.width 	* msScaleMax;
		
		return rect;
	}
	
	static public Rect convertRect(Rect rect){
		if (!msInitialized)
			initialize();
		rect.x 		 = rect.x 		* msScale;
		rect.y 		 = rect.y 		* msScale;
		rect.height  = rect.height 	* msScale;
		rect.width	 = rect.width 	* msScale;
		
		return rect;
	}
	
	static public Vector2 convertVector(Vector2 vector)	{
		if (!msInitialized)
			initialize();
		vector.x  	 = vector.x 	* msScale;
		vector.y  	 = vector.y 	* msScale;
		
		return vector;
	}
	
	static public int convertFontSize(int fontSize)	{
		if (!msInitialized)
			initialize();
		// The cast truncates: 23 × 0.9375 = 21.5625 becomes 21.
		fontSize  	 = (int)(fontSize* msScale);
		
		return fontSize;
	}
	
	static public float convertWidth(float size)	{
		if (!msInitialized)
			initialize();
		return size* msScaleWidth;
	}
	
	static public float convertHeight(float size)	{
		if (!msInitialized)
			initialize();
		return size* msScaleHeight;
	}
	
	static public GUIStyle getGUIStyle(GUIStyle retinaStyle, GUIStyle notRetina) {
		GUIStyle guiStyle = notRetina;
		if(UnityEngine.Screen.dpi >= 320)
			guiStyle = retinaStyle;
		return guiStyle;
	}
	
	static public bool isRetina() {
		bool isRetina = false;
		if(UnityEngine.Screen.dpi >= 320)
			isRetina = true;
		return isRetina;
	}
}
