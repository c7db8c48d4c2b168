/*
 * Pulses this object's scale while flashing is on, using unscaled time so the pulse still runs
 * when the time scale is zero. The base scale is captured once in Start, and SetToFlash and
 * TurnOffFlash switch the pulse on and off by message.
 */
using UnityEngine;

public class tutorialFlash : MonoBehaviour {

    private float timer;
    private Vector3 originalScale;

    private bool flashOn = false;

	// Use this for initialization
	void Start () {
        originalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {

        if (flashOn)
        {
            timer += Time.unscaledDeltaTime;
            // The scale swings between 0.9 and 1.1 times the base scale, with a period of about
            // 0.63 s (2π / 10).
            float scale = 1f + 0.1f * Mathf.Sin(timer * 10f);
            transform.localScale = originalScale * scale;
        }
        else
        {
            // Holding the timer at zero while off makes every flash start from the base scale.
            timer = 0f;
        }
	}

    public void SetToFlash()
    {
        flashOn = true;
    }

    public void TurnOffFlash()
    {
        timer = 0f;
        flashOn = false;
    }
}
