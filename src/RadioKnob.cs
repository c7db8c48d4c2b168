using UnityEngine;

public class RadioKnob : MonoBehaviour {
	public Texture2D knobTexture;
	public Rect[] knobPositions;
	float [] knobMinimums, knobMaximums, knobSetting;
	int numberKnobs;
	// Use this for initialization
	void Start () {
		numberKnobs = knobPositions.Length;
		knobMinimums = new float[numberKnobs];
		knobMaximums = new float[numberKnobs];
		knobSetting = new float[numberKnobs];
	}
	
	// Update is called once per frame
	void Update () {
	}
}
