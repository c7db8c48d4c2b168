/*
 * Remembers the main camera's rotation at Start so that resetCameraRotate can restore it.
 */
using UnityEngine;

public class cameraRotateScript : MonoBehaviour {

	private Quaternion startRotation;

	void Start () {
		startRotation = Camera.main.transform.rotation;
	}

	public void resetCameraRotate() {
		Camera.main.transform.rotation = startRotation;
	}
}
