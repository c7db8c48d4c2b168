/*
 * Spins the object continuously about its y axis at 130 degrees per second.
 */
using UnityEngine;

public class SetStarAnimation : MonoBehaviour {

	private float rotationSpeed = 130;
		
	void Start () {
		
	}	
			
	void Update () {
		Vector3 rotation = transform.eulerAngles;
		rotation.y += rotationSpeed*Time.deltaTime;

		transform.eulerAngles = rotation;
	}
}
