/*
 * Plays a keyframed tutorial by moving one object per track between poses taken from the other
 * objects in that track. setUpTutorialControl must run before the component is enabled, because
 * OnEnable, Update and OnDisable all read the lists it builds. Update advances a frame index on a
 * timer and tweens each track's first object from pose frameIndex to pose frameIndex + 1. OnGUI
 * shows the caption for the current frame and offers skip and repeat buttons through the game
 * controller's rects and styles.
 */
using UnityEngine;

public class tutorialAnimationControl : MonoBehaviour {

    public float secondsPerFrame;
    /// <summary>
    /// Seconds spent on the current frame; it may start negative to delay the first tween.
    /// </summary>
    private float frameCount;

    public GameObject backPlane;
    public float betweenFrameDelay = 0.5f;

    public GameObject[] backGround;
    public GameObject[] foreGround1;
    public GameObject[] foreGround2;
    public GameObject[] foreGround3;
    public GameObject[] foreGround4;
    public GameObject[] foreGround5;
    public GameObject[] foreGround6;
    public GameObject[] foreGround7;
    public GameObject[] foreGround8;

    public PositionData[] backGroundTransform;
    public PositionData[] foreGround1Transform;
    public PositionData[] foreGround2Transform;
    public PositionData[] foreGround3Transform;
    public PositionData[] foreGround4Transform;
    public PositionData[] foreGround5Transform;
    public PositionData[] foreGround6Transform;
    public PositionData[] foreGround7Transform;
    public PositionData[] foreGround8Transform;

    /// <summary>
    /// A negative start value keeps the first pose still; with -1, secondsPerFrame 1 and
    /// betweenFrameDelay 0.5, frame 1 begins after 2.5 s, and each later frame after 1.5 s.
    /// </summary>
    public float initialTimerValue = -1f;

    public int maxFrames = 1000;

    public string[] tutorialStrings;

    public Texture tutorialTitle;

    private GameObject[][] objectList;
    public GameObject tutorialTitlePlane;
    public GameObject frameTitlePlane;
    private PositionData[][] transformList;

    public GameControllerScript gameControlScript;

    private int frameIndex;
    
	// Use this for initialization
	void Awake () {
	    
	}

    public void setUpTutorialControl(GameControllerScript script)
    {
        gameControlScript = script;
        // Element 0 of each track is the object that moves; every element, including element 0,
        // also serves as one keyframe pose.
        objectList = new GameObject[][]{    backGround, foreGround1, foreGround2,
                                            foreGround3, foreGround4, foreGround5,
                                            foreGround6, foreGround7, foreGround8};

        transformList = new PositionData[objectList.Length][];
        int listIndex = 0;
        foreach (GameObject[] objectSet in objectList)
        {
            int objectIndex = 0;
            PositionData[] positionSet = new PositionData[objectSet.Length];
            foreach (GameObject childObject in objectSet)
            {
                // Each pose is snapshot from the object's current local transform, then the object
                // is hidden, so poses record only where they were placed at setup time.
                positionSet[objectIndex] = new PositionData();
                positionSet[objectIndex].eulerAngles = childObject.transform.eulerAngles;
                positionSet[objectIndex].position = childObject.transform.localPosition;
                positionSet[objectIndex].localScale = childObject.transform.localScale;
                positionSet[objectIndex].localRotation = childObject.transform.localRotation;

                childObject.active = false;

                objectIndex++;
            }
            transformList[listIndex] = positionSet;
            listIndex++;
        }

        tutorialTitlePlane.active = false;

	}

    public void OnEnable()
    {
        foreach (GameObject[] objectSet in objectList)
        {
            if (objectSet.Length > 0)
            {
                // Only the moving object of each track is shown; the pose objects stay hidden.
                objectSet[0].active = true;
            }
        }
        backPlane.active = true;
        tutorialTitlePlane.active = true;
        tutorialTitlePlane.renderer.material.mainTexture = tutorialTitle;

        restartTutorial();
    }

    public void restartTutorial()
    {
        // Resets only the timer and index; the objects snap back to pose 0 in the next Update.
        frameCount = initialTimerValue;
        frameIndex = 0;
    }

    public void OnDisable()
    {
        foreach (GameObject[] objectSet in objectList)
        {
            if (objectSet.Length > 0)
            {
                objectSet[0].active = false;
            }
        }
        backPlane.active = false;
        tutorialTitlePlane.active = false;
        frameTitlePlane.active = false;
    }
	
	// Update is called once per frame
	void Update () {

        // Uses the controller's realtimeDelta rather than Time.deltaTime.
        frameCount += gameControlScript.realtimeDelta;
        // The frame advances only after the tween time plus a hold, so each pose stays still for
        // betweenFrameDelay seconds.
        if (frameCount > secondsPerFrame + betweenFrameDelay)
        {
            frameCount = 0;
            frameIndex++;
            frameIndex = Mathf.Clamp(frameIndex, 0, maxFrames);

        }
        // The clamp keeps the tween at the start pose while frameCount is negative and at the end
        // pose during the hold.
        float percent = frameCount / secondsPerFrame;
        percent = Mathf.Clamp01(percent);

        for (int j = 0; j < objectList.Length; j++)
        {
            // A track moves only while a next pose exists, so tracks with one element never move,
            // and a finished track stays at its last tweened pose.
            if (frameIndex < transformList[j].Length - 1)
            {
                GameObject objectToMove = objectList[j][0];
                bool forceToFlash = false;

                PositionData initialPos = transformList[j][frameIndex];

                PositionData finalPos = transformList[j][frameIndex + 1];

                Vector3 currentPosition = Vector3.Lerp(initialPos.position, finalPos.position, percent);
                Vector3 currentRotation = Vector3.Lerp(initialPos.eulerAngles, finalPos.eulerAngles, percent);

                Vector3 currentScale = finalPos.localScale;
                // A negative Y scale on the target pose is a flag that makes the object flash; Y
                // is then forced to 1, so it never changes the real height.
                if (currentScale.y < 0)
                {
                    forceToFlash = true;
                }
                currentScale.y = 1;

                Vector3 currentScale2 = Vector3.Lerp(initialPos.localScale, currentScale, percent);
                // When the target pose's Y is larger, as when leaving a flagged pose, the scale
                // snaps to the target instead of tweening.
                if (initialPos.localScale.y < finalPos.localScale.y)
                {
                    currentScale2 = finalPos.localScale;
                }
                currentScale2.y = 1;

                Quaternion currentLocalRotation = Quaternion.Lerp(initialPos.localRotation, finalPos.localRotation, percent);



                //apply all details
                objectToMove.transform.localPosition = currentPosition;
                objectToMove.transform.localScale = currentScale2;

                // Both messages are sent without requiring a receiver, so tracks without
                // tutorialFlash are unaffected.
                if (forceToFlash == true)
                {
                    objectToMove.SendMessage("SetToFlash", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    objectToMove.SendMessage("TurnOffFlash", SendMessageOptions.DontRequireReceiver);
                }
                
                objectToMove.transform.localRotation = currentLocalRotation;

            }
        }

	}

    void OnGUI()
    {
        string activeString;
        // tutorialStrings is indexed by frame, so a caption shows during that frame's tween and
        // hold; null or empty entries show nothing.
        if (frameIndex < tutorialStrings.Length)
        {
            if (tutorialStrings[frameIndex] != null)
            {
                activeString = tutorialStrings[frameIndex];
                if (activeString != string.Empty)
                {
                    // Controller rects are fractions of the screen; for example, x = 0.1 on a 1920
                    // px wide screen becomes 192 px.
                    Rect tiRect = gameControlScript.tutorialInstructionRect;
                    Rect labelRect = new Rect(  tiRect.x * Screen.width,
                                                tiRect.y * Screen.height,
                                                tiRect.width * Screen.width,
                                                tiRect.height * Screen.height);
                    gameControlScript.instructionStyle.font = gameControlScript.largeFont;
                    GUI.Label(labelRect, activeString, gameControlScript.instructionStyle);
                }
            }
        }


        Rect skipRect = new Rect(gameControlScript.tutorialSkipButtonRect.x * Screen.width,
                                gameControlScript.tutorialSkipButtonRect.y * Screen.height,
                                gameControlScript.tutorialSkipButtonRect.width * Screen.width,
                                gameControlScript.tutorialSkipButtonRect.height * Screen.height);
        // The buttons have empty labels, so their look comes only from the controller's styles.
        if (GUI.Button(skipRect, string.Empty, gameControlScript.skipButtonStyle))
        {
            gameControlScript.playerEndedTutorial();
        }

        Rect repeatRect = new Rect(gameControlScript.tutorialRepeatButtonRect.x * Screen.width,
                                gameControlScript.tutorialRepeatButtonRect.y * Screen.height,
                                gameControlScript.tutorialRepeatButtonRect.width * Screen.width,
                                gameControlScript.tutorialRepeatButtonRect.height * Screen.height);
        if (GUI.Button(repeatRect, string.Empty, gameControlScript.replayTuteButtonStyle))
        {
            restartTutorial();
        }
    }
}

/// <summary>
/// A snapshot of one pose; a negative localScale.y is read by Update as a flash flag, not as a
/// scale.
/// </summary>
public struct PositionData
{
    public Vector3 position;
    public Vector3 eulerAngles;
    public Vector3 localScale;
    public Quaternion localRotation;
}
