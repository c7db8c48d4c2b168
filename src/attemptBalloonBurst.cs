/*
 * Turns a held mouse button or touch into a line of balloons, then scores and removes the line on
 * release. Each call to UpdateBalloonBurst casts a ray from the main camera while button 0 is
 * down, and selectBalloon grows or trims the list. After release, a line of two or more is burst
 * and the list is cleared either way. Start must have found the GameControllerScript on the same
 * object before any burst, since scoring, timers and the shared ball list all go through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class attemptBalloonBurst : MonoBehaviour {

	public List<GameObject> selectedBalloons;
	public GameObject scoreEffectObject;
	public GameObject finesseEffectObject;
	public Color scoreColor = Color.white;
	public float scoreEffectSpeed = 1f;
	public float particleSpawnRate = 20f;

	private GameControllerScript gameControllerScript;

	void Start () {
		gameControllerScript = GetComponent<GameControllerScript>();
	}

	public void UpdateBalloonBurst() {
		if (Input.GetMouseButton(0)) {
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
				balloonScript balloon = hit.collider.GetComponent<balloonScript>();
				// Balloons marked dead are never added, even when the ray still hits them.
				if (balloon != null && !balloon.isDead) {
					selectBalloon(balloon);
				}
			}
		}
		else if (selectedBalloons.Count > 0) {
			if (selectedBalloons.Count >= 2) {
				burstLine();
			}
			selectedBalloons.Clear();
		}
	}

	private void selectBalloon(balloonScript balloon) {
		GameObject balloonObject = balloon.gameObject;
		int count = selectedBalloons.Count;
		// A line can begin on any balloon except a white ball.
		if (count == 0) {
			if (!balloon.isWhiteBall()) {
				selectedBalloons.Add(balloonObject);
			}
			return;
		}
		GameObject lastBalloon = selectedBalloons[count - 1];
		// Dragging back onto the second-to-last balloon removes the last one. For example, the
		// line A, B, C becomes A, B when the ray reaches B again.
		if (count >= 2 && balloonObject == selectedBalloons[count - 2]) {
			selectedBalloons.RemoveAt(count - 1);
			return;
		}
		// A balloon already in the line is never added twice, and a white ball never joins.
		if (selectedBalloons.Contains(balloonObject) || balloon.isWhiteBall()) {
			return;
		}
		// A new balloon must be a current neighbour of the line's last balloon and must pass the
		// colour check.
		if (lastBalloon.GetComponent<balloonScript>().proximityScript.isNeighbour(balloonObject) && matchesLine(balloon)) {
			selectedBalloons.Add(balloonObject);
		}
	}

	// Jokers match any colour; otherwise the line keeps the colour of its first coloured balloon.
	private bool matchesLine(balloonScript balloon) {
		if (balloon.isJoker()) {
			return true;
		}
		// The first non-joker balloon in the line decides the colour. A line of only jokers
		// accepts any colour; for example, after J, J, R only red balloons or jokers can follow.
		foreach (GameObject selected in selectedBalloons) {
			balloonScript selectedScript = selected.GetComponent<balloonScript>();
			if (!selectedScript.isJoker()) {
				return selectedScript.getBalloonColor() == balloon.getBalloonColor();
			}
		}
		return true;
	}

	private void burstLine() {
		int length = selectedBalloons.Count;
		int awardBonus = gameControllerScript.checkForAwardCompletion();
		bool isFinesse = gameControllerScript.checkFinesseMultiplier();
		// The award and finesse checks run before the count-down is restarted for this line.
		gameControllerScript.startFinessCountDownTimer();

		int points = 0;
		int multiplier = 0;
		foreach (GameObject selected in selectedBalloons) {
			balloonScript script = selected.GetComponent<balloonScript>();
			points += script.pointsValue;
			if (script.isJoker()) {
				multiplier += script.multiplierValue;
			}
		}
		// Jokers add their multiplierValue together, and a line without jokers counts as times 1.
		// For example, 30 points with jokers of 2 and 3 and a finesseMultiplier of 2 gives 30 × 5
		// × 2 = 300, plus any award bonus.
		if (multiplier == 0) {
			multiplier = 1;
		}
		int lineScore = points * multiplier * gameControllerScript.finesseMultiplier + awardBonus;
		gameControllerScript.persistentData.incrementScore(lineScore, length);

		// Effects appear at the last balloon selected, where the finger was lifted.
		Vector3 effectPosition = selectedBalloons[length - 1].transform.position;
		GameObject scoreEffect = Instantiate(scoreEffectObject, effectPosition, Quaternion.identity) as GameObject;
		scoreEffect.GetComponent<ScoreEffectScript>().setUp(scoreColor, lineScore.ToString(), scoreEffectSpeed, particleSpawnRate, false);
		if (isFinesse) {
			GameObject finesseEffect = Instantiate(finesseEffectObject, effectPosition, Quaternion.identity) as GameObject;
			finesseEffect.GetComponent<FinesseEffectScript>().setUp(scoreColor, "x" + gameControllerScript.finesseMultiplier, scoreEffectSpeed, particleSpawnRate);
		}

		// The sound and timer take the line length before the balloons are removed.
		gameControllerScript.startBallRemoveSound(length);
		gameControllerScript.incrementTimer(length);
		foreach (GameObject selected in selectedBalloons) {
			balloonScript script = selected.GetComponent<balloonScript>();
			script.destroyBalloon();
			// Each balloon is also removed from the controller's ballScripts, the list the spawner
			// fills.
			gameControllerScript.ballScripts.Remove(script);
		}
	}
}
