/*
 * Animates an entrance on each enable: from double size and a 180-degree turn, scale falls 4 per
 * second to 1 and rotation 400 degrees per second to 0.
 */
using UnityEngine;

public class LevelCompleteTextScript : MonoBehaviour {

	private float rotation = 0;
	private Vector3 originalScale;
	private float scale = 1;
	
	// Use this for initialization
	void Start () {
		originalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		
		scale -= Time.deltaTime * 4;
		if (scale < 1) {
			scale = 1;	
		}
		transform.localScale = originalScale * scale; 
		rotation -= Time.deltaTime * 400;
		if (rotation <0) {
			rotation = 0;	
		}
		transform.eulerAngles = new Vector3(0,-rotation,0);
		
		
		
	}
	
	private void OnEnable() {
		scale = 2;
		rotation = 180;
	}
}
