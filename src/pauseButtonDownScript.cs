using UnityEngine;

public class pauseButtonDownScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void buttonClicked()
    {
        GameObject.FindWithTag("GameController").GetComponent<GameControllerScript>().pauseButtonPressed();
    }
}
