/*
 * Drives a pulsing light whose strength and speed rise as the closest ball nears, and aims it
 * along the controller's smoothed tilt vector. setFlash sets the pulse parameters, and Update
 * applies them on the next frame.
 */
using UnityEngine;

public class whiteBallLightScript : MonoBehaviour {

    public GameObject gameController;
    private GameControllerScript gameControllerScript;

    private float pulseTimer;
    public float intensity;

    public float flashSpeed = 1f;
    public float intensityRange = 0.25f;
    public float minimumIntensity = 0.2f;

    public float minSafeDistance = 2f;

    public float masterLightScale = 0.5f;

	// Use this for initialization
	void Start () {
        gameControllerScript = gameController.GetComponent<GameControllerScript>();
	}

    public void setFlash(float closestBallDistance)
    {
        // Maps the distance to a level from 0 to 1; for example, with minSafeDistance 2 and
        // distance 0.5, amt is 1.5 and level is 0.75.
        float amt = (minSafeDistance - closestBallDistance);
        if (amt < 0)
        {
            amt = 0;
        }
        float level = amt / minSafeDistance;

        // With level 0.75 the pulse runs from 0.25 to 1.75 at speed 15; at or beyond the safe
        // distance, level is 0, giving a steady intensity of 1 with no pulse.
        minimumIntensity = 1 - level;
        intensityRange = level;
        flashSpeed = level * 20f;
    }
	
	// Update is called once per frame
	void Update () {

        accelerometerOrientationMobile();

        // Sin + 1 spans 0 to 2, so intensity ranges from minimumIntensity to minimumIntensity + 2
        // × intensityRange before masterLightScale halves it.
        intensity = minimumIntensity + (Mathf.Sin(pulseTimer) + 1) * intensityRange;

        light.intensity = intensity * masterLightScale;

        pulseTimer += Time.deltaTime * flashSpeed;
	}

    private void accelerometerOrientationMobile()
    {
        // Very small tilt vectors are skipped, so the light keeps its last direction instead of
        // taking an unstable or zero forward vector.
        if (gameControllerScript.lightAngleSmoothed.magnitude > 0.1f)
        {
            transform.forward = gameControllerScript.lightAngleSmoothed;
        }
    }
}
