/*
 * Moves the GameController's selectedLight to lightHeight units above this object when
 * setBalloonSelected is called.
 */
using UnityEngine;

public class mouseClick : MonoBehaviour {

	public float lightHeight = 1.5f;

	public void setBalloonSelected() {
		GameControllerScript gameControllerScript = GameObject.FindWithTag("GameController").GetComponent<GameControllerScript>();
		gameControllerScript.selectedLight.transform.position = transform.position + Vector3.up * lightHeight;
	}
}
