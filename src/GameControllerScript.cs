/*
 * Runs a Unity balloon-matching game as one state machine held in gameState. Update dispatches per
 * frame to the front-end swipe handler, the main-game loop or the tutorial freeze; FixedUpdate
 * runs the level-set carousel spring; and OnGUI draws the immediate-mode screen for prevGameState
 * while a vertical slide offset moves menus on and off screen. A PersistentData object, built in
 * Start, carries level, score, settings and purchase state, and most flows save it at level end,
 * quit or purchase. Store callbacks registered in setUpAndroidMarket move the state through
 * waiting, success and failure screens. Start must run before anything else, because it builds
 * persistentData and looks up the sibling components every other method uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System;
using System.Security.Cryptography;


/// <summary>
/// Expects balloonSpawner, attemptBalloonBurst, HUDScript and an AudioSource on the same
/// GameObject, since Start fetches the first three with GetComponent and the win and lose stings
/// play through the built-in audio property.
/// </summary>
public class GameControllerScript: MonoBehaviour
{
	public float versionNumber;
	/// <summary>
	/// Score multiplier for quick successive matches: 1 with no streak, then 10, 20, 30 and so on
	/// while finesseCountDown keeps being refreshed.
	/// </summary>
	public int finesseMultiplier;
	/// <summary>
	/// Seconds left in the current finesse window; doMainGameControl lowers it by scaled frame time
	/// and clamps it at 0.
	/// </summary>
	public float finesseCountDown = 0;
	/// <summary>
	/// Length of the finesse window that startFinessCountDownTimer restores.
	/// </summary>
	public float finesseCountDownStart = 4f;

	public bool accessAllSetts = false;

	/// <summary>
	/// Latches after the first inventory query, so the store is queried only once per run after
	/// billing support is reported.
	/// </summary>
	private bool inventoryRead;

	/// <summary>
	/// Live balloons for the current level; removeOldBalloons destroys their GameObjects and
	/// empties the list. Several loops below skip null entries.
	/// </summary>
	public List<balloonScript> ballScripts;
	
	/// <summary>
	/// setupFonts takes the first entry whose pointSize reaches each target and falls back to the
	/// last entry, so listing fonts in ascending size gives the closest fit.
	/// </summary>
	public FontData[] fonts;

	public Font vSmallFont;
	public Font smallFont;
	public Font mediumFont;
	public Font largeFont;
	public Font vLargeFont;
	public Font bigFont;

	// ############# Persistent data ################
	/// contains things like settings level name etc..
	public PersistentData persistentData;
	
	public GameObject balloons;
	public GameObject timer;

	//lets manage game state, and game type
	public GameState gameState = GameState.FRONT_END;
	public GameMode gameMode;
	/// <summary>
	/// Set once per level by initializeLevelWon and initializeLevelLost and cleared by
	/// restartLevel; only one of them drives the frame in doMainGameControl.
	/// </summary>
	public bool levelWon, levelLost;
	/// <summary>
	/// prevGameState is copied from gameState in OnGUI only outside MAIN_GAME, so during play it
	/// keeps the last menu state and that menu goes on drawing while it slides away.
	/// </summary>
	public GameState oldGameState, prevGameState;

	//the line spacing in the menus
	public float menuButtonSpacing = 0.5f;
	public GUIStyle menuButtonStyle;
	public GUIStyle menuSmallTextButtonStyle;
	public GUIStyle menuTitleStyle;
	public GUIStyle plainText;
	public GUIStyle plainMediumText;
	
	//menu button rects
	public Rect mode1Button;
	public Rect backToMenu;
	public Rect menuTitle;
	
	public Texture2D menuBackGround;
	public Rect menuBackgroundsize;

	//lighting stuff
	private Vector3[] lightAngle = new Vector3[3];
	/// <summary>
	/// Average of the last three normalized accelerometer directions kept in lightAngle, newest
	/// first; zero when the device reports no acceleration.
	/// </summary>
	public Vector3 lightAngleSmoothed;
	
	//the size of the balloon's bounds
	public float maximumValue = 30;
	
	//the rectangle scrore counters

	public Rect subScoreRect1;
	public Rect subScoreRect2;
	public Rect subScoreRect3;

	/// <summary>
	/// Screen width the fonts were last chosen for; it starts at 0, so the first Update always
	/// chooses fonts.
	/// </summary>
	private float oldScreenWidth;

    //update that ball
    private GameObject failureBall;
	
	//number of instruction pages
	private int instructionPage = 0;
	
	
	//the length of the win or lose
	private float gameOverTimer;
	
	
	//object that tracks currently selected light
	public Light selectedLight;
	
	
	//the timer that counts down as the game progresses
	public float timerSpeed = 0.25f;

	
	//script variable declarations
	public balloonSpawner balloonSpawnerScript;
	/// <summary>
	/// Holds the selected-balloon list read by the award checks and is ticked by doMainGameControl
	/// while no level is over.
	/// </summary>
	private attemptBalloonBurst balloonBurstScript;

	private HUDScript hudScript;
	
	//stuff to trap the menu engine
	public AudioSource menuMotor;
	/// <summary>
	/// Written by controlSlideMenu: true only while the menu rests at pauseSlideMenuTarget.
	/// </summary>
	bool menuButtonsEnabled = false;
	
	//the ball remove audio source
	public int ballRemoveSoundCount = 0;
	public AudioClip ballRemoveSound;
	/// <summary>
	/// Pitch of the next removal click; it starts at 1 and rises by 1 per click, and the click
	/// volume falls in proportion.
	/// </summary>
	private float ballRemovePitch;
	
	private float ballRemoveSoundTimer;

	public AudioSource ballsRemovedSound;

	
	//the Option screen variable
	private GameState returnState = GameState.FRONT_END;
	public GUIStyle subScore;
	string appName="TiltAndSwipe";
	
	public AudioClip loseSound, winSound, longLineSound, finesseSound,winLevelSetSound;
	
	/// <summary>
	/// Requests to play the lose or win sting once levelOverSFXTimer runs out in
	/// controlBallRemoveSound.
	/// </summary>
	private bool playLoseSound, playWinSound;
	/// <summary>
	/// Delay before the win or lose sting; it is set to 0.01 s on a loss and to 0.05 s after the
	/// last removal click, so the sting follows the click run.
	/// </summary>
	private float levelOverSFXTimer;
	
	
	
	//stuff for the radio knob control
	public Texture2D knobTexture;
	/// <summary>
	/// Its length fixes the size of the knob arrays built in setUpRadioKnobs.
	/// </summary>
	public Vector2[] knobPositions;
	public int[] knobSteps;
	private float[] knobMinimums;
	private float[] knobMaximums;
	/// <summary>
	/// Current option choice per row, indexed by OPTION_KNOBS; options reads it from persistentData
	/// and writes it back on each GUI pass.
	/// </summary>
	private int[] knobSetting;
	public GUIStyle knobStyle;
	public GUIStyle knobTextStyle;
	public Texture2D knobDial;
	
	private int numberKnobs;
	
	public float knobRadius;
	public float dialRadius;
	public float knobZeroAngle;
	
	public string[] knobNames;
	
	/// <summary>
	/// Score at the start of the current level set; leaving a paused game for the menu restores it,
	/// dropping points earned since.
	/// </summary>
	private int levelStartScore;
	
	//sound when jiggle balloons breaks
	public AudioClip meterBreaking;
	
	
	public GameObject tutorialObject;
	
	
	/// <summary>
	/// Remaining timed-mode time, kept between 0 and maximumValue; reaching 0 loses the level.
	/// </summary>
	public float timerValue;
	
	
	public Rect levelSetNumberRect, levelSetBodyRect;
	
	//stuff for the trophies
	public Texture[] ballAcheivement, cubeAcheivement, triangleAcheivement;
	
	public GameObject mainLight;
	
	public GUIStyle acheivedStyle;
	
	
	public GameObject gameOverBanner;
	public GameObject levelWonBanner;
	public GameObject levelSetWonBanner;
	
	/// <summary>
	/// Seconds the level-won banner stays before moving on: 15 s after the last level of a set, 0.5
	/// s otherwise, and skippable with Fire1.
	/// </summary>
	private float levelWonTimer;
	
	public Texture titleTexture;
	public Texture pauseTexture;
	
	//stuff to count levels played
	int levelsPlayedThisSession;
	
	public Rect mainMenuTitleRect;
	
    /// <summary>
    /// Sent with each purchase request as the developer payload.
    /// </summary>
    private string androidPayload = "payload that gets stored and returned";


public Rect levelNumber, setNumber, setForwardButton, setBackwardsButton, highScoreRect;
	public GUIStyle setforwardStyle;
	public GUIStyle setbackwardsStyle;

	
	private CustomText levelNumberText;
	public Texture2D CustumTextTexture;
	public float CustomTextZ = 1.0f;
	public float numberTextureOriginalWidth, numberTextureOriginalHeight;
	public float[] numberstarts, numberEnds;
	public Rect levelNumberTextRect;
	public GUIStyle levelNumberStyle;
	public GUIStyle levelSetStyle;
	public GUIStyle highScoreStyle;
	
	bool levelSetWon;
	
	public Texture progressBarGrey, progressBarGreen, progressBarGold;
	public GUIStyle progressBarStyle;
	public Rect progressBarRect,progressTextRect;
	
	public float levelSetProgress;
	
	public Rect awardMultiplierRect;
	public GUIStyle awardMultiplierStyle;
	
	private int lastGamesScore;
	private int lastLevelScore;
	
	/// <summary>
	/// Latched by penaltyBallHit and cleared by restartLevel; while set, doMainGameControl treats
	/// the level as lost.
	/// </summary>
	private bool penalityBallisHit;
	public AudioSource music;
	
	public bool AndroidBillingSupported;
	public bool AndroidBillingNotSupported;
	/// <summary>
	/// Rebuilt every main-game frame by controlWhiteBallFlash, holding only live, non-destroyed
	/// white balls; countLegalBallsLeft subtracts its count.
	/// </summary>
	public List<balloonScript> whiteBalloons;
	
	public GameObject whiteBallLight;
	
	public Texture2D creditScreen, splashScreen, black;
	
	public Vector2 acheivementTargetsSpacing;
	
	/// <summary>
	/// Time.timeScale captured in Start; pausing and tutorials set the scale to 0, and this value
	/// is what resuming play restores.
	/// </summary>
	private float originalTimeStep;
	public GUIStyle invisibleButtonStyle;
	public GUIStyle[] buttonStyles;
	public Rect miniMenuLeftButton;
	public GUIStyle miniMenuMenuStyle;
	public Rect miniMenuRightButton;
	public GUIStyle miniMenuRestartStyle;
	public Rect miniMenuMidButton;
	public GUIStyle miniMenuReplayStyle;
	public GUIStyle miniMenuNextStyle;
	
	public GUIStyle miniContinueButtonStyle;
	public GUIStyle miniOptionsButtonStyle;
	public GUIStyle miniMenuPlayStyle;
	public Rect miniMenuBackRect,miniMenuFarRightRect;
	public Texture miniMenuBackTexture;
	
	/// <summary>
	/// Resting vertical offset, in screen heights, for menus shown outside play.
	/// </summary>
	public float pauseSlideMenuTarget = 0.2f;
	/// <summary>
	/// Offset menus slide to during play; -1 is one full screen height above the top, so they are
	/// off screen.
	/// </summary>
	public float pauseSlideMenuUpTarget = -1.0f;
	
	//restart Value
	private int savedLevelNumber;
	
	
	/// <summary>
	/// Scroll-view window and canvas for the level-set carousel, in screen fractions; cards sit
	/// leveSetCanvasSpacing screen widths apart.
	/// </summary>
	public Rect levelSetCanvas, levelSetWindow;
	public float leveSetCanvasSpacing = 0.4f;
	/// <summary>
	/// Carousel scroll position; x is in screen widths and is turned into pixels when the scroll
	/// view is drawn.
	/// </summary>
	public Vector2 levelSetScroll;
	/// <summary>
	/// Spring stiffness pulling the carousel toward the current set; swipes set it to
	/// fastScrollSpeed and finishing a set sets it to slowScrollSpeed.
	/// </summary>
	public float levelSetScrollForce;
	/// <summary>
	/// Multiplier applied to the carousel speed every fixed step; values below 1 damp the spring.
	/// </summary>
	public float levelSetScrollFriction;
	
	public float fastScrollSpeed = 30f;
	public float slowScrollSpeed = 10f;
	/// <summary>
	/// Live drag offset in screen widths added to the carousel target while a finger moves, reset
	/// when the touch ends or is cancelled.
	/// </summary>
	public float levelSetSwipeOffset = 0.0f;

	/// <summary>
	/// Carousel velocity in screen widths per second, integrated by controlLevelSetScroll.
	/// </summary>
	private float levelSetScrollSpeed = 0.0f;
	

	
	/// <summary>
	/// Swipe tracking: set only when a touch begins inside the carousel area, with the start time
	/// and position of that touch.
	/// </summary>
	bool isSwipe = false;
	float fingerStartTime = 0.0f;
	Vector2 fingerStartPos = Vector2.zero;
	
	/// <summary>
	/// While positive, carousel motion and swipe input are suspended; levelSetCompete sets it to 1
	/// s so the finished set stays in view briefly.
	/// </summary>
	private float scrollEffectDelayTimer = 0.0f;

	
	
	/// <summary>
	/// Set by the space key or from outside; the next main-game frame shuffles balloon positions
	/// once and clears it.
	/// </summary>
	public bool doJiggle = false;
	
	public GameObject musicObject;
	
	public GameObject pauseButton;
	
	//Tutorials
	private GameState preTutorialGameState;
	private float oldTimeScale;
	
	private float oldTutorialTime;
	
	/// <summary>
	/// One tutorial overlay per tutorial number; showNewTutorial indexes this array directly by
	/// number.
	/// </summary>
	public GameObject[] tutorialControls;
	
	/// <summary>
	/// Tutorial layout rectangles in screen fractions (x, y, width, height).
	/// </summary>
	public Rect tutorialInstructionRect = new Rect(0.2f,0.7f,0.6f,0.1f);
	public Rect tutorialSkipButtonRect = new Rect(0.8f,0.8f,0.15f,0.05f);
	public Rect tutorialRepeatButtonRect = new Rect(0.05f,0.8f,0.15f,0.05f);


	public GUIStyle instructionStyle, skipButtonStyle, replayTuteButtonStyle;
	
	//stuff for the main menu
	public Rect menuBody;
	public GUIStyle menuBodyStyle;
	
	//in app stuff
	public bool inventoryReadOK=false;

	public bool levelCheatEnabled = true;
	
	public Vibrator vibrator;

	/// <summary>
	/// Mini-menu offset, derived as slideMenuPos times -0.25, so the mini menus move a quarter as
	/// far as the main menu and in the opposite direction.
	/// </summary>
	public float miniSlidePosition;
	

	
	/// <summary>
	/// Index of the tutorial overlay that closeTutorial hides.
	/// </summary>
	private int tutorialNumber;
	
	public Texture genericMenuBackground;
	
	
	public int startingLevelSet = 1;
	
	/// <summary>
	/// Upsell pages: indexes 1 to 3 are tapped through in paxSellUp, and promptForPurchase shows 3
	/// or 4.
	/// </summary>
	public Texture2D[] upsellBackGrounds;
	/// <summary>
	/// Current upsell page; reset to 1 whenever the sell-up starts or a prompt is left.
	/// </summary>
	private int paxSellupIndex;
	

	/// <summary>
	/// Per-level free-play countdown; when nothing has been purchased and it reaches 0 during play,
	/// the sell-up starts.
	/// </summary>
	public float levelTimerForFreePlay;
	
	public Texture menuSet;
	public Rect menuSetRect;
	public Texture menuHighScore;
	public Rect menuHighScoreRect;
	public GUIStyle optionMenuButtonStyle;
	
	//clear persistent data
	public bool clearPersistentData = true;
	
	/// <summary>
	/// Unscaled seconds between Update calls, taken from realtimeSinceStartup so it stays correct
	/// when timeScale is 0.
	/// </summary>
	public float realtimeDelta;
	public float oldTime;
	private bool isFinesse;

	/// <summary>
	/// Product identifiers requested in the single inventory query.
	/// </summary>
	private string[] sku = { "com.synemex.levelset1" };
	
	/// <summary>
	/// Product id compared with purchases from the inventory and with purchased item ids.
	/// </summary>
	private string IDString;
	
	/// <summary>
	/// Real-time stamp of the previous controlSlideMenu call, so menus still slide while the game
	/// is paused with timeScale 0.
	/// </summary>
	private float thisOldTime = 0;

	//score effects
	public List<ScoreEffectScript> scoreEffects; //holder for score effects when el balloon is deleted
	/// <summary>
	/// Live score pop-ups with a finesse multiple; clearAllScoreEffects destroys them together with
	/// scoreEffects.
	/// </summary>
	public List<FinesseEffectScript> finesseEffects; //for score effects accompanied by a finesse multiple

	public GUIStyle finalBuyButton;
	public GUIStyle finalNoThanksButton;
	public Rect finalBuyButtonRect;
	public Rect finalNoThanksButtonRect;
	public Rect finalContinueButtonRect;
	
	//option menu
	public Rect buyUPButton1, buyUPButton2;
	public Texture optionsBackGround;
	public Rect optionButtonRect;
	public float optionButtonSpacingX;
	public float[] optionButtonSpacingY;
	public GUIStyle[] optionButtonStyle;
	public Texture[] optionButtonTexture;
	public Rect optionBuyButtonRect, optionWebsiteButtonRect;
	public GUIStyle optionBuyButtonStyle, optionWebsiteButtonStyle;
	
	/// <summary>
	/// Set when Quit is pressed without a purchase; the sell-up then ends with Application.Quit
	/// instead of a return to the front end.
	/// </summary>
	bool doingQuit;
	
	/// <summary>
	/// Count of consecutive diagonal option presses (row index equal to column index); eight in a
	/// row reset all saved data.
	/// </summary>
	public int hiddenResetCount;
	
	public GUIStyle versionStyle;
	
	private string flurryID = "YOUR_FLURRY_API_KEY";
	
	/// <summary>
	/// Checked at set completion: when true, the score is submitted for sets after the first, then
	/// it is cleared.
	/// </summary>
	public bool newSetHighScore;

	public bool PCHUD = true;
	public string gameName = "JiggleBox";
	public string highScoreAddress = "http://synemex.com/gamescores/highscores.php";
	/// <summary>
	/// Won-banner duration restored by startGame and restartLevel.
	/// </summary>
	public float levelWonTimerLimit = 10f;

	/// <summary>
	/// Time.fixedDeltaTime for each quality level 0 to 3; higher quality gives a shorter step, so
	/// 0.03 s is about 33 physics steps a second and 0.01 s is 100.
	/// </summary>
	private float[] timeStepValues = { 0.03f, 0.02f, 0.01f, 0.01f };

	/// <summary>
	/// Sets up music, store, analytics, vibration and saved data, then the sibling scripts;
	/// persistentData must exist before resetLevelSetScroll, startGame and the music volume call,
	/// which all read it.
	/// </summary>
	private void Start ()
	{
		// Brings the menu music (track 0) up to full volume.
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(0, 1.0f, 0.05f);
		oldTime = Time.realtimeSinceStartup;
		IDString = "levelset1";

		
		// Registers the store callbacks early so billing support can be reported before the first
		// Update checks the inventory.
		setUpAndroidMarket();
		
		// Saved before any pause or tutorial alters the time scale.
		originalTimeStep = Time.timeScale;
		
		levelNumberText = new CustomText();
		
		FlurryAndroid.onStartSession(flurryID);
		
		vibrator = new Vibrator();
		vibrator.Init();

		// Menus start resting in view.
		slideMenuPos = pauseSlideMenuTarget;

		persistentData = new PersistentData(this);
		
		
		
		persistentData.clearData();// We need to clear any old level data from the previous version... 
		// Loading is skipped when clearPersistentData is true, so the cleared state stands and the
		// launch count and version are not recorded.
		if (clearPersistentData == false)
		{
			persistentData.loadData();
			persistentData.numberTimesGameLaunched += 1;
			persistentData.lastVersionNumber = versionNumber;
		}
		
		// These lookups must come before startGame below, which uses the HUD and the balloon
		// spawner.
		balloonSpawnerScript = GetComponent<balloonSpawner>();
		balloonBurstScript = GetComponent<attemptBalloonBurst>();
		hudScript = GetComponent<HUDScript>();
		
		setUpRadioKnobs();
		
		lastGamesScore = 0;
		lastLevelScore = 0;
		
		// Only a scene that starts in MAIN_GAME begins a level at once; otherwise play waits for a
		// front-end button.
		if (gameState == GameState.MAIN_GAME)
		{
			startGame();
		}
		// Places the carousel on the saved current set without animating.
		resetLevelSetScroll();
		oldTimeScale = Time.timeScale;
		
		balloonSpawnerScript.setUpBalloonSpawner(this);

        paxSellupIndex = 1;



        //new tutorial stuff
        foreach (GameObject tutorialAssist in tutorialControls)
        {
            // Empty slots in tutorialControls are skipped.
            if (tutorialAssist)
            {
                tutorialAssist.GetComponent<tutorialAnimationControl>().setUpTutorialControl(this);
            }
        }
		
		// Applies the saved music setting to the music controller.
		musicObject.GetComponent<MusicControl>().setMasterVolume(persistentData.getMusicVolume());
	}

    /// <summary>
    /// Restarts the upsell pages at page 1; unlike startPromptForPurchaseState it leaves
    /// returnState unchanged.
    /// </summary>
    private void startPAXSellUp()
    {
        paxSellupIndex = 1;
        gameState = GameState.PAX_SELLUP;
    }
	
	/// <summary>
	/// Opens or refreshes the finesse window with a full countdown.
	/// </summary>
	public void startFinessCountDownTimer() {
		finesseCountDown = finesseCountDownStart;
	}

    /// <summary>
    /// Returns true and raises the multiplier when called inside the finesse window; otherwise it
    /// resets the streak to 1 and closes the window. Example: three calls inside the window give
    /// 10, 20, 30.
    /// </summary>
    public bool checkFinesseMultiplier()
    {
        if (finesseCountDown > 0)
        {
            incrementFinesse();
            return true;
        }
        else
        {
            finesseMultiplier = 1;
            finesseCountDown = 0;
            return false;
        }
    }

    /// <summary>
    /// The first step jumps from 1 to 10 rather than adding, so multipliers run 1, 10, 20, 30.
    /// </summary>
    public void incrementFinesse()
    {
        if (finesseMultiplier == 1)
        {
            finesseMultiplier = 10;
        }
        else
        {
            finesseMultiplier += 10;
        }
    }
	
	/// <summary>
	/// Hooks the billing events to this controller and then initialises billing. A failed purchase
	/// shows the failure screen, a successful one goes through AndroidItemPurchased, and inventory
	/// results set the purchased-set count.
	/// </summary>
	public void setUpAndroidMarket()	
	{
		
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		
		// Only this event sets AndroidBillingSupported, which gates the inventory query and the
		// store label in versionString.
		GoogleIAB.billingSupportedEvent += () => AndroidBillingSupported = true;
		GoogleIAB.queryInventorySucceededEvent += inventorySuceededEvent;
		GoogleIAB.queryInventoryFailedEvent += inventoryFailed;
		GoogleIAB.purchaseSucceededEvent += AndroidItemPurchased;
		GoogleIAB.purchaseFailedEvent += error => purchaseFailed();
		GoogleIAB.init(base64EncodedPublicKey);
	}
	
	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes of input as lowercase hex, two characters per byte, so
	/// always 32 characters.
	/// </summary>
	public string GetMd5Hash(string input)
	{
		var md5Hash = MD5.Create();
		
		// Convert the input string to a byte array and compute the hash.
		byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
		
		// Create a new Stringbuilder to collect the bytes
		// and create a string.
		var sBuilder = new StringBuilder();
		
		// Loop through each byte of the hashed data 
		// and format each one as a hexadecimal string.
		for (var i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}

		// Return the hexadecimal string.
		return sBuilder.ToString();
	}

	/// <summary>
	/// Submits a score with a GET request built from the game name, score, player name, a one-based
	/// set label and an MD5 key over game name, score and player name, so the receiver can
	/// recompute the key. The request is started and its response is not read.
	/// </summary>
	public void sendScore(int score, int levelSet)
	{
		// levelSet is zero-based here: index 1 becomes the label for set 2.
		string levelSetString =  "Level set " + (levelSet+1).ToString();
		string toEncode = gameName+score.ToString()+persistentData.playerName;
		
		string encodedString = GetMd5Hash(toEncode);
		
		string md5string = "key="+ encodedString;
		
		string gameIdParamStr = "gameID="+gameName;
		string scoreParamStr = "score="+score.ToString();
		string nameParamStr = "name="+persistentData.playerName;
		string levelSetParamStr = "maxLevel="+levelSetString;
		
		
		string parameters = gameIdParamStr +"&"+scoreParamStr+"&"+nameParamStr+"&"+levelSetParamStr+"&"+md5string;
		
		string totalString = highScoreAddress+"?"+parameters;
		new WWW(totalString);
	}


	public int checkForAwardCompletion()
	{
		
		//do we have all strings?
		string baloonTypeString = string.Empty;
		// Builds the type string of the current selection in selection order, one typeChar per
		// balloon.
		foreach (GameObject balloonObject in balloonBurstScript.selectedBalloons)
		{
			baloonTypeString += balloonObject.GetComponent<balloonScript>().typeChar;
		}
		 
		int awardIndex = persistentData.getHighestAwardIndex();
		// Needs an exact match with the next award target for this set; a partial or longer
		// selection does not count.
		if (balloonSpawnerScript.getAcheivementTarget(awardIndex) == baloonTypeString)
		{
			achievementGot(awardIndex);
			// After the last award of a set, the index is cleared and the set is marked as
			// all-awards-won.
			if (persistentData.allWardsGotInSet())
			{
				persistentData.clearHighestAwardIndex();	
				persistentData.allAwardsInSetGot();
			}
			// Bonus is (awardIndex+1)^1.5 × currentLevelSet^1.5 × 100, truncated. Example: award
			// index 3 in set 4 gives 8 × 8 × 100 = 6400; in set 0 the bonus is 0 even on a match.
			return (int) (Mathf.Pow (awardIndex+1, 1.5f)* Mathf.Pow (persistentData.currentLevelSet,1.5f)*100f);
		}

		// No match gives no bonus.
		return 0;
		
		
		
	}
	
	/// <summary>
	/// Moves the saved award index on so the next target in the set becomes active.
	/// </summary>
	public void achievementGot(int awardIndex)
	{	
		persistentData.incrementHighestAwardIndex();
	}

	/// <summary>
	/// Returns the next award target with each position that the selected balloon at the same
	/// position matches shown in lowercase. Example: target "BCT" with selection B, T gives "bCT",
	/// since C differs from T and the third position has no selection yet.
	/// </summary>
	public string getBestAwardLine(out int outAwardIndex)
	{
		//if all awards for this set have been got, return a blank string
		if (persistentData.allWardsGotInSet())
		{
			// All awards in the set are won: empty line and index 0.
			outAwardIndex =0;
			return string.Empty;	
		}
		int awardIndex = persistentData.getHighestAwardIndex();
		outAwardIndex = awardIndex;
		int balloonCount = 0;
		
		string printString = string.Empty;
		//do a string coparison between the line and the selected balloons
		char balloonType;
		string requiredBalloonString = balloonSpawnerScript.getAcheivementTarget(awardIndex);
		for (int charIndex = 0; charIndex < requiredBalloonString.Length; charIndex++)
		{
			balloonType = requiredBalloonString[charIndex];
			// Positions are compared one by one, so a match after an earlier mismatch is still
			// lowercased.
			if (balloonCount < balloonBurstScript.selectedBalloons.Count){
				if (balloonType == balloonBurstScript.selectedBalloons[balloonCount].GetComponent<balloonScript>().typeChar)
				{
					printString += char.ToLower(balloonType);
				}
				else
				{
					printString += balloonType;
				}
			}
			else
			{
				printString += balloonType;		
			}
			balloonCount ++;
		}
		return printString;
	}
	
	/// <summary>
	/// Fades menu music in and game music out, remembers the current state, switches to TUTORIAL
	/// and shows the overlay; from then on Update keeps timeScale at 0 through doTutorialControl.
	/// </summary>
	public void showNewTutorial(int number)
	{
		
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(0, 1.0f,0.2f);
		  musicObject.GetComponent<MusicControl>().setTrackTargetVolume(1, 0.0f, 0.2f);
		
		
		tutorialNumber = number;
		preTutorialGameState = gameState;
		gameState = GameState.TUTORIAL;
		// Indexes tutorialControls directly, so number must be a valid index of a non-empty slot.
		tutorialControls[number].active = true;

	}
	
	/// <summary>
	/// Fades back to the game track from its start, returns to MAIN_GAME (where doMainGameControl
	/// restores the time scale) and hides the overlay.
	/// </summary>
	public void closeTutorial()
	{
		
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(0, 0.0f,0.2f);
		musicObject.GetComponent<MusicControl>().restartTrack(1);
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(1, 1.0f, 0.2f);
		
		
		// Returns to MAIN_GAME whatever state was recorded when the tutorial opened.
		gameState = GameState.MAIN_GAME;

		
		tutorialControls[tutorialNumber].active = false;
	}
	
	public void clearTutorial()
	{
		closeTutorial();
	}
	
	//the HUD data functions
	
	//resset the timer
	public void ressetTimer()
	{
		// Fills the timer to its capacity for a new level.
		timerValue = maximumValue;
	}
	
	/// <summary>
	/// Adds value scaled by timerSpeed and caps at maximumValue. Example: with 29 left, value 8 and
	/// speed 0.25, the sum of 31 is capped at 30.
	/// </summary>
	public void incrementTimer(float value)
	{
		this.timerValue += value*timerSpeed;
		if (this.timerValue > maximumValue)
		{
			this.timerValue = maximumValue;
		}
	}
	
	//stuff for the radio knob control
	private void setUpRadioKnobs()
	{
		
		// Sizes the min, max and setting arrays from the inspector positions; knobSetting must
		// have at least four entries for the OPTION_KNOBS indexes.
		numberKnobs = knobPositions.Length;
		knobMinimums = new float[numberKnobs];
		knobMaximums = new float[numberKnobs];
		knobSetting = new int[numberKnobs];
	}

	/// <summary>
	/// Saves progress and closes the analytics session when the app exits.
	/// </summary>
	void OnApplicationQuit()
	{
		Debug.Log("Application Quits");
		
		persistentData.saveData();

		FlurryAndroid.onEndSession();
	}
	
	/// <summary>
	/// Logs the level and score the player is leaving, then saves so the state survives the exit.
	/// </summary>
	public void logLevelQuitEvent()
	{
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Number", persistentData.level.ToString());
		flurryParams.Add("Score", persistentData.score.ToString());
		FlurryAndroid.logEvent("LevelQuit", flurryParams);
		persistentData.saveData();
	}

	void controlMusic()
	{
	}

	/// <summary>
	/// Applies the physics step for the saved quality level every frame; qualityLevel must stay
	/// within 0 to 3 to index timeStepValues.
	/// </summary>
	void upDateQualityLevel()
	{
		Time.fixedDeltaTime = timeStepValues[persistentData.qualityLevel];
	}
	
	/// <summary>
	/// On the front end the pause button is off and the carousel spring runs at the fixed step; in
	/// play the pause button is on.
	/// </summary>
	void FixedUpdate ()
	{
		switch (gameState)
		{
		case GameState.FRONT_END:
			pauseButton.GetComponent<graphicButtonScript>().buttonClickEnabled = false;
			controlLevelSetScroll();
			break;
		case GameState.MAIN_GAME:
			pauseButton.GetComponent<graphicButtonScript>().buttonClickEnabled = true;
			
			break;
		}
	}
	
	/// <summary>
	/// Shuffles balloons by swapping the positions of 100 random pairs. Random.Range with int
	/// bounds excludes the upper bound, so indexes stay valid; with zero or one balloon both picks
	/// are 0 and nothing is touched.
	/// </summary>
	void randomizeBalls()
	{
		int numberOps = 100;
		
		
		for (int count = 0; count < numberOps; count ++)
		{
			int firstBall = UnityEngine.Random.Range(0, ballScripts.Count );
			int secondBall = UnityEngine.Random.Range (0, ballScripts.Count );
			// Same-index picks are skipped, since a swap with itself would do nothing.
			if (firstBall != secondBall)
			{
				Vector3 tempPos = ballScripts[firstBall].transform.position ;
				ballScripts[firstBall].transform.position  = ballScripts[secondBall].transform.position;
				ballScripts[secondBall].transform.position = tempPos;
			}
		}
	}

	private void checkAndroidStoreInventory()
	{
		// Queries the inventory once, and only after billing support has been reported.
		if (AndroidBillingSupported && !inventoryRead)
		{
			inventoryRead = true;
			GoogleIAB.queryInventory(sku);
		}
	}

	/// <summary>
	/// Leaves inventoryReadOK false, so promptForPurchase shows the continue page instead of the
	/// buy page.
	/// </summary>
	public void inventoryFailed(string error)
	{
		inventoryReadOK = false;
	}

	/// <summary>
	/// Resets the purchased-set count to 0 and sets it to 1 if any returned purchase has the
	/// level-pack id, so the count follows the store's inventory.
	/// </summary>
	public void inventorySuceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		persistentData.setMaxSetPurchased(0);
		foreach (GooglePurchase purchase in purchases)
		{
			if (purchase.productId == IDString)
			{
				Debug.Log("levelpack already purchased");
				persistentData.setMaxSetPurchased(1);
			}
		}
		inventoryReadOK = true;
	}
	
	/// <summary>
	/// Per frame: store check, real-time delta, physics step, fonts and accelerometer first, then
	/// the state-specific work, then the removal-click sequencer, which also runs outside play so
	/// end-of-level stings can finish.
	/// </summary>
	void Update ()
	{
		checkAndroidStoreInventory();
		realtimeDelta = Time.realtimeSinceStartup - oldTime;
		oldTime = Time.realtimeSinceStartup;
		upDateQualityLevel();
		
		controlMusic();
		
		// Cheap except when the screen width changes.
		setupFonts( ); //sort out the cool fonts
		readAccelerometer(); //read the updated accelerometer position
		
		// States without a case here (menus, store screens, pause) are handled only in OnGUI.
		switch (gameState)
		{
		case GameState.FRONT_END:
			detectMenudrag();
			break;
		case GameState.MAIN_GAME:
			doMainGameControl();
			break;
		case GameState.TUTORIAL:
				doTutorialControl();
			break;
		}
		
		controlBallRemoveSound();
	}
	
	public void playerEndedTutorial()
	{
		closeTutorial(); 
	}
	
	/// <summary>
	/// Keeps the first returnState when the sell-up is already showing, so repeated prompts still
	/// return to the original screen.
	/// </summary>
	void startPromptForPurchaseState()
	{
		if (gameState != GameState.PAX_SELLUP )
		{
			returnState = gameState;
            startPAXSellUp();
		}
	}
	
	void doTutorialControl ()
	{
		// Held at 0 every frame so nothing else can resume time while a tutorial is open.
		Time.timeScale = 0f;
		
	}
	
	
	/// <summary>
	/// Runs one frame of play: free-play accounting, white-ball flash, finesse and level timers,
	/// render settings, optional shuffle, then the loss and win checks, which decide whether the
	/// end-of-level handlers or the burst script run.
	/// </summary>
	void doMainGameControl ()
	{
		// Resuming from pause or a tutorial takes effect here.
		Time.timeScale = originalTimeStep;
		
		
		// Only unpurchased games use up the shared free-play seconds and the per-level allowance.
		if (persistentData.getMaxSetPurchased() == 0)
		{
			persistentData.secondsFreePlayRemaining -= Time.deltaTime;
			if (persistentData.secondsFreePlayRemaining < 0)
			{
				persistentData.secondsFreePlayRemaining = 0;
			}
			levelTimerForFreePlay -= Time.deltaTime;
			// The sell-up starts when the per-level allowance runs out, even mid-level.
			if (levelTimerForFreePlay <= 0)
			{
				//start the PAX sell up.
                startPAXSellUp();
			}
		}
		
		
		controlWhiteBallFlash();
		
		// The finesse window closes in scaled time, so it stays frozen while paused.
		finesseCountDown-= Time.deltaTime;
		if (finesseCountDown<0)
		{
			finesseCountDown = 0;
		}
		
		// Timed mode drains the timer at timerSpeed per second until the level is lost.
		if (gameMode == GameMode.TIMED && !levelLost)
		{
			
			timerValue -= Time.deltaTime * timerSpeed;
			
			if (timerValue <= 0)
			{
				timerValue = 0;
			}
		}
		
		// Level time shown on the results panel, in scaled seconds.
		persistentData.levelTime += Time.deltaTime;
		
		// Quality and shadow settings are reapplied every frame so option changes show at once.
		setBalloonQuality();
		setBalloonShadows();
		
		if (Input.GetKeyDown("space"))
		{
			doJiggle = true;
		}
		if (doJiggle)
		{
			randomizeBalls();
			doJiggle = false;
		}
		//are there any baloons left?
		if (checkForLevelLost() || timerValue <= 0 ||penalityBallisHit )
		{
			// Loss setup runs only on the first frame the loss is detected.
			if (!levelLost)
			{
				initializeLevelLost();
			}
		}
		
		// The win check is skipped once lost, so a frame meeting both ends as a loss.
		if (!levelLost)
		{
			if (checkForLevelWon() )
			{
				initializeLevelWon();
			}
		}
		// Once an end is set, the burst script stops receiving updates.
		if (levelWon)
		{
			doLevelWon();
		}
		else if (levelLost)
		{
			doLevelLost();
		}
		else
		{
			balloonBurstScript.UpdateBalloonBurst();	
		}
	}

	/// <summary>
	/// Switches music, logs the win, schedules the win sting, freezes the balloons, sets the banner
	/// time (long after the last level of a set), then advances and saves the level.
	/// </summary>
	void initializeLevelWon()
	{
		if (levelWon == false)
		{
			musicObject.GetComponent< MusicControl>().setTrackVolume(1, 0);
			musicObject.GetComponent< MusicControl>().setTrackTargetVolume(0, 1.0f, 0.02f);
			Dictionary<string, string> flurryParams = new Dictionary<string, string>();
			flurryParams.Add("Number", persistentData.level.ToString());
			flurryParams.Add("Score", persistentData.score.ToString());
			FlurryAndroid.logEvent("LevelWon", flurryParams);
			
			playWinSound = true;
			markBalloonsAsDead();
			levelWon = true;
			// The level is still unincremented here, so the last index of the set (count - 1)
			// takes the long banner.
			if (persistentData.level >=(balloonSpawnerScript.getNumberLevelsInSet() -1))
			{
				levelWonTimer = 15f;
				
			}
			else
			{
				levelWonTimer = 0.5f;
			}
			
			// After this, a level equal to the set's level count means the set is finished, which
			// doLevelWon and the win-sting choice test.
			persistentData.incrementLevel();
			persistentData.saveData();
		}
	}

	/// <summary>
	/// Switches music, logs and saves, schedules the lose sting almost at once, resets the per-mode
	/// level numbers, starts a 0.5 s game-over delay, freezes balloons and records the scores.
	/// </summary>
	void initializeLevelLost()
	{
		
		musicObject.GetComponent< MusicControl>().setTrackVolume(1, 0);
		musicObject.GetComponent< MusicControl>().setTrackTargetVolume(0, 1.0f, 0.02f);
		
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Number", persistentData.level.ToString());
		flurryParams.Add("Score", persistentData.score.ToString());
		FlurryAndroid.logEvent("LevelLost", flurryParams);
		persistentData.saveData();

		levelOverSFXTimer = 0.01f;
		playLoseSound = true;
		resetLevelNumber();
		levelLost = true;
		
		gameOverTimer = 0.5f;
		
		markBalloonsAsDead()	;
		lastGamesScore = persistentData.score;
		lastLevelScore = persistentData.levelScore;
		
		// Tells each balloon's proximity script that the level is over.
		foreach (balloonScript balScript in ballScripts)
		{
			balScript.proximityScript.setLevelLost();
		}
	}
	
	/// <summary>
	/// Counts every tracked balloon except live white balls.
	/// </summary>
	public int countLegalBallsLeft()
	{
		return ballScripts.Count  - whiteBalloons.Count ;	
	}
	
	/// <summary>
	/// Finds the smallest distance between any two live white balls, comparing every pair, and sets
	/// the white-ball light flash from it.
	/// </summary>
	public void controlWhiteBallFlash()
	{
		whiteBalloons = new List<balloonScript>();
		
		foreach (balloonScript tempScr in ballScripts)
		{
			if (tempScr != null)
			{
				if (tempScr.isWhiteBall() == true && tempScr.destroyed == false)
				{
					whiteBalloons.Add(tempScr);
				}
			}
		}
		float nearestNeighbour = Mathf.Infinity;
		foreach (balloonScript tempScr1 in whiteBalloons)
		{
			foreach (balloonScript tempScr2 in whiteBalloons)
			{
				if (tempScr2!= tempScr1)
				{
					float distance = Vector3.Distance(tempScr2.transform.position, tempScr1.transform.position);
					if (distance < nearestNeighbour)
					{
						nearestNeighbour = distance;
					}
				}
			}
		}
		// With fewer than two white balls the distance stays infinite and the light is left as it
		// was.
		if (nearestNeighbour != Mathf.Infinity)
		{
			whiteBallLight.GetComponent<whiteBallLightScript>().setFlash(nearestNeighbour);
		}
	}
	
	/// <summary>
	/// Starts a run of length rising clicks; stopping the source lets the first click play on the
	/// next Update.
	/// </summary>
	public void startBallRemoveSound(int length)
	{
		ballRemovePitch = 1.0f;
		ballRemoveSoundCount = length;
		ballsRemovedSound.Stop();
	}
	
	void controlBallRemoveSound()
	{
		
		// Plays the next click each time the previous one has finished, so the clicks run back to
		// back.
		if (ballRemoveSoundCount > 0)
		{
			if (ballsRemovedSound.isPlaying == false)
			{
				ballsRemovedSound.pitch = ballRemovePitch;
				// Volume falls as pitch rises: 0.35 × soundLevel at pitch 1, half that at pitch 2,
				// a third at pitch 3.
				ballsRemovedSound.volume = (0.7f / ballRemovePitch) * 0.5f * persistentData.soundLevel;
				ballsRemovedSound.Play();
				ballRemovePitch ++;
				ballRemoveSoundCount --;
				if (ballRemoveSoundCount == 0)
				{
					// After the last click, the pending win or lose sting follows 0.05 s later.
					levelOverSFXTimer = 0.05f;
				}
			}
		}
		
		// Runs in scaled time, so a sting waits while time is frozen.
		if (levelOverSFXTimer > 0)
		{
			levelOverSFXTimer -= Time.deltaTime;
			
			if (levelOverSFXTimer <= 0)
			{
				if (playLoseSound)
				{
					playLoseSound = false;
					
					audio.pitch = 1.0f;
					audio.volume = 0.25f * persistentData.soundLevel;
					audio.clip = loseSound;
					audio.Play();
				}
				if (playWinSound)
				{
					playWinSound = false;
					audio.pitch = 1.0f;
					audio.volume = 0.5f * persistentData.soundLevel;
					
					// Sting priority: set finished, then finesse window still open, then longest
					// line over 4, then the plain win sound.
					if (persistentData.level >= balloonSpawnerScript.getNumberLevelsInSet())
					{
						audio.clip = winLevelSetSound;
					}
					else if (finesseCountDown > 0)
					{
						audio.clip = finesseSound;
					}
					else if (persistentData.levelLongestLine > 4)
					{
						audio.clip = longLineSound;
					}
					else
					{
						audio.clip = winSound;
					}
					audio.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Caps the strength at 10 and scales it by the haptic setting; at setting 0 nothing vibrates.
	/// Example: 25 at setting 2 becomes 10, then 20.
	/// </summary>
	public void ballVibrate(float vibration)
	{
		vibration = (vibration < 10.0f) ? vibration : 10.0f;
		
		if (persistentData.hapticLevel > 0)
		{
			vibration *= persistentData.hapticLevel;
			vibrator.Vibrate((long)vibration);
		}
	}
	

	void setupFonts()
	{
		// Fonts are picked again only when the width changes, such as on the first frame or a
		// rotation.
		if (oldScreenWidth == Screen.width)
		{
			return;
		}
		
		//decide which font to use
		oldScreenWidth = Screen.width;
		// Sizes scale from a 320-pixel base width. Example: at 640 pixels the factor is 2, giving
		// targets 24, 34, 46, 60 and 80.
		float screenWidthScaleFactor = Screen.width / 320f;
		
		//we're only using normal fonts
		int vSmallFontSize = (int)(12 * screenWidthScaleFactor);
		int smallFontSize = (int)(17 * screenWidthScaleFactor);
		int mediumFontSize = (int)(23 * screenWidthScaleFactor);
		int largeFontSize = (int)(30 * screenWidthScaleFactor);
		int vLargeFontSize = (int)(40 * screenWidthScaleFactor);
		
		// Cleared so the loop below can pick each size afresh.
		vSmallFont = null;
		smallFont = null;
		mediumFont = null;
		largeFont = null;
		vLargeFont = null;
		
		// Each size keeps the first font that reaches its target.
		foreach (FontData data in fonts)
		{
			if (data.pointSize >= vSmallFontSize && vSmallFont == null)
			{
				vSmallFont = data.normalFont;
			}
			if (data.pointSize >= smallFontSize && smallFont == null)
			{
				smallFont = data.normalFont;
			}
			if (data.pointSize >= mediumFontSize && mediumFont == null)
			{
				mediumFont = data.normalFont;
			}
			if (data.pointSize >= largeFontSize && largeFont == null)
			{
				largeFont = data.normalFont;
			}
			if (data.pointSize >= vLargeFontSize && vLargeFont == null)
			{
				vLargeFont = data.normalFont;
			}
		}
		
		//if any of our sizes didn't find a font, default to the largest
		FontData lastData = fonts[fonts.Length - 1];
		
		// Sizes with no large enough font use the last entry; fonts must not be empty.
		if (vSmallFont == null)
		{
			vSmallFont = lastData.normalFont;
		}
		if (smallFont == null)
		{
			smallFont = lastData.normalFont;
		}
		if (mediumFont == null)
		{
			mediumFont = lastData.normalFont;
		}
		if (largeFont == null)
		{
			largeFont = lastData.normalFont;
		}
		if (vLargeFont == null)
		{
			vLargeFont = lastData.normalFont;
		}
		
		//and assign it to the styles that use it
		menuTitleStyle.font = largeFont;
		// Styles take fonts by role, so a new style needs an assignment here to follow screen
		// size.
		menuButtonStyle.font = mediumFont;
		menuSmallTextButtonStyle.font = smallFont;
		plainText.font = smallFont;
		subScore.font = vSmallFont;
		
		plainMediumText.font = mediumFont;
		
		knobStyle.font = mediumFont;
		knobTextStyle.font = smallFont;
		
		
		levelNumberStyle.font = vLargeFont;
		
		highScoreStyle.font = mediumFont;
		
		
		levelSetStyle.font = largeFont;
		
		progressBarStyle.font = vSmallFont;
		awardMultiplierStyle.font = largeFont;
	}
	
	/// <summary>
	/// Maps the device tilt into game space and smooths it over three readings; the result is
	/// published in lightAngleSmoothed.
	/// </summary>
	void readAccelerometer()
	{
		// remap the device acceleration axis to game coordinates:
		//  1) XY plane of the device is mapped onto XZ plane
		//  2) rotated 90 degrees around Y axis
		Vector3 dir = Vector3.forward;
		// Device x drives game z, device y drives game x negated, and device z drives game y.
		dir.z = Input.acceleration.x;
		dir.x = -Input.acceleration.y;
		dir.y = Input.acceleration.z;
		
		// A zero reading, such as on hardware with no accelerometer, can't be normalized, so
		// smoothing is skipped and history is left unchanged.
		if (dir.magnitude == 0)
		{
			lightAngleSmoothed = dir;
			return;
		}
		
		dir.Normalize();
		
		// Shifts the history; the two older slots start as zero vectors, so the first two averages
		// are shorter than unit length.
		lightAngle[2] = lightAngle[1];
		lightAngle[1] = lightAngle[0];
		lightAngle[0] = dir;
		lightAngleSmoothed = ((lightAngle[2] + lightAngle[1] + lightAngle[0])/3);
	}
	
	/// <summary>
	/// Pushes the saved quality level to every balloon, skipping null entries.
	/// </summary>
	void setBalloonQuality()
	{
		foreach (balloonScript tempScr in ballScripts)
		{
			if (tempScr != null)
			{
				tempScr.setQuality(persistentData.qualityLevel);
			}
		}
	}
	
	void setBalloonShadows()
	{
		foreach (balloonScript tempScr in ballScripts)
		{
			if (tempScr != null)
			{
				// Quality 0 and 1 turn shadows off; higher levels cast them along the main light's
				// direction.
				if (persistentData.qualityLevel <= 1)
				{
					tempScr.hideShadow();
				}
				else
				{
					tempScr.setShadow(mainLight.transform.forward);
				}
			}
		}
	}
	
	/// <summary>
	/// Dead balloons are ignored by the loss tally, which keeps the end checks from firing again.
	/// </summary>
	void markBalloonsAsDead()
	{
		foreach (balloonScript otherScript in ballScripts)
		{
			if (otherScript != null)
			{
				otherScript.isDead = true;
			}
		}
	}
	
	/// <summary>
	/// Begins a level from the front end: clears effects, releases the carousel delay and lets
	/// restartLevel do the setup, then resets the HUD and end flags.
	/// </summary>
	public void startGame()
	{
		clearAllScoreEffects();
		scrollEffectDelayTimer = 0.0f;
		
		
		restartLevel();
		
		hudScript.ResetHUD();
		levelWonTimer = levelWonTimerLimit;
		levelLost = false;
		levelWon = false;
		
		// Broadcast to components on this GameObject that handle resetCameraRotate.
		SendMessage("resetCameraRotate");
		
	}
	
	
	/// <summary>
	/// Destroys every live score and finesse pop-up and empties both lists.
	/// </summary>
	public void clearAllScoreEffects()
	{
		foreach(ScoreEffectScript faintingScoreEffect in scoreEffects)
		{
			if (faintingScoreEffect != null)
			{
				faintingScoreEffect.destroyNow();

			}
		}
		scoreEffects.Clear();

		
		foreach(FinesseEffectScript faintingFinesseEffect in finesseEffects)
		{
			if (faintingFinesseEffect != null)
			{
				faintingFinesseEffect.destroyNow();

			}
		}
		finesseEffects.Clear();
	}
	
	
	
	/// <summary>
	/// Full level reset: music to the game track, finesse streak cleared, old balloons destroyed
	/// before the spawner builds new ones, banners hidden, state to MAIN_GAME, timer full, end
	/// flags and sounds cleared, level start logged, and the free-play allowance reset.
	/// </summary>
	public void restartLevel()
	{
		
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(0, 0.0f,0.2f);
		musicObject.GetComponent<MusicControl>().restartTrack(1);
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(1, 1.0f, 0.2f);
		
		finesseCountDown = 0;
		finesseMultiplier = 1;
		clearAllScoreEffects();
		SendMessage("resetCameraRotate");
		foreach (GameObject tutorialAssist in tutorialControls)
		{
			if (tutorialAssist != null)
			{
				tutorialAssist.active = false;
			}
		}
		doJiggle =  false;
		scrollEffectDelayTimer = 0.0f;
		
		// Must come before balloonSpawnerScript.restartLevel so old balloons aren't counted with
		// the new ones.
		removeOldBalloons();
		
		
		
		
		levelsPlayedThisSession ++;
		
		levelWonTimer = levelWonTimerLimit;
		
		gameOverBanner.SetActiveRecursively(false);
		levelWonBanner.SetActiveRecursively(false);
		levelSetWonBanner.SetActiveRecursively(false);
		
		// Setting MAIN_GAME here makes the menus slide up on the next GUI pass.
		gameState = GameState.MAIN_GAME;
		balloonSpawnerScript.restartLevel();
		ressetTimer();
		failureBall = null;
		levelWon = false;
		levelLost = false;
		levelSetWon = false;
		
		selectedLight.GetComponent<lightScript>().pulsed = false;
		
		gameOverTimer = 4;
		Dictionary<string, string> flurryParams =new Dictionary<string, string>();
		flurryParams.Add("Level", persistentData.level.ToString());
		flurryParams.Add("Mode",this.gameMode.ToString());
		FlurryAndroid.logEvent("LevelStarted", flurryParams);
		
		// persistentData is told about the new level after analytics logs the level number.
		persistentData.newLevel();
		playLoseSound = false;
		playWinSound = false;
		levelOverSFXTimer = 0;
		penalityBallisHit = false;
		
		// The level number Retry on the lost screen returns to.
		savedLevelNumber = persistentData.level;
		
		setLevelTimerForFreePlay();
		newSetHighScore = false;
		
	}
	
	/// <summary>
	/// Gives each level at least 30 s of free play. Example: with 12 s of free play left the level
	/// gets 30 s; with 90 s left it gets 90 s.
	/// </summary>
	void setLevelTimerForFreePlay()
	{
		levelTimerForFreePlay = persistentData.secondsFreePlayRemaining;
		if (levelTimerForFreePlay < 30)
		{
			levelTimerForFreePlay = 30;
		}
	}
	
	/// <summary>
	/// Clears the board, shows the front end and fades from game music to menu music.
	/// </summary>
	public void gotoFrontEnd()
	{
		removeOldBalloons();
		gameState = GameState.FRONT_END;
		
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(0, 1.0f,0.2f);
		musicObject.GetComponent<MusicControl>().setTrackTargetVolume(1, 0.0f, 0.2f);
		
		
		
		
	}
	
	/// <summary>
	/// Clears the board and shows the front end without changing music.
	/// </summary>
	public void gotoSendScoreOption()
	{
		removeOldBalloons();
		gameState = GameState.FRONT_END;
	}
	
	/// <summary>
	/// Destroys every tracked balloon object, then empties both balloon lists.
	/// </summary>
	void removeOldBalloons()
	{
		
		foreach (balloonScript script in this.ballScripts)
		{
			GameObject.Destroy(script.gameObject);
		}
		this.ballScripts.Clear();
		this.whiteBalloons.Clear();
	}
	
	/// <summary>
	/// Toggles pause: time freezes on pause and the saved scale comes back on resume; other states
	/// ignore the call.
	/// </summary>
	public void pauseButtonPressed()
	{
		if (gameState == GameState.MAIN_GAME)
		{
			Time.timeScale = 0.0f;
			gameState = GameState.PAUSED;
		}
		else if (gameState == GameState.PAUSED)
		{
			gameState = GameState.MAIN_GAME ;
			Time.timeScale = originalTimeStep;
		}
	}
	
	
	
	/// <summary>
	/// The level is won when every tracked balloon is a penalty balloon, which includes an empty
	/// list; isDead is not consulted.
	/// </summary>
	public bool checkForLevelWon()
	{
		//only penalty balloons left
		foreach (balloonScript script in ballScripts)
		{
			if (script.balloonType != BalloonType.PENALTY)
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Shows the level or set banner, clears the board and counts down the banner time; reached
	/// from doMainGameControl and from OnGUI while levelWon is set.
	/// </summary>
	public void doLevelWon()
	{
		// level was already incremented, so reaching the set's level count means the whole set is
		// done.
		if (persistentData.level >= balloonSpawnerScript.getNumberLevelsInSet())
		{
			levelSetWonBanner.SetActiveRecursively(true);
		}
		else
		{
			levelWonBanner.SetActiveRecursively(true);
		}
		removeOldBalloons();
		
		if (levelWonTimer > 0)
		{
			levelWonTimer -= Time.deltaTime;
			// A tap or click ends the banner at once.
			if (Input.GetButtonDown("Fire1"))
			{
				levelWonTimer = 0;
			}
			if (levelWonTimer <= 0)
			{
				// The last level ends the set; otherwise the level-won menu appears.
				if (persistentData.level >= balloonSpawnerScript.getNumberLevelsInSet())
				{
					levelSetCompete();
				}
				else
				{
					
					gameState = GameState.LEVEL_WON;
				}
				levelWonTimer = 0;
			}
		}
	}
	
	/// <summary>
	/// Marks the set done, holds the carousel 1 s before sliding slowly, submits a new high score,
	/// zeroes the running score, then moves to the next set, asks for a purchase or loops the last
	/// set.
	/// </summary>
	void levelSetCompete()
	{
		persistentData.markCurrentSetAcheived();
		
		// The slow stiffness, with scrollEffectDelayTimer, gives a gentle move to the next set.
		levelSetScrollForce = slowScrollSpeed;
		scrollEffectDelayTimer = 1.0f;
		
		// also update the high score
		if (newSetHighScore)
		{
			if (persistentData.currentLevelSet > 0)  //we don't have a web address to post the score yet for the free level set.
			sendScore(persistentData.score, persistentData.currentLevelSet);
		}
		newSetHighScore = false;
		persistentData.score = 0;
		
		
		// Unpurchased players can pass sets 0 and 1; one purchase lifts this to set 2. Example:
		// with nothing bought, finishing set 1 opens set 2, and finishing set 2 shows the sell-up.
		int maxSetsFree = 2 + persistentData.maxSetPurchased;
		if (persistentData.currentLevelSet <maxSetsFree)
		{
			persistentData.currentLevelSet ++;
			gameState = GameState.FRONT_END;
			persistentData.level = 0;
		}
		else
		{
			// At the last open set, unpurchased players get the sell-up and purchased players
			// replay the set from level 0.
			if (persistentData.maxSetPurchased == 0 )
			{
				//prompt for purchase to carry on.
				persistentData.setMaxSetPurchased(0);
				startPAXSellUp();
				persistentData.level = 0;
			}
			else
			{
				persistentData.level = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Public hook that runs the loss step only during play.
	/// </summary>
	public void timerZero ()
	{
		if (gameState == GameState.MAIN_GAME)
		{
			doLevelLost();
		}
	}
	
	
	/// <summary>
	/// Highlights the ball that caused the loss, and after the game-over delay switches to the lost
	/// menu and applies the life-lost score change.
	/// </summary>
	void doLevelLost()
	{
		
		// failureBall is set by checkForLevelLost and stays null for timer or penalty losses.
		if (failureBall != null)
		{
			failureBall.GetComponent<mouseClick>().setBalloonSelected();
			selectedLight.GetComponent<lightScript>().pulsed = true;
		}
		
		gameOverTimer -= Time.deltaTime;
		
		if (gameOverTimer < 0)
		{
			gameState = GameState.LEVEL_LOST;
			// The score change comes with the state change, so it is applied once per loss.
			persistentData.adjustScoreLifeLost();
			gameOverTimer = 0;
		}
	}
	
	
	public void penaltyBallHit()
	{
		if (penalityBallisHit == false)
		{
			penalityBallisHit = true;	
		}
	}
	
	
	//we found a match, lets see what is left
	public bool checkForLevelLost ()
	{
		
		// create an array counting the balloon types
		int[] tally = new int [(int)BalloonType.MAXIMUM];
		// Tally of live balloons per type; every balloonType value must be below MAXIMUM to index
		// it.
		for (int i = 0; i < tally.Length; i ++)
		{
			tally[i] = 0;
		}
		int ballCount = 0;
		//check the tally array
		foreach (balloonScript otherScript in ballScripts)
		{
			if (otherScript.isDead == false)
			{
				int type = (int)otherScript.balloonType;
				tally[ type ] ++;
				// Penalty balloons don't count toward the remaining-ball total.
				if (type != (int)BalloonType.PENALTY)
				{
					ballCount ++;
				}
			}
		}
		
		// A single live non-penalty balloon can't be matched, so the level is lost and that ball
		// is marked.
		if (ballCount == 1)
		{
			// The count above ensures this search finds a ball.
			balloonScript lastBall = ballScripts.Find(b => b.isDead == false && b.balloonType != BalloonType.PENALTY);
			failureBall = lastBall.gameObject;
			lastBall.doLastBallEffect();
			return true;
		}
		
		//have we got any white balls?
		if (tally[(int)BalloonType.JOKER] > 0)
		{
			// A live joker can pair with anything, so no lone type means defeat.
			return false;
		}
		// Any type, penalty included, with exactly one live balloon ends the level. Example: two
		// B, one C and no joker means the lone C is marked and the level is lost.
		for (int t = 0; t < tally.Length; t ++)
		{
			if (tally[t] == 1)
			{
				failureBall = findOddBall(t);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the first live balloon of the given type, or null after logging when there is none.
	/// </summary>
	GameObject findOddBall(int ballType)
	{
		int type;
		foreach (balloonScript otherScript in ballScripts)
		{
			if (otherScript.isDead == false)
			{
				type = (int)otherScript.balloonType;
				if (type == ballType)
				{
					return otherScript.gameObject;
				}
			}
		}
		Debug.Log ("Error!  Null ball returned from find odd ball!");
		return null;
	}
	
	/// <summary>
	/// Full-screen splash letterboxed on black; a tap anywhere goes to the front end.
	/// </summary>
	void splashGUI()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height),black);
		GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height),splashScreen, ScaleMode.ScaleToFit,false,0.0f);
		
		if (GUI.Button(new Rect(0,0,Screen.width, Screen.height),string.Empty,invisibleButtonStyle)){
			gameState = GameState.FRONT_END;
		}
	}
	
	/// <summary>
	/// Vertical menu offset in screen heights, added to most menu rectangles; controlSlideMenu
	/// moves it between pauseSlideMenuUpTarget and pauseSlideMenuTarget.
	/// </summary>
	float slideMenuPos;
	
	/// <summary>
	/// Draws the main menu: background, a column of buttons stepped by menuButtonSpacing, title
	/// art, and the level-set carousel with one card per set inside a scroll view.
	/// </summary>
	void frontEndGUI()
	{
		// Any time freeze from pause or a tutorial is lifted on the front end.
		Time.timeScale = originalTimeStep;
		
		float buttonSpacing = menuButtonSpacing*Screen.height ;
		
		Rect buttonRect = new Rect (menuBackgroundsize.x *Screen.width, (menuBackgroundsize.y +slideMenuPos)*Screen.height, menuBackgroundsize.width * Screen.width, menuBackgroundsize.height * Screen.height);
		GUI.DrawTexture(buttonRect, menuBackGround);
		
		buttonRect = new Rect (mode1Button.x *Screen.width, (mode1Button.y + slideMenuPos)*Screen.height, mode1Button.width * Screen.width, mode1Button.height * Screen.height);
		
		// should we display the continue and restart buttons?
		bool oldEnabledState = GUI.enabled;

		// With progress in the current set, the first two buttons are Continue and Restart;
		// otherwise Play and a greyed Continue.
		if (persistentData.getHighestAcheivedLevelInSet()>0)
		{

			if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.CONTINUE] ))
			{
				persistentData.level = persistentData.getHighestAcheivedLevelInSet();
				startGame();
			}
			buttonRect.y +=buttonSpacing;
			if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.RESTART] ))
			{
				persistentData.level = 0;
				gameMode = GameMode.PUZZLE;
				startGame();
			}
			
		}
		else
		{
			if (GUI.Button(buttonRect ,string.Empty,  buttonStyles[(int)BUTTON_STYLES.PLAY]))
			{
				persistentData.level = 0;
				gameMode = GameMode.PUZZLE;
				startGame();
			}
			buttonRect.y +=buttonSpacing;
			GUI.enabled = false;
			if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.CONTINUE]))
			{
				persistentData.level = persistentData.getHighestAcheivedLevelInSet();
				startGame();
			}
			
		}
		
		// Puts back the enabled flag changed for the greyed Continue.
		GUI.enabled = oldEnabledState;
		
		
		buttonRect.y +=buttonSpacing;
		if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.OPTIONS]))
		{
			returnState = gameState;
			gameState = GameState.OPTIONS;
		}
		
		buttonRect.y +=buttonSpacing;
		if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.INSTRUCTIONS]))
		{
			// Opens the instructions page in the browser.
			Application.OpenURL ("http://www.synemex.com/?page_id=444");
		}
		
		buttonRect.y +=buttonSpacing;
		if (GUI.Button(buttonRect ,string.Empty,buttonStyles[(int)BUTTON_STYLES.WEBSITE] ))
		{
			// Opens the store page built from appName.
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.synemex."+appName);
		}
		
		buttonRect.y +=buttonSpacing;
		if (GUI.Button(buttonRect ,string.Empty, buttonStyles[(int)BUTTON_STYLES.QUIT] ))
		{
			// Buyers quit at once; others see the sell-up first, and doingQuit makes that flow
			// quit when it finishes.
			if (persistentData.getMaxSetPurchased () > 0 )
			{
				logLevelQuitEvent();

				
				Application.Quit();
			}
			else
			{
                startPAXSellUp();
				doingQuit = true;
			}
		}
		Rect mynewRect = new Rect( menuHighScoreRect.x * Screen.width, (menuHighScoreRect.y +slideMenuPos)*Screen.height, menuHighScoreRect.width* Screen.width, menuHighScoreRect.height* Screen.height);
		GUI.DrawTexture(  mynewRect, menuHighScore);
		
		mynewRect = new Rect( menuSetRect.x * Screen.width, (menuSetRect.y +slideMenuPos) * Screen.height, menuSetRect.width* Screen.width, menuSetRect.height * Screen.height);
		GUI.DrawTexture( mynewRect, menuSet);
		
		// Scroll x is stored in screen widths and turned into pixels here.
		Vector2 offsetScroll = levelSetScroll;
		offsetScroll.x *=  Screen.width;
		
		GUI.BeginScrollView(scaleRectToScreenAndSlide(levelSetWindow),offsetScroll,  scaleRectToScreenAndSlide(levelSetCanvas));
		
		// Cards sit side by side, each offset by leveSetCanvasSpacing screen widths per set index.
		for (int count = 0; count < balloonSpawnerScript.getNumberSets(); count ++)
		{
			
			showInGameAcheivements(count);
			showSetButtons(count);
			showLevelNumber(count);
			showHighScore(count);
			showLevelSetNumber(count);
			showLevelsetProgressBar(count);
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Moves the carousel like a damped spring toward the current set plus any live drag. Example:
	/// set 2 with spacing 0.4 gives target 0.8; from 0.4 with step 0.02 s and force 30, speed gains
	/// 0.24, friction 0.9 leaves 0.216, and x moves 0.00432.
	/// </summary>
	void controlLevelSetScroll()
	{
		
		
		//delay the starting level set for a moment
		if (scrollEffectDelayTimer > 0)
		{
			// The spring is held until the delay runs out.
			scrollEffectDelayTimer -= Time.deltaTime;
			if (scrollEffectDelayTimer < 0)
			{
				scrollEffectDelayTimer = 0;
			}
			return;		
		}
		
		
		
		float targetOffset = persistentData.currentLevelSet * leveSetCanvasSpacing + levelSetSwipeOffset;
		
		
		float gap = targetOffset - levelSetScroll.x;
		
		
		// Acceleration is proportional to the gap, so the pull weakens near the target.
		levelSetScrollSpeed += gap * Time.deltaTime * levelSetScrollForce;
		
		levelSetScrollSpeed *= levelSetScrollFriction;
		
		levelSetScroll.x = levelSetScroll.x + levelSetScrollSpeed * Time.deltaTime;
	}
	
	/// <summary>
	/// Turns horizontal swipes that start inside the carousel into set changes; a swipe longer than
	/// a tenth of the screen width moves one set.
	/// </summary>
	public void detectMenudrag()
	{
		// Swipes are ignored while the carousel is held after finishing a set.
		if (scrollEffectDelayTimer > 0.0f)
		{
			return;
		}
		
		
		if ((Input.touchCount > 0))
		{
			Touch[] myTouches = Input.touches;
			for(int i = 0; i < Input.touchCount; i++)
			{
				
				switch(myTouches[i].phase)
				{
						
				case TouchPhase.Began:
					//only swipe if the finger starts on the right hand side of the screen
					if (myTouches[i].position.x > levelSetWindow.x  * Screen.width )
					{
						// Only touches starting to the right of the carousel's left edge become
						// swipes.
						isSwipe = true;
						fingerStartTime = Time.time;
						fingerStartPos = myTouches[i].position;
					}
					break;
				case TouchPhase.Canceled:
					levelSetSwipeOffset =0.0f;
					isSwipe = false;
					break;
				// Drag offset always resets when a finger lifts, so the spring returns to a set
				// position.
				case TouchPhase.Ended:
					if (isSwipe)
					{
						levelSetSwipeOffset = 0.0f;
						// Positive when the finger moved left. Example: from 600 to 400 px on a
						// 1000 px screen gives 0.2, the next set.
						float swipeDistance = (fingerStartPos.x - myTouches[i].position.x)/ Screen.width;
						if (swipeDistance > 0.1f)
						{
							// Moves forward only to a set the saved data allows.
							if (persistentData.nextSetAvailable())
							{
								persistentData.currentLevelSet ++;
								levelSetScrollForce = fastScrollSpeed;
							}
						}
						
						if (swipeDistance < -0.1f)
						{
							// Never moves below set 0.
							if (persistentData.currentLevelSet > 0)
							{
								persistentData.currentLevelSet--;
								levelSetScrollForce = fastScrollSpeed;
							}
						}							
						
					}
					
					isSwipe = false;
					break;
				case TouchPhase.Moved:
					if (isSwipe)
					{
						// Drags the carousel with the finger, in screen widths.
						levelSetSwipeOffset -= myTouches[i].deltaPosition.x/ Screen.width;
					}
					break;
				}
			}
		}
	}
	
	
	//resets back to the current level set
	void resetLevelSetScroll()
	{
		// Snaps to the current set and stops any motion, with no animation.
		levelSetScroll.x = persistentData.currentLevelSet* leveSetCanvasSpacing;	
		levelSetScrollSpeed =0.0f;
	}
	
	void showLevelNumber(int setNumber)
	{
		Rect localnumberRect = scaleRectToScreenAndSlideLevelSet(levelNumberTextRect, setNumber);
		
		// Shows the next level to play as a one-based number: with 3 levels done, 4.
		int levelNumber = persistentData.getHighestAcheivedLevelInSet(setNumber)+1;
		displayCustomUIText(localnumberRect,levelNumber,this.levelNumberStyle);
	}
	
	void showHighScore(int setNumber)
	{
		
		Rect localRect = scaleRectToScreenAndSlideLevelSet(highScoreRect, setNumber);
		int number = persistentData.getLeveSetHighScore(setNumber);
		displayCustomUIText(localRect,number,this.highScoreStyle);
	}
	
	void showLevelSetNumber(int setNumber)
	{
		
		
		
		Rect localRect = scaleRectToScreenAndSlideLevelSet(levelSetNumberRect, setNumber);
		int number = setNumber + 1;
		
		displayCustomUIText(localRect,number,this.levelSetStyle);
	}
	
	/// <summary>
	/// Draws a number with a dark outline: four half-transparent black copies offset 2 px
	/// diagonally, then white on top; GUI.color is left white.
	/// </summary>
	void displayCustomUIText(Rect rect, int number, GUIStyle thisStyle)
	{
		Rect shadowRect = rect;
		float offsetPosition = 2.0f;
		
		GUI.color = new Color(0.0f,0.0f,0.0f,0.5f);
		string thisString = number.ToString();
		shadowRect.x -= offsetPosition;
		shadowRect.y -= offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y -= 2 * offsetPosition;
		shadowRect.x += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		
		GUI.color = Color.white;
		GUI.Label(rect, thisString, thisStyle );	
		
	}
	
	/// <summary>
	/// Same outlined drawing as displayCustomUIText, for a ready-made string.
	/// </summary>
	void displayCustomUIString(Rect rect, string textString, GUIStyle thisStyle)
	{
		Rect shadowRect = rect;
		float offsetPosition = 2.0f;
		
		GUI.color = new Color(0.0f,0.0f,0.0f,0.5f);
		string thisString = textString;
		shadowRect.x -= offsetPosition;
		shadowRect.y -= offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y -= 2 * offsetPosition;
		shadowRect.x += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		shadowRect.y += 2 * offsetPosition;
		GUI.Label(shadowRect, thisString, thisStyle );
		
		GUI.color = Color.white;
		GUI.Label(rect, thisString, thisStyle );	
		
	}
	
	void showSetButtons(int levelSet)
	{
		// The forward and back buttons below are drawn only when this local flag is true.
		bool seperateSetButtons = false;
		if (seperateSetButtons)
		{
			Rect localRect = scaleRectToScreenAndSlideLevelSet(setForwardButton, levelSet);
			// Forward is enabled when the next set is open or accessAllSetts is set; back is
			// disabled on set 0.
			if (persistentData.nextSetAvailable() || accessAllSetts)
			{
				GUI.enabled = true;
			}
			else
			{
				GUI.enabled = false;
			}
			
			if (GUI.Button(localRect, string.Empty,this.setforwardStyle))
			{
				persistentData.currentLevelSet += 1;
				levelSetScrollForce = fastScrollSpeed;
				resetLevelNumber();
			}
			if (persistentData.currentLevelSet == 0)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}
			
			localRect = scaleRectToScreenAndSlideLevelSet(setBackwardsButton, levelSet);
			if (GUI.Button(localRect, string.Empty,this.setbackwardsStyle))
			{
				
				persistentData.currentLevelSet -= 1;
				levelSetScrollForce = fastScrollSpeed;
				resetLevelNumber();
			}
		}
		// Leaves GUI enabled for the next card element.
		GUI.enabled = true;
	}
	
	/// <summary>
	/// Resets the per-mode level numbers, used after a loss or a set change.
	/// </summary>
	void resetLevelNumber()
	{
		persistentData.puzzleLevel = 0;
		persistentData.timedLevel = 0;
	}		
	
	
	/// <summary>
	/// Draws a set's progress bar: gold when complete, grey when not started, or grey with a green
	/// part in proportion; a truncated percentage is shown until complete.
	/// </summary>
	void showLevelsetProgressBar(int levelSet)
	{
		float progress = getLevelSetProgress(levelSet);
		Rect localRect = scaleRectToScreenAndSlideLevelSet(progressBarRect, levelSet);
		
		if (progress >=1.0f)
		{
			GUI.DrawTexture(localRect, progressBarGold);
		}
		else if (progress <= 0.0f)
		{
			GUI.DrawTexture(localRect, progressBarGrey);
		}
		else
		{
			GUI.DrawTexture(localRect, progressBarGrey);
			
			// Builds a texture from the left part of the green art each call and destroys it after
			// drawing; GetPixels needs the green texture to be readable. Example: progress 0.35 of
			// a 200 px texture keeps 70 px.
			int greenHeight = progressBarGreen.height;
			int greenWidth = (int)(progressBarGreen.width *progress);
			
			Texture2D tempTexture = new Texture2D(greenWidth, greenHeight);
			
			Color[] texturePixels = (progressBarGreen as Texture2D).GetPixels(0,0,greenWidth,greenHeight);
			
			tempTexture.SetPixels(texturePixels);
			tempTexture.Apply();
			
			
			// The drawn rectangle narrows by the same fraction, so the green part isn't stretched.
			float newWidth = localRect.width*progress;
			localRect.width = newWidth;
			
			GUI.DrawTexture(localRect, tempTexture);
			Destroy(tempTexture);
			
			
		}
		
		if (progress < 1.0f)
		{
			// Truncates, so 0.999 shows as 99.
			int progressPercent = (int)(progress * 100);
			
			if (progressPercent < 0)
			{
				progressPercent = 0;
			} 
			
			
			
			localRect = scaleRectToScreenAndSlideLevelSet(progressTextRect, levelSet);
			GUI.Box(  localRect, progressPercent.ToString(),progressBarStyle);
		}
	}
	
	public float getLevelSetProgress(int levelSet)
	{
		// Float division of levels done by levels in the set. Example: 3 of 10 gives 0.3.
		float progress = (float) persistentData.getHighestAcheivedLevelInSet(levelSet)/getNumberLevelsInSet(levelSet);	
		return progress;
	}
	
	/// <summary>
	/// Turns a rectangle in screen fractions into pixels, shifted down by the current slide offset.
	/// </summary>
	Rect scaleRectToScreenAndSlide(Rect inRect)
	{
		return new Rect (Screen.width *inRect.x, Screen.height *(inRect.y + slideMenuPos), Screen.width * inRect.width, Screen.height * inRect.height);
	}
	
	/// <summary>
	/// Same conversion without the slide offset.
	/// </summary>
	Rect scaleRectToScreen(Rect inRect)
	{
		return new Rect (Screen.width *inRect.x, Screen.height *(inRect.y ), Screen.width * inRect.width, Screen.height * inRect.height);
	}
	
	/// <summary>
	/// Adds the per-set horizontal card offset so each set's elements land on its own card.
	/// </summary>
	Rect scaleRectToScreenAndSlideLevelSet(Rect inRect, int levelSet)
	{
		
		
		Rect localRect = new Rect (Screen.width *inRect.x, Screen.height *(inRect.y + slideMenuPos), Screen.width * inRect.width, Screen.height * inRect.height);
		//correct for set offset
		localRect.x+= Screen.width *leveSetCanvasSpacing * levelSet;
		return localRect;
	}
	
	
	//@parameter Level Set - level set offset
	void showInGameAcheivements(int setNumber)
	{
		
		
		// Starts from full-screen size and scales each part by the award area fractions.
		Rect localArrayRect = new Rect (Screen.width, Screen.height, Screen.width, Screen.height);
		
		localArrayRect.x *= levelSetBodyRect.x;
		localArrayRect.x += leveSetCanvasSpacing * Screen.width * setNumber;
		
		// Row start, restored after each award row.
		float arrayX = localArrayRect.x;
		
		localArrayRect.y *= levelSetBodyRect.y;
		localArrayRect.y += slideMenuPos * Screen.height;
		
		
		localArrayRect.width  *= levelSetBodyRect.width;
		localArrayRect.height *= levelSetBodyRect.height;
		
		
		//------display the progress towards each goal------------
		int numAcheivements = balloonSpawnerScript.getnumberAwardsinSet(setNumber);
		Texture acheivementTexture;
		// One row per award; one icon per character of the target string, filled when the saved
		// award index has passed it.
		for (int thisAward = 0; thisAward < numAcheivements; thisAward ++)
		{
			string acheivementtarget = balloonSpawnerScript.getAcheivementTarget(thisAward, setNumber);
			
			GUI.color = Color.white;
			
			int gotAward;
			if (thisAward < persistentData.getHighestAwardIndex(setNumber))
			{
				gotAward = 1;
			}
			else
			{
				gotAward = 0;
			}
			
			//get the texture for each type
			foreach (char letter in acheivementtarget)
			{
				// B, C and T choose ball, cube or triangle icons; any other character shows a
				// ball.
				switch (letter)
				{
				case 'B': //ball balloon
					acheivementTexture = this.ballAcheivement[gotAward];
					break;
					
				case 'C':
					acheivementTexture = this.cubeAcheivement[gotAward];
					break;
					
				case 'T':
					acheivementTexture = this.triangleAcheivement[gotAward];
					break;
				default:
					acheivementTexture = this.ballAcheivement[gotAward];
					break;
				}
			
				GUI.DrawTexture(localArrayRect,acheivementTexture);
				localArrayRect.x +=  acheivementTargetsSpacing.x * Screen.width;
			}
			localArrayRect.x = arrayX;
			localArrayRect.y += acheivementTargetsSpacing.y * Screen.height;
		}
		
		
		// Trophies for set done, all awards won and best score, only for sets that have awards.
		if (balloonSpawnerScript.getnumberAwardsinSet(setNumber) > 0)
		{
			drawTrophy(setNumber, 0, persistentData.setComplete(setNumber));
			drawTrophy(setNumber, 1, persistentData.getAllAwardsInSetGot(setNumber));
			drawTrophy(setNumber, 2, persistentData.bestScore(setNumber));
		}
			
		
		GUI.enabled = true;
	}

    /// <summary>
    /// Trophy placement and art; trophy[0] is the unearned image and entries 1 to 3 are earned
    /// images, so the array needs at least four.
    /// </summary>
    public Rect trophySize;
    public Texture[] trophy;
    public float trophySpacing ;

    /// <summary>
    /// Draws one trophy on a set card, stepping trophySpacing screen widths per trophy index.
    /// </summary>
    private void drawTrophy(int setNumber, int trophyIndex, bool trophyWon)
    {
        Texture trophyTexture;

        if (trophyWon)
        {
            trophyTexture = trophy[trophyIndex + 1];
        }
        else
        {
            trophyTexture = trophy[0];
        }

        Rect tRect = scaleRectToScreen(trophySize);

        tRect.y += slideMenuPos * Screen.height;

        tRect.x += leveSetCanvasSpacing * Screen.width * setNumber + trophyIndex * Screen.width * trophySpacing;

        GUI.DrawTexture(tRect, trophyTexture);
    }

	
	private void gotoNextSet()
	{
		persistentData.currentLevelSet ++;
	}
	
	/// <summary>
	/// Draws a box twice: a 70%-alpha black copy offset by shadowDistance screen fractions, then
	/// the normal one; the style's text color is changed and put back.
	/// </summary>
	void dropShadow (Rect position, string thisString, GUIStyle style, float shadowDistance)
	{
		Color orginalFontColor = style.normal.textColor;
		style.normal.textColor = new Color (0.0f, 0.0f,0.0f,0.7f);
		Rect offsetRect = position;
		offsetRect.x += (Screen.width * shadowDistance);
		offsetRect.y += (Screen.height * shadowDistance);
		
		GUI.Box (offsetRect, thisString, style);
		
		style.normal.textColor = orginalFontColor;
		GUI.Box (position, thisString, style);
	}
		
	/// <summary>
	/// Slides menus up during play and down otherwise, using real time so it works while paused,
	/// plays the motor sound while moving, enables buttons at rest, and updates the mini-menu
	/// offset.
	/// </summary>
	private void controlSlideMenu()
	{
		float elapsedTime = Time.realtimeSinceStartup - thisOldTime;
		thisOldTime = Time.realtimeSinceStartup;
		
		// Speed is 10.9 × 0.2 = 2.18 screen heights per second: the 1.2 trip from 0.2 to -1.0
		// takes about 0.55 s.
		float rate = 10.9f;
		
		if (gameState == GameState.MAIN_GAME)
		{
			menuButtonsEnabled = false;
			// In play, menus rise to the off-screen offset and stay there.
			if (slideMenuPos > pauseSlideMenuUpTarget)
			{
				slideMenuPos -= ((elapsedTime)*0.20f)*rate;
				if (slideMenuPos <= pauseSlideMenuUpTarget)
				{
					slideMenuPos = pauseSlideMenuUpTarget;
				}
				else if (menuMotor.isPlaying == false)
				{
					menuMotor.volume = persistentData.soundLevel * 0.5f;
					menuMotor.Play ();
				}
			}
		}
		else if (slideMenuPos < pauseSlideMenuTarget)
		{
			slideMenuPos += ((elapsedTime)*0.20f)*rate;
			if (slideMenuPos >= pauseSlideMenuTarget)
			{
				slideMenuPos = pauseSlideMenuTarget;
				menuButtonsEnabled = true;
			}
			else
			{
				if (menuMotor.isPlaying == false)
				{
					menuMotor.Play ();
					
				}
				menuButtonsEnabled = false;
			}
		}
		else
		{
			menuButtonsEnabled = true;
		}
		
		// Mini menus move a quarter of the distance in the opposite direction.
		miniSlidePosition = slideMenuPos * -0.25f;
	}
	
	
	/// <summary>
	/// Pause overlay: keeps time frozen, shows the HUD, and offers Resume, Replay, Menu (also
	/// Android Escape) and Options (also the Android Menu key).
	/// </summary>
	private void gamePaused()
	{
		Time.timeScale = 0.0f;
		
		//make the HUD present
		hudScript.doMobileHUD();
		
		GUI.depth = 0;
		GUI.color = Color.white;
		Rect mini = new Rect(miniMenuBackRect.x*Screen.width, (miniMenuBackRect.y+miniSlidePosition)*Screen.height, miniMenuBackRect.width*Screen.width, miniMenuBackRect.height*Screen.height);
		GUI.DrawTexture(mini,miniMenuBackTexture);
		
		
		mini = new Rect(miniMenuRightButton.x*Screen.width, (miniMenuRightButton.y+miniSlidePosition)*Screen.height, miniMenuRightButton.width*Screen.width, miniMenuRightButton.height*Screen.height);
		// Only switches state; doMainGameControl puts the time scale back on the next Update.
		if (GUI.Button(mini,string.Empty,miniMenuPlayStyle))     
		{
			gameState = GameState.MAIN_GAME ;
		}
		
		mini = new Rect(miniMenuMidButton.x*Screen.width, (miniMenuMidButton.y+miniSlidePosition)*Screen.height, miniMenuMidButton.width*Screen.width, miniMenuMidButton.height*Screen.height);
		// Replay logs a quit, zeroes the score, restarts the level and saves.
		if (GUI.Button(mini,string.Empty,miniMenuReplayStyle))
		{
			logLevelQuitEvent();
			persistentData.score = 0;
			hudScript.ResetHUD();
			restartLevel();
			gameState = GameState.MAIN_GAME;
			persistentData.saveData();
			
		}
		
		// Hardware keys are only read on Android; GetKey is true while the key is held.
		bool escapeKeyAndroid = false;
		bool menuButtonIsMenu = false;
		if (Application.platform == RuntimePlatform.Android)
		{
			//this one is for Escape key
			if (Input.GetKey(KeyCode.Escape))
			{
				escapeKeyAndroid = true;
			}
			
			//  And the menu Key
			
			if (Input.GetKey( KeyCode.Menu))
			{
				menuButtonIsMenu = true;
			}
		}
		
		
		mini = new Rect(miniMenuLeftButton.x*Screen.width, (miniMenuLeftButton.y+miniSlidePosition)*Screen.height, miniMenuLeftButton.width*Screen.width, miniMenuLeftButton.height*Screen.height);
		if (GUI.Button(mini,string.Empty, miniMenuMenuStyle) || escapeKeyAndroid)
		{
			gotoFrontEnd();
			logLevelQuitEvent();
			
			
			// Going back to the menu puts back the score from the start of the set.
			persistentData.score = levelStartScore;
			
			persistentData.saveData();
		}
		
		mini = new Rect(miniMenuFarRightRect.x*Screen.width, (miniMenuFarRightRect.y+miniSlidePosition)*Screen.height, miniMenuFarRightRect.width*Screen.width, miniMenuFarRightRect.height*Screen.height);
		if (GUI.Button(mini,string.Empty, miniOptionsButtonStyle) ||  menuButtonIsMenu )
		{
			gameState = GameState.OPTIONS ;
			returnState = GameState.PAUSED;
		}
		
		
		
	}
	
	
	/// <summary>
	/// Three labelled results (level score, best line, level time in whole seconds) in stacked
	/// label and value pairs.
	/// </summary>
	void displaySubScore()
	{
		float spacing = 0.035f * Screen.height;
		Rect holder = new Rect (subScoreRect1.x * Screen.width, (subScoreRect1.y + slideMenuPos)* Screen.height, subScoreRect1.width*Screen.width, subScoreRect1.height*Screen.height);
		GUI.Box (holder,"Level Score", subScore);
		holder.y += spacing;
		GUI.Box (holder, persistentData.levelScore.ToString(),plainMediumText);
		
		holder = new Rect (subScoreRect2.x * Screen.width, (subScoreRect2.y + slideMenuPos)* Screen.height, subScoreRect2.width*Screen.width, subScoreRect2.height*Screen.height);
		GUI.Box (holder,"Best Line", subScore);
		holder.y +=  spacing;
		GUI.Box (holder, persistentData.bestLineScore.ToString(),plainMediumText);
		
		holder = new Rect (subScoreRect3.x * Screen.width, (subScoreRect3.y + slideMenuPos)* Screen.height, subScoreRect3.width*Screen.width, subScoreRect3.height*Screen.height);
		GUI.Box (holder,"Level Time", subScore);
		holder.y += spacing;
		
		GUI.Box (holder, ((int)persistentData.levelTime).ToString(),plainMediumText);
		
	}
	
	/// <summary>
	/// Set-complete screen with Save/Quit, which zeroes the score and goes to the front end, and
	/// Credits; it also stores the current score as the next set's start score.
	/// </summary>
	private void levelLevelSetCompleteGUI()
	{
		// Refreshed on every GUI pass while this screen shows.
		levelStartScore = persistentData.score;
		
		Rect buttonRect = new Rect (menuBackgroundsize.x *Screen.width, (menuBackgroundsize.y + slideMenuPos)*Screen.height, menuBackgroundsize.width * Screen.width, menuBackgroundsize.height * Screen.height);
		GUI.DrawTexture(buttonRect, menuBackGround);
		
		buttonRect = new Rect (menuTitle.x *Screen.width, (menuTitle.y + slideMenuPos)*Screen.height, menuTitle.width * Screen.width, menuTitle.height * Screen.height);		
		GUI.Box(buttonRect,"LEVEL SET COMPLETE!",menuTitleStyle);
		
		buttonRect = new Rect (mode1Button.x *Screen.width, (mode1Button.y + slideMenuPos)*Screen.height, mode1Button.width * Screen.width, mode1Button.height * Screen.height);
		if (GUI.Button(buttonRect,"SAVE/QUIT",menuButtonStyle))
		{
			persistentData.level = getLevelRestartValue();
			persistentData.score = 0;
			persistentData.saveData ();
			
			gotoSendScoreOption();
		}
		
		buttonRect = new Rect (backToMenu.x *Screen.width, (backToMenu.y+  slideMenuPos)*Screen.height, backToMenu.width * Screen.width, backToMenu.height * Screen.height);
		if (GUI.Button(buttonRect,"CREDITS",menuButtonStyle))
		{
			returnState = gameState;
			gameState = GameState.CREDITS;
		}
		
		displaySubScore ();
	}
	
	
	/// <summary>
	/// Titled instructions page with a Menu button back to returnState.
	/// </summary>
	void gameInstructions(int pageNumber)
	{
		
		Rect buttonRect = new Rect (menuBackgroundsize.x *Screen.width, (menuBackgroundsize.y + slideMenuPos)*Screen.height, menuBackgroundsize.width * Screen.width, menuBackgroundsize.height * Screen.height);
		GUI.DrawTexture(buttonRect, menuBackGround);
		
		buttonRect = new Rect (menuTitle.x *Screen.width, (menuTitle.y + slideMenuPos)*Screen.height, menuTitle.width * Screen.width, menuTitle.height * Screen.height);		
		GUI.Box(buttonRect, "INSTRUCTIONS "+(pageNumber+1).ToString(),menuTitleStyle);
		
		buttonRect = new Rect (backToMenu.x *Screen.width, (backToMenu.y + slideMenuPos)*Screen.height, backToMenu.width * Screen.width, backToMenu.height * Screen.height);
		if (GUI.Button(buttonRect,"MENU",menuButtonStyle))
		{
			gameState = returnState;
		}
	}
	
	/// <summary>
	/// Copies the four saved settings into the knob rows.
	/// </summary>
	void readKnobSettings()
	{
		knobSetting[(int)OPTION_KNOBS.SOUND] = persistentData.soundLevel;
		knobSetting[(int)OPTION_KNOBS.MUSIC] = persistentData.musicLevel;
		knobSetting[(int)OPTION_KNOBS.HAPTIC] = persistentData.hapticLevel;
		knobSetting[(int)OPTION_KNOBS.RENDER] = persistentData.qualityLevel;
	}
	
	/// <summary>
	/// Writes the four knob rows back to saved settings.
	/// </summary>
	void writeKnobSettings()
	{
		persistentData.soundLevel = knobSetting[(int)OPTION_KNOBS.SOUND];
		persistentData.musicLevel = knobSetting[(int)OPTION_KNOBS.MUSIC];
		persistentData.hapticLevel = knobSetting[(int)OPTION_KNOBS.HAPTIC];
		persistentData.qualityLevel = knobSetting[(int)OPTION_KNOBS.RENDER];
	}
	
	/// <summary>
	/// Options grid: four rows of up to four buttons (sound, music, haptics, render), where the
	/// selected button uses its own style and the others share style 4. It also offers a back
	/// button, a buy button before purchase, a website link and the version label.
	/// </summary>
	private void options()
	{
		//Update all the local data from persistent data
		readKnobSettings();
		
		Matrix4x4 restoreMatrix = GUI.matrix;
		
		//do the menu background first
		Rect backgroundRect = new Rect (menuBackgroundsize.x *Screen.width, (menuBackgroundsize.y + slideMenuPos)*Screen.height, menuBackgroundsize.width * Screen.width, menuBackgroundsize.height * Screen.height);
		GUI.DrawTexture(backgroundRect, optionsBackGround);
		
		
		for (int i =0; i < 4; i ++)
		{
			//for each knob, go through the 4 buttons
			
			int j = 0;
			// The render row has no column 0, so quality can only be set to 1–3 here.
			if (i < 3)
			{
				j = 0;
			}
			else
			{
				j = 1;
			}
			
			for (; j < 4; j ++)
			{
				Rect localrect = scaleRectToScreenAndSlide(optionButtonRect);
				localrect.y += optionButtonSpacingY[i] * Screen.height;
				localrect.x += optionButtonSpacingX * j * Screen.width;
				GUIStyle workStyle = optionButtonStyle[j];
				if (j != knobSetting[i])
				{
					workStyle = optionButtonStyle[4];
				}
				if (GUI.Button(localrect,string.Empty,workStyle))
				{
					if (i == j)
					{
						// Eight diagonal presses in a row reset saved data; any off-diagonal press
						// starts the count again.
						hiddenResetCount ++;
						if (hiddenResetCount >= 8)
						{
							//set everything back to default 
							persistentData.clearData();
							persistentData.saveData();
							hiddenResetCount = 0;
							gameState = GameState.SPLASH;
							
							// Leaves early so writeKnobSettings can't copy the old knob values
							// over the cleared data.
							return;
						}
					}
					else
					{
						hiddenResetCount = 0;
					}
					// The choice is saved on this pass by writeKnobSettings.
					knobSetting[i] = j;
				}
			}
		}
		GUI.matrix = restoreMatrix;
		
		writeKnobSettings();
		
		// Music volume follows the setting on every pass.
		musicObject.GetComponent<MusicControl>().setMasterVolume(persistentData.getMusicVolume());
		
		//do the back to menu button
		
		Rect backToMenuRect = scaleRectToScreenAndSlide(backToMenu);
		// Coming from pause, the back button uses the play style.
		if (GUI.Button(backToMenuRect,string.Empty, returnState != GameState.PAUSED?optionMenuButtonStyle:buttonStyles[(int)BUTTON_STYLES.PLAY]))
		{
			gameState = returnState;
		}
		
		Rect buyButtonRect = scaleRectToScreenAndSlide(optionBuyButtonRect);
		// The && check comes first, so the buy button is drawn only before any purchase.
		if (persistentData.getMaxSetPurchased() == 0 && (GUI.Button(buyButtonRect,string.Empty, optionBuyButtonStyle)))
		{
			gameState = GameState.PROMPT_FOR_PURCHASE;
		}
		
		Rect sendEmailRect = scaleRectToScreenAndSlide(optionWebsiteButtonRect);
		if (GUI.Button(sendEmailRect,string.Empty, optionWebsiteButtonStyle))
		{
			Application.OpenURL ("http://www.synemex.com/?page_id=444");
		}
		
		versionString();
		
	}

	/// <summary>
	/// Bottom label of demo or full, the version number and store availability. Example: version 2
	/// without billing reads "demo2: no store".
	/// </summary>
	void versionString()
	{
		Rect versionPos = new Rect (Screen.width *0.3f, Screen.height*0.97f, Screen.width * 0.4f, Screen.height * 0.03f);
		
		string fullString;
		if (persistentData.getMaxSetPurchased() == 0)
		{
			fullString = "demo";
		}
		else
		{
			fullString = "full";
		}
		
		fullString += versionNumber.ToString();
		
		if (AndroidBillingSupported)
		{
			fullString += ": store";
			
		}
		else
		{
			fullString += ": no store";
		}
		
		GUI.Label(versionPos, fullString, versionStyle);
		
	}
	
	/// <summary>
	/// Level-won mini menu: Next starts the incremented level; Menu applies the life-lost change,
	/// resets to the restart level and goes to the front end.
	/// </summary>
	private void levelWonGUI()
	{
		Rect mini = new Rect(miniMenuBackRect.x*Screen.width, (miniMenuBackRect.y+miniSlidePosition)*Screen.height, miniMenuBackRect.width*Screen.width, miniMenuBackRect.height*Screen.height);
		GUI.DrawTexture(mini,miniMenuBackTexture);
		
		
		mini = new Rect(miniMenuFarRightRect.x*Screen.width, (miniMenuFarRightRect.y+miniSlidePosition)*Screen.height, miniMenuFarRightRect.width*Screen.width, miniMenuFarRightRect.height*Screen.height);
		if (GUI.Button(mini,string.Empty,miniMenuNextStyle))     
		{
			restartLevel();
		}
		
		mini = new Rect(miniMenuLeftButton.x*Screen.width, (miniMenuLeftButton.y+miniSlidePosition)*Screen.height, miniMenuLeftButton.width*Screen.width, miniMenuLeftButton.height*Screen.height);
		if (GUI.Button(mini,string.Empty, miniMenuMenuStyle))
		{
			persistentData.adjustScoreLifeLost();
			persistentData.level = getLevelRestartValue();
			gotoFrontEnd();
		}
	}
	
	/// <summary>
	/// Level-lost mini menu: Retry replays the saved level; Menu resets to the restart level and
	/// goes to the front end.
	/// </summary>
	private void levelLostGUI()
	{
		Rect mini = new Rect(miniMenuBackRect.x*Screen.width, (miniMenuBackRect.y+miniSlidePosition)*Screen.height, miniMenuBackRect.width*Screen.width, miniMenuBackRect.height*Screen.height);
		GUI.DrawTexture(mini,miniMenuBackTexture);
		
		
		mini = new Rect(miniMenuFarRightRect.x*Screen.width, (miniMenuFarRightRect.y+miniSlidePosition)*Screen.height, miniMenuFarRightRect.width*Screen.width, miniMenuFarRightRect.height*Screen.height);
		if (GUI.Button(mini,string.Empty,miniMenuRestartStyle))     
		{
			persistentData.level = savedLevelNumber;
			hudScript.ResetHUD();
			restartLevel();
		}
		
		mini = new Rect(miniMenuLeftButton.x*Screen.width, (miniMenuLeftButton.y+miniSlidePosition)*Screen.height, miniMenuLeftButton.width*Screen.width, miniMenuLeftButton.height*Screen.height);
		if (GUI.Button(mini,string.Empty, miniMenuMenuStyle))
		{
			persistentData.level = getLevelRestartValue();
			gotoFrontEnd();
		}
	}
	
	/// <summary>
	/// Full-screen credits letterboxed on black; a tap returns to returnState.
	/// </summary>
	private void credits()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height),black);
		GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height),creditScreen, ScaleMode.ScaleToFit,false,0.0f);
		
		if (GUI.Button(new Rect(0,0,Screen.width, Screen.height),string.Empty,invisibleButtonStyle)){
			gameState = returnState;
		}
	}

    /// <summary>
    /// Shows upsell pages 1 and 2, each advanced by a tap; on page 3 it switches at once to the
    /// purchase prompt.
    /// </summary>
    private void paxSellUp()
    {
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height),black);
		
		Texture myTexture = upsellBackGrounds[paxSellupIndex];
		GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height),myTexture, ScaleMode.ScaleToFit,false,0.0f);
		
		if (paxSellupIndex <3){
			if (GUI.Button(new Rect(0,0,Screen.width, Screen.height),string.Empty,invisibleButtonStyle))
			{
				paxSellupIndex += 1;
			}
		}
		else if (paxSellupIndex == 3)
		{
			gameState = GameState.PROMPT_FOR_PURCHASE ;       
		}
    }

    /// <summary>
    /// With inventory read and nothing bought, shows Buy and No Thanks; otherwise a Continue page.
    /// Leaving without buying quits if quitting, else returns to the front end with more free-play
    /// time.
    /// </summary>
    private void promptForPurchase()
    {
		if (inventoryReadOK && persistentData.maxSetPurchased == 0)
		{
			Texture myTexture = upsellBackGrounds[3];
			GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height),myTexture);
			
			// display cancel button
			Rect buttonRect = scaleRectToScreen(finalNoThanksButtonRect);
			if (GUI.Button(buttonRect, string.Empty, finalNoThanksButton))
			{
				paxSellupIndex = 1;
				if (doingQuit)
				{
					logLevelQuitEvent();
				
					Application.Quit();
				}
				else
				{
					gameState = GameState.FRONT_END;	
					// No Thanks grants time only when free play is used up; Continue below always
					// grants it.
					if (persistentData.secondsFreePlayRemaining <= 0)
					{
						
					
						int indexofFreePlay = persistentData.timesPromptedToPurchase;
						// Each prompt grants the next entry of startingFreeGameTime, and after the
						// last entry keeps granting the last. Example: with 3 entries, the fifth
						// prompt still grants entry 2.
						if (indexofFreePlay >= persistentData.startingFreeGameTime.Length)
						{
							indexofFreePlay = persistentData.startingFreeGameTime.Length -1;
						}
					
						persistentData.secondsFreePlayRemaining = persistentData.startingFreeGameTime[indexofFreePlay];
						persistentData.timesPromptedToPurchase +=1;
					
						setLevelTimerForFreePlay();
					}
				
					
				}
			}
			
			// display buy button
			buttonRect = scaleRectToScreen(finalBuyButtonRect);
			if (GUI.Button(buttonRect, string.Empty, finalBuyButton))
			{
				// Requests the purchase and waits; AndroidItemPurchased or purchaseFailed moves
				// the state on.
				GoogleIAB.purchaseProduct(IDString, androidPayload);
				paxSellupIndex = 1;
				gameState = GameState.WAITING_FOR_MARKET ;

			}

		}
		else
		{
			Texture myTexture = upsellBackGrounds[4];
			
			GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height),myTexture);
			Rect buttonRect = scaleRectToScreen(finalContinueButtonRect);
			if (GUI.Button(buttonRect, string.Empty,buttonStyles[(int)BUTTON_STYLES.CONTINUE]))
			{
				paxSellupIndex = 1;
				if (doingQuit)
				{
					logLevelQuitEvent();
				
					Application.Quit();
				}
				else
				{
					gameState = GameState.FRONT_END;	
					int indexofFreePlay = persistentData.timesPromptedToPurchase;
					if (indexofFreePlay >= persistentData.startingFreeGameTime.Length)
					{
						indexofFreePlay = persistentData.startingFreeGameTime.Length -1;
					}
					
					persistentData.secondsFreePlayRemaining = persistentData.startingFreeGameTime[indexofFreePlay];
					persistentData.timesPromptedToPurchase +=1;
					
					setLevelTimerForFreePlay();
				}
			}
		}

    }

    /// <summary>
    /// Waiting screen while the store confirms; Menu returns to returnState without cancelling the
    /// request.
    /// </summary>
    private void waitingForMarket()
    {
		Rect buttonRect = new Rect(0, (slideMenuPos-0.1f)*Screen.height, Screen.width, Screen.height);
		GUI.DrawTexture(buttonRect, genericMenuBackground);
		
		buttonRect = new Rect(menuTitle.x *Screen.width, (menuTitle.y + slideMenuPos)*Screen.height, menuTitle.width * Screen.width, menuTitle.height * Screen.height);		
		GUI.Box(buttonRect, "Waiting for confirmation",menuTitleStyle);

		buttonRect = new Rect(menuBody.x *Screen.width, (menuBody.y + slideMenuPos)*Screen.height, menuBody.width * Screen.width, menuBody.height * Screen.height);
		menuBodyStyle.font = mediumFont;
		
		GUI.Box(buttonRect, "Thank you.  Please wait for confirmation of your purchase from the app store", menuBodyStyle);
		
		buttonRect = new Rect(0.1f*Screen.width, (backToMenu.y+ slideMenuPos)*Screen.height, 0.8f*Screen.width, backToMenu.height * Screen.height);
		if (GUI.Button(buttonRect,"MENU",menuButtonStyle))
		{
			gameState = returnState;
		}
    }

    /// <summary>
    /// Failure screen; Continue returns to returnState.
    /// </summary>
    private void purchaseFailedMenu()
    {
		Rect buttonRect = new Rect(0, (slideMenuPos-0.1f)*Screen.height, Screen.width, Screen.height);
		GUI.DrawTexture(buttonRect, genericMenuBackground);
		
		buttonRect = new Rect(menuTitle.x *Screen.width, (menuTitle.y + slideMenuPos)*Screen.height, menuTitle.width*Screen.width, menuTitle.height*Screen.height);		
		GUI.Box(buttonRect, "Purchase Failed",menuTitleStyle);
		

		
		
		buttonRect = new Rect(menuBody.x *Screen.width, (menuBody.y + slideMenuPos)*Screen.height, menuBody.width * Screen.width, menuBody.height * Screen.height);
		menuBodyStyle.font = mediumFont;
		
		GUI.Box(buttonRect,
	        
		       	"For some reason your purchase did not succeed. " +
				"This may be because the Android store is not available or there could be some other error.  " +
				"Either try again later or contact the Android store for details",menuBodyStyle);
		
		//continue button
		
		buttonRect = new Rect(0.1f*Screen.width, (backToMenu.y+ slideMenuPos)*Screen.height, 0.8f*Screen.width, backToMenu.height * Screen.height);

        if (GUI.Button(buttonRect,"CONTINUE",menuButtonStyle))
		{
			gameState = returnState;
		}

    }

    /// <summary>
    /// Success screen; Continue returns to returnState.
    /// </summary>
    private void purchaseSucceededMenu()
    {
		Rect buttonRect = new Rect(0, (slideMenuPos-0.1f)*Screen.height, Screen.width, Screen.height);
		GUI.DrawTexture(buttonRect, genericMenuBackground);
		
		buttonRect = new Rect(menuTitle.x *Screen.width, (menuTitle.y + slideMenuPos)*Screen.height, menuTitle.width * Screen.width, menuTitle.height * Screen.height);		
		GUI.Box(buttonRect, "Purchase Success",menuTitleStyle);

		buttonRect = new Rect(menuBody.x *Screen.width, (menuBody.y + slideMenuPos)*Screen.height, menuBody.width * Screen.width, menuBody.height * Screen.height);
		menuBodyStyle.font = mediumFont;
		
		GUI.Box(buttonRect,
		        "Thank you for buying Tilt and Swipe!  Now you can play for as long as you like and enjoy " +
				"an exciting 30 additional levels.   Thank you for supporting Charlie Dog Games :)",
		        menuBodyStyle);
		
		//continue button
		
		buttonRect = new Rect(0.1f*Screen.width, (backToMenu.y+ slideMenuPos)*Screen.height, 0.8f*Screen.width, backToMenu.height * Screen.height);
		
		
        if (GUI.Button(buttonRect,"CONTINUE",menuButtonStyle))
		{
			gameState = returnState;
		}
    }

    /// <summary>
    /// Android keys outside play: Escape quits, and Menu opens options, saving returnState unless
    /// options is already open.
    /// </summary>
    private void checkKeys()
    {
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey(KeyCode.Escape))
			{
				Application.Quit();
			}
			
			if (Input.GetKey(KeyCode.Menu))
			{
				if (gameState != GameState.OPTIONS) returnState = gameState;
				gameState = GameState.OPTIONS  ;
			}
		}
	}
	
	/// <summary>
	/// Draws the title art with the slide offset, over the front end.
	/// </summary>
	private void drawTitle()
	{
		Rect titlePosition = scaleRectToScreenAndSlide(mainMenuTitleRect);
		GUI.DrawTexture(titlePosition, titleTexture);
	}
	
	private void drawPauseTitle()
	{
		Rect titlePosition = scaleRectToScreenAndSlide(mainMenuTitleRect);
		GUI.DrawTexture(titlePosition, pauseTexture);
	}
	
	/// <summary>
	/// Outside play, reads keys and records the state to draw; in play, handles the won and lost
	/// overlays. It then moves the slide menu and draws the recorded state's screen while the menu
	/// isn't fully hidden.
	/// </summary>
	void OnGUI()
	{
		if (gameState != GameState.MAIN_GAME)
		{
			checkKeys();
			prevGameState = gameState;	
		}
		else
		{
			// The won countdown also runs from OnGUI.
			if (levelWon) doLevelWon();
			// manage the level lost screen
			else if (levelLost) {
				
				
				gameOverBanner.SetActiveRecursively(true);
				
				// A tap on the game-over banner skips to the lost menu and applies the life-lost
				// change.
				if (Input.GetButtonDown("Fire1"))
				{
					gameState = GameState.LEVEL_LOST;
					persistentData.adjustScoreLifeLost();
				}
			}
		}
		
		controlSlideMenu();
		// Once the slide reaches the hidden offset, no menu is drawn.
		if (slideMenuPos > pauseSlideMenuUpTarget)
		{
			// Switches on prevGameState, so the last menu stays drawn as it slides out after play
			// starts.
			switch(prevGameState)
			{
			case GameState.LEVEL_LOST:
				levelLostGUI();
				break;
			case GameState.LEVEL_WON:
				levelWonGUI();
				break;
			case GameState.FRONT_END:
				frontEndGUI();
				drawTitle();
				break;
			case GameState.SPLASH:
				splashGUI();
				break;
			case GameState.PAUSED:
				gamePaused();
				break;
			case GameState.INSTRUCTIONS:
				gameInstructions(instructionPage);
				break;
			case GameState.OPTIONS:
				options();
				break;
			case GameState.CREDITS:
				credits();
				break;
				//In App purchase stuff
			case GameState.WAITING_FOR_MARKET:
				waitingForMarket();
				break;
			case GameState.PURCHASE_FAILED:
				purchaseFailedMenu();
				break;
			case GameState.PURCHASE_SUCCEEDED:
				purchaseSucceededMenu();
				break;
			case GameState.PAX_SELLUP:
				paxSellUp();
				break;
			case GameState.PROMPT_FOR_PURCHASE:
				promptForPurchase();
				break;
			}
		}
	} //end of OnGUI
	
	/// <summary>
	/// Menu exits from won, lost and set-complete screens restart at level 0.
	/// </summary>
	int getLevelRestartValue(){
		return 0;
	}


	int getNumberLevelsInSet()
	{
		return balloonSpawnerScript.getNumberLevelsInSet();
	}
	
	int getNumberLevelsInSet(int levelSet)
	{
		return balloonSpawnerScript.getNumberLevelsInSet(levelSet);
	}
	
	/// <summary>
	/// Moves a waiting purchase to the success screen; the purchased count is set and saved only
	/// the first time a matching item arrives.
	/// </summary>
	public void AndroidItemPurchased(string itemID)
	{
		if (gameState == GameState.WAITING_FOR_MARKET )
		{
			gameState = GameState.PURCHASE_SUCCEEDED;
		}
		if (itemID.Contains(IDString) && persistentData.maxSetPurchased == 0 )
		{
			persistentData.setMaxSetPurchased (1);
		
			persistentData.saveData();
		}
	}
	
	/// <summary>
	/// Shows the failure screen from any state; returnState stays as it was.
	/// </summary>
	public void purchaseFailed()
	{
		gameState = GameState.PURCHASE_FAILED ;
	}

}
