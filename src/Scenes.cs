/*
 * The scenes, built in code where the engine would load them: every object and field the scripts
 * dereference, in plain form. Art and sound are blank, named placeholders; layout rects are screen
 * fractions for a portrait phone.
 */
using UnityEngine;
using System;
using System.Reflection;

public static class Scenes
{
	/// <summary>
	/// Every placeholder texture has the same 64 by 16 size, so only its name tells textures apart.
	/// </summary>
	static Texture2D Tex(string name) {
		Texture2D texture = new Texture2D(64, 16);
		texture.name = name;
		return texture;
	}

	/// <summary>
	/// Names are numbered from zero. For example, Texs("trophy", 4) gives trophy0 to trophy3.
	/// </summary>
	static Texture2D[] Texs(string name, int count) {
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++) {
			textures[i] = Tex(name + i);
		}
		return textures;
	}

	/// <summary>
	/// Makes a mono clip at 44100 samples per second, with the sample count being seconds times the
	/// rate, truncated. For example, 0.2 seconds gives 8820 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) {
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>
	/// The shader is looked up by name. With no texture given, mainTexture is set to null, as for
	/// the particle materials.
	/// </summary>
	static Material Mat(string name, string shader, Texture texture = null) {
		Material material = new Material(Shader.Find(shader));
		material.name = name;
		material.mainTexture = texture;
		return material;
	}

	/// <summary>
	/// Position is local to parent, or a world position when parent is null. A texture name adds a
	/// MeshRenderer with a Diffuse material named and textured after it, plus an empty mesh;
	/// without one the object has no renderer.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position, string texture = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		if (texture != null) {
			go.AddComponent<MeshRenderer>().sharedMaterial = Mat(texture, "Diffuse", Tex(texture));
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
		}
		return go;
	}

	/// <summary>
	/// Particle objects are roots at the origin with an untextured additive material; the callers
	/// turn them into prefabs.
	/// </summary>
	static GameObject Particles(string name) {
		GameObject go = Obj(name, null, Vector3.zero);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleSystemRenderer>().sharedMaterial = Mat(name, "Particles/Additive");
		return go;
	}

	static GameObject Prefab(GameObject go) {
		Engine.MakePrefab(go);
		return go;
	}

	// Every GUIStyle field of a script is named after the field, so the printed GUI tells buttons apart.
	static void NameStyles(MonoBehaviour script) {
		// Only public fields are visited, and only fields typed exactly GUIStyle; array fields
		// such as buttonStyles are skipped, which is why those arrays are named through Styles
		// instead.
		foreach (FieldInfo field in script.GetType().GetFields()) {
			if (field.FieldType == typeof(GUIStyle)) {
				((GUIStyle)field.GetValue(script)).name = field.Name;
			}
		}
	}

	/// <summary>
	/// Builds one new style per name, in the order given. For example, Styles("knob0", "knobOff")
	/// gives two styles named after those strings.
	/// </summary>
	static GUIStyle[] Styles(params string[] names) {
		return Array.ConvertAll(names, name => new GUIStyle { name = name });
	}

	/// <summary>
	/// Eleven digit slots, 180 units apart: 0, 180, 360 and so on up to 1800.
	/// </summary>
	static float[] DigitStarts() {
		float[] starts = new float[11];
		for (int i = 0; i < starts.Length; i++) {
			starts[i] = i * 180;
		}
		return starts;
	}

	/// <summary>
	/// Each slot is 160 units wide, leaving a 20-unit gap before the next. For example, slot 0
	/// spans 0 to 160 and slot 1 spans 180 to 340.
	/// </summary>
	static float[] DigitEnds() {
		return Array.ConvertAll(DigitStarts(), start => start + 160);
	}

	/// <summary>
	/// A field name the script does not have is skipped without error. This lets Effect apply one
	/// list of fields to both effect types, even where a type lacks some of them.
	/// </summary>
	static void Set(MonoBehaviour script, string field, object value) {
		FieldInfo f = script.GetType().GetField(field);
		if (f != null) {
			f.SetValue(script, value);
		}
	}

	// The score and finesse effects share their fields' names.
	static GameObject Effect<T>(string name, GameObject particles) where T : MonoBehaviour {
		// Every material gets the effect's name plus a suffix, such as "Score Effect numbers", so
		// the score and finesse copies can be told apart.
		GameObject go = Obj(name, null, Vector3.zero);
		T script = go.AddComponent<T>();
		Set(script, "numberPositionsStart", DigitStarts());
		Set(script, "numberPositionsEnd", DigitEnds());
		Set(script, "numberMaterial", Mat(name + " numbers", "Transparent/Diffuse", Tex("numbers")));
		Set(script, "numberShadowMaterial", Mat(name + " shadow", "Transparent/Diffuse", Tex("numbers")));
		Set(script, "finesseMaterial", Mat(name + " finesse", "Transparent/Diffuse", Tex("finesse")));
		Set(script, "particleSystemPrefab", particles);
		// Puts the effect's particles 0.2 units below its position on the y axis.
		Set(script, "particleSystemOffset", new Vector3(0, -0.2f, 0));
		return Prefab(go);
	}

	/// <summary>
	/// Builds one balloon template. scale sizes the root, and the three effect objects are shared
	/// by every balloon built from this call.
	/// </summary>
	static GameObject Balloon(string name, float scale, GameObject scoreEffect, GameObject penaltyEffect, GameObject lastBallEffect) {
		GameObject go = Obj(name, null, Vector3.zero);
		go.transform.localScale = Vector3.one * scale;
		// Children get the inverse scale so they keep their unscaled size under a scaled root. For
		// the triangle at 9.3, each child's local scale is 1/9.3.
		Vector3 unscaled = Vector3.one / scale;
		// Kinematic, so physics does not move the balloon, while its colliders still report
		// trigger contacts.
		go.AddComponent<Rigidbody>().isKinematic = true;
		balloonScript script = go.AddComponent<balloonScript>();
		go.AddComponent<balloonProximityScript>();
		go.AddComponent<mouseClick>();
		go.AddComponent<AudioSource>();
		script.ballooonComplexMaterial = Mat(name, "Bumped Diffuse");
		script.ballooonSimpleMaterial = Mat(name, "Diffuse");
		// The renderer starts with the complex (bumped) material; the simple one is only kept on
		// the script.
		go.AddComponent<MeshRenderer>().sharedMaterial = script.ballooonComplexMaterial;
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
		go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleSystemRenderer>();

		GameObject trigger = Obj("ProximityTrigger", go.transform, Vector3.zero);
		// balloonProximityScript counts only colliders with this tag, and credits each one to the
		// collider's parent. The tag and the parent link must therefore both stay for neighbours
		// to be found.
		trigger.tag = "ProximityTrigger";
		trigger.transform.localScale = unscaled;
		SphereCollider proximity = trigger.AddComponent<SphereCollider>();
		proximity.isTrigger = true;
		// With the spawner's default cellSpacing of 1, spheres of radius 0.75 overlap for side
		// neighbours (1 apart) and diagonal neighbours (about 1.41 apart), since both are under
		// the 1.5 sum of the radii. Cells two apart (2 units) do not overlap.
		proximity.radius = 0.75f;

		// The offset is divided by scale so the shadow sits 0.5 world units below the balloon at
		// any scale. It starts hidden.
		script.shadow = Obj("Shadow", go.transform, new Vector3(0, -0.5f, 0) / scale, "shadow");
		script.shadow.transform.localScale = unscaled;
		script.shadow.active = false;
		// The proximity test object is the balloon itself, which also carries the
		// balloonProximityScript.
		script.balloonProximityTest = go;
		script.scoreEffectObject = scoreEffect;
		script.penaltyEffect = penaltyEffect;
		script.lastBallEffect = lastBallEffect;
		script.ballHits = new AudioClip[] { Clip("ballHit0", 0.2f), Clip("ballHit1", 0.2f) };
		script.sideHits = new AudioClip[] { Clip("sideHit", 0.2f) };
		// Nine textures and normal maps per shape, as many as the spawner's colour codes R to P (0
		// to 8).
		script.ballTexture = Texs("ball", 9);
		script.ballNormalMap = Texs("ballNormal", 9);
		script.cubeTexture = Texs("cube", 9);
		script.cubeNormalMap = Texs("cubeNormal", 9);
		script.triangleTexture = Texs("triangle", 9);
		script.triangleNormalMap = Texs("triangleNormal", 9);
		script.jokerMesh = new Mesh { name = "jokerCube" };
		script.jokerMaterial = Mat("joker", "Diffuse", Tex("joker"));
		script.multiplierMaterial = Mat("multiplier", "Transparent/Diffuse", Tex("numbers"));
		script.multiplierShadowMaterial = Mat("multiplierShadow", "Transparent/Diffuse", Tex("numbers"));
		script.multiplierBackMaterial = Mat("multiplierBack", "Transparent/Diffuse", Tex("bonusPlate"));
		script.bonusParticleMaterial = Mat("bonusParticles", "Particles/Additive");
		script.normalParticleMaterial = Mat("particles", "Particles/Additive");
		return go;
	}

	// The main scene: the controller and its HUD, camera, lights, music, pause button, banners,
	// connecting line, tutorial and the prefabs the spawner and effects instantiate.
	public static GameObject Main(string highScoreAddress = null) {
		// Ten units above the origin and pitched 90 degrees, so the camera looks straight down on
		// the board laid out in the x-z plane.
		GameObject cameraObject = Obj("Main Camera", null, new Vector3(0, 10, 0));
		cameraObject.tag = "MainCamera";
		cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
		cameraObject.AddComponent<Camera>().orthographicSize = 5;

		// The game, HUD, spawner, burst and camera scripts share this object. attemptBalloonBurst
		// finds the GameControllerScript with GetComponent, so the two must stay together.
		GameObject controller = new GameObject("Game Controller");
		controller.tag = "GameController";
		// This object ends up with three AudioSources; menuMotor and ballsRemovedSound are the
		// second and third.
		controller.AddComponent<AudioSource>();
		GameControllerScript game = controller.AddComponent<GameControllerScript>();
		HUDScript hud = controller.AddComponent<HUDScript>();
		balloonSpawner spawner = controller.AddComponent<balloonSpawner>();
		attemptBalloonBurst burst = controller.AddComponent<attemptBalloonBurst>();
		controller.AddComponent<cameraRotateScript>();
		game.menuMotor = controller.AddComponent<AudioSource>();
		game.menuMotor.clip = Clip("menuMotor", 0.5f);
		game.ballsRemovedSound = controller.AddComponent<AudioSource>();
		game.ballsRemovedSound.clip = Clip("ballRemove", 0.15f);
		game.balloons = Obj("balloons", controller.transform, Vector3.zero);
		// Falls back to a local server address when no scores address was passed in.
		game.highScoreAddress = highScoreAddress ?? "http://127.0.0.1:8089/gamescores/highscores.php";

		game.gameState = GameState.SPLASH;
		game.clearPersistentData = false;
		game.startingLevelSet = 0;
		game.versionNumber = 1.0f;
		// Six fonts, named "font" plus their point size, for example font24 for size 24.
		game.fonts = Array.ConvertAll(new int[] { 12, 18, 24, 32, 48, 64 }, size => new FontData { normalFont = new Font("font" + size), pointSize = size });
		// Runs after the GameControllerScript is added, so its public GUIStyle fields are renamed
		// after themselves.
		NameStyles(game);
		// One style per BUTTON_STYLES name, in the order Enum.GetNames gives (by underlying
		// value), each named after its enum member.
		game.buttonStyles = Styles(Enum.GetNames(typeof(BUTTON_STYLES)));
		game.optionButtonStyle = Styles("knob0", "knob1", "knob2", "knob3", "knobOff");

		game.menuBackgroundsize = new Rect(0, -0.2f, 1, 1);
		game.mainMenuTitleRect = new Rect(0.1f, -0.18f, 0.8f, 0.14f);
		game.mode1Button = new Rect(0.04f, 0.02f, 0.4f, 0.07f);
		game.menuButtonSpacing = 0.09f;
		game.menuSetRect = new Rect(0.5f, -0.01f, 0.2f, 0.03f);
		game.menuHighScoreRect = new Rect(0.75f, -0.01f, 0.2f, 0.03f);
		game.levelSetWindow = new Rect(0.48f, 0.04f, 0.5f, 0.6f);
		// The canvas is 2 wide with 0.5 spacing, room for four entries; that matches the four
		// level sets the spawner defines.
		game.levelSetCanvas = new Rect(0, 0, 2f, 0.6f);
		game.leveSetCanvasSpacing = 0.5f;
		game.levelSetScrollForce = 10;
		game.levelSetScrollFriction = 0.9f;
		game.levelSetNumberRect = new Rect(0.02f, -0.19f, 0.2f, 0.06f);
		game.levelNumberTextRect = new Rect(0.25f, -0.19f, 0.2f, 0.06f);
		game.highScoreRect = new Rect(0.02f, -0.12f, 0.45f, 0.05f);
		game.levelSetBodyRect = new Rect(0.02f, -0.05f, 0.06f, 0.035f);
		game.acheivementTargetsSpacing = new Vector2(0.07f, 0.05f);
		game.trophySize = new Rect(0.02f, 0.12f, 0.1f, 0.06f);
		game.trophySpacing = 0.12f;
		game.progressBarRect = new Rect(0.02f, 0.22f, 0.45f, 0.03f);
		game.progressTextRect = new Rect(0.02f, 0.26f, 0.45f, 0.03f);
		game.menuTitle = new Rect(0.1f, -0.1f, 0.8f, 0.08f);
		game.menuBody = new Rect(0.1f, 0, 0.8f, 0.3f);
		game.backToMenu = new Rect(0.3f, 0.45f, 0.4f, 0.07f);
		game.miniMenuBackRect = new Rect(0.05f, 0.3f, 0.9f, 0.2f);
		game.miniMenuLeftButton = new Rect(0.08f, 0.35f, 0.18f, 0.1f);
		game.miniMenuMidButton = new Rect(0.3f, 0.35f, 0.18f, 0.1f);
		game.miniMenuRightButton = new Rect(0.52f, 0.35f, 0.18f, 0.1f);
		game.miniMenuFarRightRect = new Rect(0.74f, 0.35f, 0.18f, 0.1f);
		game.optionButtonRect = new Rect(0.1f, 0.05f, 0.15f, 0.07f);
		game.optionButtonSpacingX = 0.2f;
		// Four rows of option buttons, stepping 0.1 down from optionButtonRect, with columns 0.2
		// apart.
		game.optionButtonSpacingY = new float[] { 0, 0.1f, 0.2f, 0.3f };
		game.optionBuyButtonRect = new Rect(0.1f, 0.55f, 0.35f, 0.07f);
		game.optionWebsiteButtonRect = new Rect(0.55f, 0.55f, 0.35f, 0.07f);
		game.finalNoThanksButtonRect = new Rect(0.1f, 0.8f, 0.35f, 0.08f);
		game.finalBuyButtonRect = new Rect(0.55f, 0.8f, 0.35f, 0.08f);
		game.finalContinueButtonRect = new Rect(0.3f, 0.8f, 0.4f, 0.08f);
		// Four knob positions, one per option row, stepping 0.1 down at the same x.
		game.knobPositions = new Vector2[] { new Vector2(0.2f, 0.3f), new Vector2(0.2f, 0.4f), new Vector2(0.2f, 0.5f), new Vector2(0.2f, 0.6f) };

		game.black = Tex("black");
		game.splashScreen = Tex("splash");
		game.creditScreen = Tex("credits");
		game.menuBackGround = Tex("menuBackground");
		game.titleTexture = Tex("title");
		game.menuSet = Tex("menuSet");
		game.menuHighScore = Tex("menuHighScore");
		game.progressBarGrey = Tex("progressGrey");
		game.progressBarGreen = Tex("progressGreen");
		game.progressBarGold = Tex("progressGold");
		// Four trophy textures, and two textures for each shape's award.
		game.trophy = Texs("trophy", 4);
		game.ballAcheivement = Texs("ballAward", 2);
		game.cubeAcheivement = Texs("cubeAward", 2);
		game.triangleAcheivement = Texs("triangleAward", 2);
		game.upsellBackGrounds = Texs("sellUp", 5);
		game.miniMenuBackTexture = Tex("miniMenu");
		game.optionsBackGround = Tex("optionsBackground");
		game.genericMenuBackground = Tex("genericBackground");
		game.loseSound = Clip("lose", 1.5f);
		game.winSound = Clip("win", 1.5f);
		game.longLineSound = Clip("longLine", 1.5f);
		game.finesseSound = Clip("finesse", 1.5f);
		game.winLevelSetSound = Clip("winLevelSet", 2.5f);

		// Both lights sit 8 units up; the main light is tilted 50 degrees down and turned -30
		// degrees.
		GameObject mainLight = Obj("Main Light", null, new Vector3(0, 8, 0));
		mainLight.AddComponent<Light>();
		mainLight.transform.rotation = Quaternion.Euler(50, -30, 0);
		game.mainLight = mainLight;
		GameObject whiteLight = Obj("White Ball Light", null, new Vector3(0, 8, 0));
		whiteLight.AddComponent<Light>();
		// The white ball light's script is pointed at the controller object, not at the
		// GameControllerScript itself.
		whiteLight.AddComponent<whiteBallLightScript>().gameController = controller;
		game.whiteBallLight = whiteLight;
		// The selected light sits 2 units up. Its lightScript keeps its intensity at zero until
		// pulsed is set.
		GameObject selected = Obj("Selected Light", null, new Vector3(0, 2, 0));
		game.selectedLight = selected.AddComponent<Light>();
		selected.AddComponent<lightScript>();

		GameObject music = Obj("Music", null, Vector3.zero);
		MusicControl musicControl = music.AddComponent<MusicControl>();
		// Index 0 is the menu track and index 1 the game track; the sources are paired with the
		// tracks by index in the loop below.
		musicControl.musicTracks = new AudioClip[] { Clip("menuMusic", 60), Clip("gameMusic", 60) };
		musicControl.musicPlayerTracks = new AudioSource[] { music.AddComponent<AudioSource>(), music.AddComponent<AudioSource>() };
		for (int i = 0; i < 2; i++) {
			musicControl.musicPlayerTracks[i].clip = musicControl.musicTracks[i];
			musicControl.musicPlayerTracks[i].loop = true;
			// Both tracks loop and start silent; with two sources, one per track, each track's
			// volume can be changed separately.
			musicControl.musicPlayerTracks[i].volume = 0;
		}
		musicControl.musicVolumeDelta = new float[] { 0.2f, 0.2f };
		musicControl.gameControl = controller;
		game.musicObject = music;

		GameObject pauseButton = Obj("Pause Button", null, new Vector3(2.4f, 1, -4.4f), "pauseButton");
		// The box collider is what lets the object receive OnMouseDown. graphicButtonScript then
		// passes the click on as a buttonClicked message, but only once buttonClickEnabled is set.
		pauseButton.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.2f, 0.8f);
		pauseButton.AddComponent<graphicButtonScript>();
		pauseButton.AddComponent<pauseButtonDownScript>();
		game.pauseButton = pauseButton;
		// The game and the HUD are both pointed at the same pause button object.
		hud.pauseButton = pauseButton;

		game.gameOverBanner = Obj("Game Over Banner", null, new Vector3(0, 3, 0), "gameOver");
		game.gameOverBanner.AddComponent<GameOverTextScript>();
		game.levelWonBanner = Obj("Level Complete Banner", null, new Vector3(0, 3, 0), "levelComplete");
		game.levelWonBanner.AddComponent<LevelCompleteTextScript>();
		game.levelSetWonBanner = Obj("Level Set Complete Banner", null, new Vector3(0, 3, 0), "levelSetComplete");
		game.levelSetWonBanner.AddComponent<LevelCompleteTextScript>();
		// All three banners start inactive.
		foreach (GameObject banner in new GameObject[] { game.gameOverBanner, game.levelWonBanner, game.levelSetWonBanner }) {
			banner.active = false;
		}

		GameObject emitter = Obj("Line Emitter", null, Vector3.zero);
		emitter.AddComponent<ParticleEmitter>();
		emitter.AddComponent<ParticleAnimator>();
		emitter.AddComponent<MeshFilter>();
		GameObject line = Obj("Connecting Line", null, Vector3.zero, "line");
		ConnectingLineScript lineScript = line.AddComponent<ConnectingLineScript>();
		lineScript.gameControl = controller;
		lineScript.meshEmitterObject = emitter;
		// Nine line colours; white appears twice, as the last two entries.
		lineScript.lineColors = new Color[] { Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta, Color.black, Color.white, Color.white };

		hud.forcePCHUD = false;
		NameStyles(hud);
		hud.scoreRollers = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Rollers step 0.5 to the left from x = -0.6, giving -0.6, -1.1, -1.6, -2.1 and -2.6,
			// along the top edge at z = 4.4.
			hud.scoreRollers[i] = Obj("Score Roller " + i, null, new Vector3(-0.6f - 0.5f * i, 1, 4.4f), "roller");
		}
		hud.levelRollers = new GameObject[] { Obj("Level Roller 0", null, new Vector3(1.4f, 1, 4.4f), "roller"), Obj("Level Roller 1", null, new Vector3(0.9f, 1, 4.4f), "roller") };
		hud.timerRollers = new GameObject[] { Obj("Set Roller 0", null, new Vector3(2.4f, 1, 4.4f), "roller") };
		hud.counterTick = Clip("counterTick", 0.05f);
		hud.topBlank = Obj("Top Blank", null, new Vector3(0, 0.9f, 4.4f), "blank");
		hud.bottomBlank = Obj("Bottom Blank", null, new Vector3(0, 0.9f, -4.4f), "blank");
		hud.topBlank.active = false;
		hud.bottomBlank.active = false;
		hud.awardIconPositions = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Icons run from x = -2.4 in 0.6 steps to 0.6, along the bottom edge. Their renderers
			// start disabled.
			hud.awardIconPositions[i] = Obj("Award Icon " + i, null, new Vector3(-2.4f + 0.6f * i, 1, -4.4f), "award");
			hud.awardIconPositions[i].renderer.enabled = false;
		}
		// A single particle prefab, not a per-icon object.
		hud.awardParticleSpawnerProt = Prefab(Particles("Award Particles"));
		hud.scoreRect = new Rect(0.02f, 0.01f, 0.3f, 0.04f);
		hud.levelRect = new Rect(0.35f, 0.01f, 0.2f, 0.04f);
		hud.timerRect = new Rect(0.6f, 0.01f, 0.2f, 0.04f);
		hud.PCPauseRect = new Rect(0.78f, 0.94f, 0.2f, 0.05f);
		hud.PCAwardRect = new Rect(0.02f, 0.94f, 0.05f, 0.05f);
		hud.PCAwardBarSpacing = 0.06f;

		GameObject tutorial = Obj("Tutorial 1", null, Vector3.zero);
		tutorialAnimationControl tutorialControl = tutorial.AddComponent<tutorialAnimationControl>();
		tutorialControl.secondsPerFrame = 1;
		tutorialControl.maxFrames = 3;
		tutorialControl.backPlane = Obj("Tutorial Back", tutorial.transform, new Vector3(0, 2, 0), "tutorialBack");
		tutorialControl.tutorialTitlePlane = Obj("Tutorial Title", tutorial.transform, new Vector3(0, 2.1f, 3.5f), "tutorialTitle");
		tutorialControl.frameTitlePlane = Obj("Tutorial Frame Title", tutorial.transform, new Vector3(0, 2.1f, 3), "frameTitle");
		tutorialControl.tutorialTitle = Tex("tutorialTitle1");
		tutorialControl.backGround = new GameObject[] { Obj("Tutorial Board", tutorial.transform, new Vector3(0, 2.2f, 0), "tutorialBoard") };
		GameObject finger = Obj("Tutorial Finger", tutorial.transform, new Vector3(-1, 2.3f, 0), "tutorialFinger");
		finger.AddComponent<tutorialFlash>();
		GameObject flashFrame = Obj("Finger Frame 2", tutorial.transform, new Vector3(1, 2.3f, 0));
		// The negative y scale mirrors this frame vertically.
		flashFrame.transform.localScale = new Vector3(1, -1, 1);
		tutorialControl.foreGround1 = new GameObject[] { finger, Obj("Finger Frame 1", tutorial.transform, new Vector3(0, 2.3f, 0)), flashFrame, Obj("Finger Frame 3", tutorial.transform, new Vector3(1, 2.3f, -1)) };
		tutorialControl.tutorialStrings = new string[] { "Touch a balloon", "Drag to a neighbour of the same colour", "Lift your finger to burst the line", "Bursting lines quickly scores more" };
		// The tutorial starts inactive. The spawner looks tutorials up by level index in set 0, so
		// this single entry belongs to the first level of the first set.
		tutorial.active = false;
		game.tutorialControls = new GameObject[] { tutorial };

		// One particle prefab is shared by the score and finesse effects.
		GameObject spawnerParticles = Prefab(Particles("Burst Particles"));
		GameObject scoreEffect = Effect<ScoreEffectScript>("Score Effect", spawnerParticles);
		// The same score effect prefab goes to the burst script and to every balloon template
		// built below.
		burst.scoreEffectObject = scoreEffect;
		burst.finesseEffectObject = Effect<FinesseEffectScript>("Finesse Effect", spawnerParticles);
		GameObject penaltyEffect = Prefab(Particles("Penalty Effect"));
		GameObject lastBallEffect = Prefab(Particles("Last Ball Effect"));

		GameObject ball = Balloon("Ball", 1, scoreEffect, penaltyEffect, lastBallEffect);
		// Radius 0.51 gives a diameter of 1.02, so balloons one unit apart overlap slightly.
		ball.AddComponent<SphereCollider>().radius = 0.51f;
		spawner.ballPrefab = Prefab(ball);
		GameObject cube = Balloon("Cube", 1, scoreEffect, penaltyEffect, lastBallEffect);
		cube.AddComponent<BoxCollider>().size = Vector3.one * 1.02f;
		spawner.cubePrefab = Prefab(cube);
		// The triangle template is scaled 9.3. Its children below divide their offsets and scales
		// by 9.3, so in world units they keep the listed sizes.
		GameObject triangle = Balloon("Triangle", 9.3f, scoreEffect, penaltyEffect, lastBallEffect);
		triangle.AddComponent<MeshCollider>();
		triangle.AddComponent<triangleCollision>();
		// Three sub-rects, one 0.3 units towards each side of the triangle.
		foreach (Vector3 side in new Vector3[] { new Vector3(0, 0, -0.3f), new Vector3(0.3f, 0, 0.2f), new Vector3(-0.3f, 0, 0.2f) }) {
			GameObject subRect = Obj("Sub Rect", triangle.transform, side / 9.3f);
			subRect.transform.localScale = Vector3.one / 9.3f;
			BoxCollider box = subRect.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// The box size is in the sub-rect's local units; under the 1/9.3 local scale inside a
			// parent scaled 9.3, these equal world units.
			box.size = new Vector3(0.5f, 0.2f, 0.5f);
			subRect.AddComponent<triangleBallSubRectCollisionScript>();
		}
		spawner.trianglePrefab = Prefab(triangle);
		// Returns the controller object, which holds the game scripts.
		return controller;
	}

	// The vibration plug-in's example scene.
	public static GameObject Example() {
		GameObject example = new GameObject("Example");
		// The example scene is a single object with the Example script and its font.
		example.AddComponent<Example>().unicodearial = new Font("unicodearial");
		return example;
	}
}
