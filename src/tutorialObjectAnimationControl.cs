/*
 * Places this object between two entries of parallel keyframe arrays: a Y rotation from rotations
 * and a world position from positions.
 */
using UnityEngine;

public class tutorialObjectAnimationControl : MonoBehaviour {

    public float[] rotations;
    public Vector3[] positions; 

    // Use this for initialization
	void Start () {      

	    
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    private void setImagePosition(float framePosition)
    {
        // The integer part picks the keyframe and the fraction blends to the next; for example,
        // 2.25 blends frames 2 and 3 at 25%.
        int firstFrame = Mathf.FloorToInt(framePosition);
        float percentBetweenFrames = framePosition - firstFrame;
        int secondFrame = firstFrame + 1;
        // Past the last keyframe, the blend is pinned to the final entry; framePosition must be
        // non-negative and below rotations.Length, and positions must be at least as long as
        // rotations.
        if (secondFrame >= rotations.Length)
        {
            secondFrame = rotations.Length - 1;
            percentBetweenFrames = 1;
        }
        float rotationAmount = Mathf.Lerp(rotations[firstFrame], rotations[secondFrame], percentBetweenFrames);
        Vector3 eulersAngle = new Vector3(0, rotationAmount, 0);
        // Only world Y rotation is set, so any X or Z tilt on the object is replaced by zero.
        transform.eulerAngles = eulersAngle;

        //set position
        Vector3 currentPosition = Vector3.Lerp(positions[firstFrame], positions[secondFrame], percentBetweenFrames);
        transform.position = currentPosition;
    }
}
