// Stand-in for the Java side of the vibration plug-in and the activity it is given: the device
// vibrator, which prints what it is asked.
using UnityEngine;

namespace com.unity3d.Plugin
{
	public static class VibratorPluginActivity
	{
		public static void Init(AndroidJavaObject activity) { Engine.Say("vibrator ready"); }
		public static void Vibrate(long milliseconds) { Engine.Say("vibrate " + milliseconds + " ms"); }
		public static void VibratePattern(long[] pattern, int repeatIndex)
		{
			Engine.Say("vibrate pattern " + string.Join(",", pattern) + " repeat at " + repeatIndex);
		}
		public static void Cancel() { Engine.Say("vibration cancelled"); }
	}
}

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
	}
}
