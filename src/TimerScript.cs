/*
 * Counts the timer down during the main game while the level is not lost. Once it reaches zero it
 * holds there and calls the controller's timerZero every frame. In timed mode it turns a needle to
 * show the time left.
 */
using UnityEngine;

public class TimerScript : MonoBehaviour {

	public float timerValue = 0;
	private float timerSpeed;

	public GUIStyle timerStyle;
	
	public Rect timerRect;


	public float maximumValue = 30f;

	public GameObject gameControl;
	public GameObject needle;

	private float needleUp = -119.7f;
	private float needleDown = -241.8f;

	private GameControllerScript gameControllerScript;

	void Start () {
		gameControllerScript = gameControl.GetComponent<GameControllerScript>();
	}
	
	void Update () {

		if(gameControllerScript.gameState == GameState.MAIN_GAME) {
			if(!gameControllerScript.levelLost) {
				timerValue -= Time.deltaTime;

				if(timerValue <= 0) {
					timerValue = 0;
					gameControllerScript.timerZero();
				}

				setTimerMesh();
			}
		}
	}

	private void setTimerMesh() {

		Vector3 currentRotation = needle.transform.localEulerAngles;

		if(gameControllerScript.gameMode == GameMode.TIMED && gameControllerScript.gameState == GameState.MAIN_GAME) {

		// Maps linearly from full (needleUp) to empty (needleDown): 15 of 30 seconds left gives
		// -119.7 + 0.5*(-122.1) = -180.75 degrees.
		float rotationDiff = needleDown - needleUp;
		float percentAmount = (1-timerValue/maximumValue);

		float rotationAmount = needleUp + percentAmount*rotationDiff;
		
		currentRotation.y = rotationAmount;
		needle.transform.localEulerAngles = currentRotation;
		} 
		else {
			currentRotation.y = needleUp;
			needle.transform.localEulerAngles = currentRotation;
		}
	}

	public void ressetTimer() {
		timerValue = maximumValue;
		timerSpeed = 0;
	}

	public void incrementTimer(float value) {
		timerValue += value;
		
		// Added time never lifts the timer above maximumValue.
		if(timerValue > maximumValue) {
			timerValue = maximumValue;
		}
	}
}
