/*
 * Jumps the caption to double size and half a turn on enable, shrinks it back within a quarter
 * second, unwinds the spin over about 0.45 seconds, then settles into a slowly fading sine pulse
 * around its original scale.
 */
using UnityEngine;

public class GameOverTextScript : MonoBehaviour
{
	float scale = 1.0f;
	float rotation;
	Vector3 originalScale;
	bool pulse;
	float pulseAmplitude;

	void Start ()
	{
		originalScale = transform.localScale;
	}
	
	void Update ()
	{

	// Map scale factor to a pulse.
		scale -= Time.deltaTime*4;
		if(scale < 1)
		{
			scale = 1;
			pulse = true;
		}
		
		if(pulse==true)
		{
			scale = 1+pulseAmplitude*Mathf.Sin(Time.timeSinceLevelLoad*20);
			pulseAmplitude *= .99f;
		}
	
		
		transform.localScale = originalScale*scale;
		
	// Rotate the object around.
		rotation -= Time.deltaTime*400;
		if(rotation < 0)
			rotation = 0;
		transform.eulerAngles = new Vector3(0,rotation,0);
	}
	
	void OnEnable () 
	{
		scale = 2;
		rotation = 180;
		pulseAmplitude = .04f;
		pulse = false;
	}	
}
