/*
 * While pulsed, the light's intensity swings between zero and maximumIntensity along a sine wave;
 * otherwise the intensity is held at zero and the timer restarts.
 */
using UnityEngine;

public class lightScript : MonoBehaviour {

	public bool pulsed = false;
	public float maximumIntensity = 2f;
	public float pulseSpeed = 6f;
	private float pulseTimer;

	void Update () {
		if (pulsed) {
			pulseTimer += Time.deltaTime;
			// At a pulseSpeed of 6, one full pulse takes 2π/6, about 1.05 seconds.
			light.intensity = maximumIntensity * (0.5f + 0.5f * Mathf.Sin(pulseTimer * pulseSpeed));
		}
		else {
			pulseTimer = 0;
			light.intensity = 0;
		}
	}
}
