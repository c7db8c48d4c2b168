/*
 * An on-screen test panel for a Vibrator plugin. It offers the platform vibrate, fixed 50 ms and
 * 200 ms native vibrations, a slider-chosen duration, a fixed pattern with a selectable loop
 * index, and cancel. The Vibrator is created and initialised in Start and cancelled on pause. On
 * quit it is cancelled, disposed and set to null.
 */
using UnityEngine;
using System.Collections;

public class Example : MonoBehaviour {
	static Vibrator vibration;
	private Vector2 scrollPosition;
	public Font unicodearial;
	float duration = 250;
	float loop_at_index = -1;
	/// <summary>
	/// 23 values passed unchanged to VibratePattern.
	/// </summary>
	long[] pattern = new long[] {
		20L, 50L, 20L, 50L, 20L, 100L, 25L, 100L, 25L, 100L, 25L, 150L, 50L, 150L, 50L, 150L, 50L, 150L, 20L, 100L, 20L, 150L, 10L
	};
	// Use this for initialization
	void Start () {
		vibration = new Vibrator ();
		vibration.Init ();
	}
	
	void OnGUI () {
		
		GUI.color = Color.white;
		GUI.skin.font= unicodearial;
		
		
		// Insets the area by a twentieth of the width on each side (40 on an 800-wide screen,
		// giving width 720) and leaves out the bottom eighth.
		GUILayout.BeginArea(new Rect(Screen.width / 20 , 0, Screen.width - Screen.width / 20 * 2, Screen.height - Screen.height / 8));

		GUILayout.Label ("Native vibration plugin example");

		scrollPosition = GUILayout.BeginScrollView (scrollPosition);

		if (GUILayout.Button ("Standard iPhoneUtils.Vibrate()", 
		                      GUILayout.Height (50), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			iPhoneUtils.Vibrate();
		}

		GUILayout.Space(20);

		if (GUILayout.Button ("Native 50 ms vibrate", 
		                      GUILayout.Height (50), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			vibration.Vibrate(50L);
		}


		GUILayout.Space(20);
		
		if (GUILayout.Button ("Native 200 ms vibrate", 
		                      GUILayout.Height (50), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			vibration.Vibrate(200L);
		}

		
		GUILayout.Space(30);

		GUILayout.Label ("Set the vibration duration");
		
		GUILayout.Space(20);

		// The slider is limited to 50–2000. The cast truncates, so 250.7 is sent as 250.
		duration = GUILayout.HorizontalSlider (duration, 50, 2000,
		                                       GUILayout.Height (30), GUILayout.Width(Screen.width - Screen.width / 10 * 2));

		if (GUILayout.Button ("Native " + (int)duration + " ms vibrate",
		                      GUILayout.Height (50), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			vibration.Vibrate((long)duration);
		}


		GUILayout.Space(30);

		GUILayout.Label ("Set the loop start index, -1 disable loop");

		GUILayout.Space(20);

		// The cast truncates toward zero, so any value above -1 and below 1 becomes 0. Only
		// exactly -1 reaches the plugin as -1.
		loop_at_index = GUILayout.HorizontalSlider (loop_at_index, -1, 10, 
		                                            GUILayout.Height (30), GUILayout.Width(Screen.width - Screen.width / 10 * 2));
		
		if (GUILayout.Button ("Native vibrate pattern loop at:" + (int)loop_at_index,
		                      GUILayout.Height (50), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			vibration.VibratePattern(pattern, (int)loop_at_index);
		}

		GUILayout.Space(30);

		if (GUILayout.Button ("Native vibration Cancel", 
		                      GUILayout.Height (60), GUILayout.Width(Screen.width - Screen.width / 10 * 2))) {
			vibration.Cancel();
		}
		GUILayout.EndScrollView ();
		
		GUILayout.EndArea();
		
	}

	/// <summary>
	/// Cancels any running vibration, then waits one fixed-update step.
	/// </summary>
	IEnumerator OnApplicationPause () {
		vibration.Cancel ();
		yield return new WaitForFixedUpdate();
	}
	
	/// <summary>
	/// Cancels and releases the plugin, then clears the static reference.
	/// </summary>
	void OnApplicationQuit () {
		vibration.Cancel ();
		vibration.Dispose ();
		vibration = null;
	}
}
