/*
 * Forwards a mouse-down as a buttonClicked message, but only while clicks are enabled.
 */
using UnityEngine;

public class graphicButtonScript : MonoBehaviour {

	public bool buttonClickEnabled = false;

	void OnMouseDown () {
		if (buttonClickEnabled) {
			SendMessage("buttonClicked");
		}
	}
}
