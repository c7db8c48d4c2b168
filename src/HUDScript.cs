/*
 * Drives the in-game HUD in one of two modes chosen once in Start and stored as PCHUD on the
 * GameControllerScript of the same object. In roller mode, Update eases a displayed score and
 * level toward the saved values and turns 3D digit rollers like an odometer, ticking on each
 * carry. In that mode, a state machine also slides a row of six award tokens in and out as the
 * best award line changes. In PC mode the rollers are hidden, and OnGUI draws score, level, timer,
 * a pause button and award icons as screen-relative IMGUI elements instead.
 */
using UnityEngine;
using System;

public class HUDScript : MonoBehaviour {
	public Rect twistAnticlockwise;
	public Rect twistClockwise;
	public Rect restart;
	public Rect menu;
	public Rect restartLevel;
	public Rect scoreBox;
	public Rect levelBox;
	public GUIStyle hudStyle;
	public GUIStyle hudStyleText;
	public GameObject[] timerRollers;
	public GameObject[] scoreRollers;
	public GameObject[] levelRollers;
	public GameObject pauseButton;
	public Rect awardBarRect;
	public float awardBarSpacing;
	private GameControllerScript gameControllerScript;
	/// <summary>
	/// Per-second step for the displayed counters; both the score and level updates recompute it
	/// every frame, so no value carries between them.
	/// </summary>
	private float scoreIncrementSpeed = 5f;
	private Quaternion QrollerFix = Quaternion.AngleAxis(0,Vector3.up);
	/// <summary>
	/// Displayed values that trail persistentData score and level so the rollers count up instead
	/// of jumping; ResetHUD snaps them to the real values.
	/// </summary>
	private float cosmeticScore = 0;
	private float cosmeticLevel = 0;
	/// <summary>
	/// Local angle, in degrees about the left axis, at which a roller shows the digit 0.
	/// </summary>
	public float zeroRotation;
	public AudioClip counterTick;
	
	
	//PC HUD
	public bool forcePCHUD = true;
	public GameObject topBlank;
	public GameObject bottomBlank;
	public Rect scoreRect;
	public Rect levelRect;
	public Rect timerRect;
	public Rect PCAwardRect;
	public Rect PCPauseRect;
	public float PCAwardBarSpacing;
	public Texture2D awardTextureBar;
	public GameObject[] awardIconPositions;
	public GUIStyle awardMultiplierStyle;
	
	/// <summary>
	/// Resting world positions of the token slots, captured in Start; the slide offset is always
	/// added to these, never to the current position, so motion does not accumulate.
	/// </summary>
	private Vector3 [] tokenRestPositions;
	public Vector3 spawnAwardAnimationYOffset;
	/// <summary>
	/// Slide offset of the whole token row; x runs from -9 at the start of a slide-in to 0 at rest.
	/// </summary>
	public Vector3 awardAnimationYOffset;
	/// <summary>
	/// Number of award slots; awardIconPositions must hold at least this many objects.
	/// </summary>
	private int visibleTokens= 6;
	//Award Animation
	private int currentAwardIndex;
	/// <summary>
	/// Award index the row last slid in for; -1 differs from any non-negative index, so the first
	/// frame starts a slide-in.
	/// </summary>
	private int oldAwardIndex = -1;
	/// <summary>
	/// Line the token row shows; held fixed during MOVING_OFF so the departing row keeps its old
	/// tokens.
	/// </summary>
	private string currentTargetLine = string.Empty;
	private string newTargetLine = string.Empty;
	private AwardAnimationState awardAnimationState;
	/// <summary>
	/// Leftward speed while moving off; reset to 1 on each slide-in.
	/// </summary>
	private float outVelocity;
	public float rotationSpeed = 100;
	private float awardRotation;
	public GameObject awardParticleSpawnerProt;
	
	//Pause button
	public Rect pauseButtonBackgroundRect;
	public Rect pauseButtonRect;
		
	
	// Use this for initialization
	void Start () {
		
		//caclulate resting positions
		tokenRestPositions = new Vector3[visibleTokens];
		// Must run before any animation frame moves the tokens, since it records where they rest.
		for (int i = 0; i<visibleTokens;i++){
			tokenRestPositions[i] = awardIconPositions[i].transform.position;			
		} 
		gameControllerScript = GetComponent<GameControllerScript>();
		// The result is stored on the controller, and both Update and OnGUI branch on it every
		// frame.
		if (forcePCHUD||Application.platform == RuntimePlatform.WindowsWebPlayer) {
			
			
			gameControllerScript.PCHUD = true;
			setUPPCHUD();
		} else {
			gameControllerScript.PCHUD = false;
		}
	}
	
	/// <summary>
	/// Shows the two blank panels and deactivates every roller and the 3D pause button, which OnGUI
	/// replaces with text and an IMGUI button.
	/// </summary>
	private void setUPPCHUD() {
		
		topBlank.active = true;
		bottomBlank.active  = true;
		foreach (GameObject go in timerRollers) {
			go.active = false;	
		}
		foreach (GameObject go in scoreRollers) {
			go.active = false;	
		}
		foreach (GameObject go in levelRollers) {
			go.active = false;	
		}
		pauseButton.active = false;
	}
	
	
	
	// Update is called once per frame
	void Update () {
		// Rollers update in every game state, the award row only in MAIN_GAME; in PC mode OnGUI
		// reads the live values directly.
		if (!gameControllerScript.PCHUD) {
			upDateScoreRollers();
			upDateLevelRollers();
			upDateSetRollers();
			if (gameControllerScript.gameState == GameState.MAIN_GAME) {
				drawAwardTargetBar();
				upDateAwardTargetBar();
			}
		} 
			
		
	}
			
	
	/// <summary>
	/// Spawns a particle spawner at each token drawAwardTargetBar left visible and destroys each
	/// spawner after two seconds.
	/// </summary>
	private void createAcheivedParticles() {
			
		foreach (GameObject go in awardIconPositions) {
			if (go.renderer.enabled) {
					GameObject particleSpawner;
					particleSpawner = (GameObject)Instantiate(awardParticleSpawnerProt,go.transform.position,Quaternion.identity);
					Destroy(particleSpawner,2);
			}
		}
	}
	
	/// <summary>
	/// Runs the award row through OFF, MOVING_IN, IN, MOVING_OFF and back to OFF. A new best index
	/// starts a slide-in when OFF, or a slide-off with particles when IN; changes during a slide
	/// wait. oldAwardIndex changes only on slide-in, so once the old row reaches OFF the index
	/// still differs and the new row slides in on the next frame.
	/// </summary>
	private void upDateAwardTargetBar() {
		// Caps the slide-in speed, in units per second.
		float maxSpeed = 7;
		float speedFactor = 5;
		
		newTargetLine = gameControllerScript.getBestAwardLine(out currentAwardIndex);
		
		if (currentAwardIndex != oldAwardIndex) {
			if (awardAnimationState == AwardAnimationState.OFF) {
				currentTargetLine = newTargetLine;
				awardAnimationYOffset = new Vector3(-9,0,0);
				awardAnimationState = AwardAnimationState.MOVING_IN;
				oldAwardIndex = currentAwardIndex;
				currentTargetLine = newTargetLine;
				outVelocity = 1;
			} else if (awardAnimationState == AwardAnimationState.IN)  {
				awardAnimationState = AwardAnimationState.MOVING_OFF;
				createAcheivedParticles();
			}
			
		}
		
		if (awardAnimationState == AwardAnimationState.MOVING_IN) {

			// Speed is five times the remaining distance, capped at 7: from x = -9 the raw 45 is
			// capped to 7, and one unit away it drops to 5, so the row eases into place.
			Vector3 dir= -awardAnimationYOffset.normalized;
			float speed = awardAnimationYOffset.magnitude * speedFactor;
			if (speed >maxSpeed) {
				speed = maxSpeed;
			}
			
			Vector3 vel = dir * speed * Time.deltaTime;
			awardAnimationYOffset += vel;
			// The proportional step only approaches zero, so the row counts as settled within 0.01
			// units.
			if (awardAnimationYOffset.magnitude <0.01f) {
				awardAnimationState = AwardAnimationState.IN;
			}
			// Spin follows the horizontal step, so tokens turn fast while travelling and stop
			// turning as they settle.
			awardRotation += Time.deltaTime* vel.x * rotationSpeed *2;
		} else if (awardAnimationState == AwardAnimationState.MOVING_OFF) {

		
			// Accelerates by 15 per second from 1 to at most 14, reaching the cap after about 0.87
			// seconds.
			outVelocity+= Time.deltaTime*15;
			if (outVelocity >14) {
				outVelocity = 14;	
			}
			awardAnimationYOffset.x -= outVelocity * Time.deltaTime;

			
			
			// Past -9, the offset a slide-in starts from, the row is gone and the next line may
			// enter.
			if (awardAnimationYOffset.x < -9f) {
				awardAnimationState = AwardAnimationState.OFF;
			}
			awardRotation -= Time.deltaTime* outVelocity * rotationSpeed * 0.01f;
				
		}
		
		//make sure the target line is always display the best one, except when in the process of moving off	
		if (awardAnimationState != AwardAnimationState.MOVING_OFF) {
			currentTargetLine = newTargetLine;
		}
	}
	
	public void ResetHUD() {
		cosmeticScore = gameControllerScript.persistentData.score;
		cosmeticLevel = gameControllerScript.persistentData.level;
	}
	
	private void upDateScoreRollers() {
		
		if (cosmeticScore < gameControllerScript.persistentData.score) {
		
			// Speed is 1 plus half the remaining gap: a gap of 100 climbs at 51 per second and
			// slows as it closes, while the final step is clamped below so it lands exactly.
			scoreIncrementSpeed = 1+(gameControllerScript.persistentData.score - cosmeticScore)/2;
			cosmeticScore += Time.deltaTime * scoreIncrementSpeed;
			if (cosmeticScore > gameControllerScript.persistentData.score) {
				cosmeticScore = gameControllerScript.persistentData.score; 
			}
			
		}	
		
		upDateRollers(scoreRollers, cosmeticScore);		
	}
	
	private void upDateLevelRollers() {
		if (cosmeticLevel < gameControllerScript.persistentData.level) {
		
			scoreIncrementSpeed = 1+(gameControllerScript.persistentData.level - cosmeticLevel)/2;
			cosmeticLevel += Time.deltaTime * scoreIncrementSpeed;
			if (cosmeticLevel > gameControllerScript.persistentData.level) {
				cosmeticLevel = gameControllerScript.persistentData.level; 
			}
			
		}	
			
		// Level is shown one-based.
		upDateRollers(levelRollers, cosmeticLevel+1);						
	}
		
	
	private void upDateSetRollers() {
		// These rollers display currentLevelSet plus one.
		upDateRollers(timerRollers,  gameControllerScript.persistentData.currentLevelSet+1);		
	}
	
	/// <summary>
	/// Splits a value into decimal digits, units at rollers[0], and turns them like an odometer.
	/// The units roller turns with the fraction; once its digit passes 9, the excess turns each
	/// higher roller while every digit below it reads 9. For 199.5 the rollers get 9.5, 9.5 and
	/// 1.5; for 129.5 they get 9.5, 2.5 and 1.
	/// </summary>
	private void upDateRollers(GameObject[] rollers, float runningScore) {
		
		int len = rollers.Length;
		int floorScore = (int)(runningScore /10);
		float digitScore = runningScore - floorScore*10;
		float flipRotation = 0;
		
		setRoller (rollers[0],digitScore, flipRotation);
		
		if (digitScore > 9) {
			flipRotation = digitScore -9;
			
			// Ticks only in the first tenth of a carry and only if this object's AudioSource is
			// idle, so each rollover ticks once, at a quarter of the saved sound level.
			if (!audio.isPlaying && flipRotation < 0.1f) {
				audio.clip = counterTick;
				audio.pitch =1;
				audio.volume =gameControllerScript.persistentData.soundLevel*0.25f;
				if (audio.volume < 0 ) {
					return;	
				}
				audio.Play();
			}
		}
		
		
		for (int i = 1;i<len;i++) {
			// Truncating drops the fraction, so higher rollers move only through flipRotation.
			runningScore = (int)(runningScore/10);
			floorScore =(int)(runningScore/10);
			digitScore = runningScore - floorScore * 10;
			setRoller(rollers[i],digitScore,flipRotation);
			// A carry passes on only through digits reading 9.
			if (digitScore !=9) {
				flipRotation = 0;	
			}
		}
		
	}
	
	/// <summary>
	/// Ten digits span 360 degrees, 36 each; digit 2.5 gives zeroRotation minus 90.
	/// </summary>
	private void setRoller(GameObject roller, float digitValue, float flipRotation) {
		float rotation = (digitValue + flipRotation) * -36 + zeroRotation;
		Quaternion QRotation = Quaternion.AngleAxis(rotation,Vector3.left) * QrollerFix;
		roller.transform.localRotation = QRotation;
	}
	
	void OnGUI() {
		GUI.depth =1;
		
		if (gameControllerScript.gameState == GameState.MAIN_GAME) {
			if (gameControllerScript.PCHUD) {
				doPCHUD ();	
			} else {
				doMobileHUD();	
			}
		}
	}
	
	/// <summary>
	/// Only y and height are scaled by screen height; x and width are kept as given.
	/// </summary>
	private Rect scaleRect(Rect originalRect) {
		Rect scaledRect = new Rect ();
		scaledRect.x = originalRect.x; 
		scaledRect.width = originalRect.width;
		scaledRect.y = originalRect.y * Screen.height;
		scaledRect.height = originalRect.height * Screen.height;
		
		return scaledRect;
	}
	
	public void doMobileHUD() {
	}
	
	/// <summary>
	/// Hides all six slots, then draws the line right-aligned: a three-character line fills slots
	/// 3, 4 and 5, so it must not exceed visibleTokens. Each shown token sits at its rest position
	/// plus the slide offset, with the shared spin as its y angle.
	/// </summary>
	private void drawAwardTargetBar() {
		
		string toDisplay =currentTargetLine;
		
		Texture awardTexture;
		int targetLen = currentTargetLine.Length;
		int startPos = visibleTokens - targetLen;
		
		for (int i =0; i<visibleTokens;i++) {
			awardIconPositions[i].renderer.enabled = false;	
		}
		
		if (awardAnimationState == AwardAnimationState.MOVING_OFF) {
			// Upper case maps every token to its index-0 texture, so a departing row shows all
			// tokens in that variant.
			toDisplay = toDisplay.ToUpper();
		}

		foreach (char chr in toDisplay) {
		
			switch (chr)
            {
                case 'B':
                    awardTexture = gameControllerScript.ballAcheivement[0];
                    break;
                case 'C' :
                    awardTexture = gameControllerScript.cubeAcheivement[0];
                    break;
                case 't':
                    awardTexture = gameControllerScript.triangleAcheivement[1];
                    break;
                case 'b':
                    awardTexture = gameControllerScript.ballAcheivement[1];
                    break;
                case 'c':
                    awardTexture = gameControllerScript.cubeAcheivement[1];
                    break;
                case 'T' :
                    awardTexture = gameControllerScript.triangleAcheivement[0];
                    break;
                
                // Any other character falls back to the index-0 ball texture.
                default:
                    awardTexture = gameControllerScript.ballAcheivement[0];
                    break;
            }
		
							
			awardIconPositions[startPos].renderer.material.mainTexture = awardTexture;
			awardIconPositions[startPos].renderer.enabled = true;
			
			Vector3 newPos = tokenRestPositions[startPos] + awardAnimationYOffset;
			
			awardIconPositions[startPos].transform.position = newPos;
			Vector3 rotation = awardIconPositions[startPos].transform.eulerAngles;
			rotation.y = awardRotation;
			awardIconPositions[startPos].transform.eulerAngles = rotation;
			startPos++;
		}
	}
		
	
	private void doPCHUD() {
	
		// Rect fields hold screen fractions; scoreRect.x of 0.1 on a 1280-pixel-wide screen puts
		// the box at x = 128.
		Rect rect = new Rect(Screen.width * scoreRect.x, Screen.height * scoreRect.y, Screen.width * scoreRect.width, Screen.height * scoreRect.height);
		string stringToDisplay = "Score: " + gameControllerScript.persistentData.score;
		GUI.TextArea(rect,stringToDisplay,hudStyleText);
		
		rect = new Rect(Screen.width * levelRect.x, Screen.height * levelRect.y, Screen.width * levelRect.width, Screen.height * levelRect.height);
		stringToDisplay = "Level: " + (gameControllerScript.persistentData.level +1);
		GUI.TextArea(rect,stringToDisplay,hudStyleText);
		
		rect = new Rect(Screen.width * timerRect.x, Screen.height * timerRect.y, Screen.width * timerRect.width, Screen.height * timerRect.height);
		stringToDisplay = "Timer: " + (int)gameControllerScript.timerValue;
		GUI.TextArea(rect,stringToDisplay,hudStyleText);
		
		
		rect = new Rect(Screen.width * PCPauseRect.x, Screen.height * PCPauseRect.y, Screen.width * PCPauseRect.width, Screen.height * PCPauseRect.height);
		if (GUI.Button(rect,"PAUSE",hudStyle)) {
			gameControllerScript.pauseButtonPressed();
		}
		
		drawPCAwards();
	}
	
	/// <summary>
	/// Draws the best award line left to right as textures, then the award multiplier in the slot
	/// after the last icon. Width and spacing scale by screen height rather than width, so icons
	/// keep their shape on any aspect ratio.
	/// </summary>
	private void drawPCAwards() {
		Rect currentRect = new Rect(Screen.width,Screen.height,Screen.width,Screen.height);
		currentRect.x = Screen.width * PCAwardRect.x;
		currentRect.y = Screen.height * PCAwardRect.y;
		currentRect.width = Screen.height * PCAwardRect.width;
		currentRect.height = Screen.height * PCAwardRect.height;
		int index;
		string target = gameControllerScript.getBestAwardLine(out index);
		Texture tex;
		foreach (char chr in target) {
			
			switch (chr)
            {
                case 'B':
                    tex = gameControllerScript.ballAcheivement[0];
                    break;
                case 'C' :
                    tex = gameControllerScript.cubeAcheivement[0];
                    break;
                case 'b':
                    tex = gameControllerScript.ballAcheivement[1];
                    break;
                case 'c':
                    tex = gameControllerScript.cubeAcheivement[1];
                    break;
                
                case 'T' :
                    tex = gameControllerScript.triangleAcheivement[0];
                    break;
                case 't':
                    tex = gameControllerScript.triangleAcheivement[1];
                    break;
                default:
                    tex = gameControllerScript.ballAcheivement[0];
                    break;
            }
			
			
			GUI.DrawTexture(currentRect,tex); 			
			currentRect.x += PCAwardBarSpacing * Screen.height;
		}
		
		
		string text =gameControllerScript.persistentData.getAwardMultiplierValue().ToString();
		GUI.Box(currentRect, text,awardMultiplierStyle);
		
		
	} //end drawPCAwards
	
} //end class
