/*
 * Lays out levels from built-in tables and answers questions about sets, levels and award targets.
 * restartLevel reads the current set and level from the controller's persistentData and clamps the
 * level to the set. It then instantiates one prefab per occupied cell under the controller's
 * balloons object, registers each balloonScript in ballScripts, and queues the first set's
 * tutorial for the next Update. setUpBalloonSpawner must be called first, because every method
 * that reads the current set goes through the stored controller.
 */
using UnityEngine;

public class balloonSpawner : MonoBehaviour {

	public GameObject ballPrefab;
	public GameObject cubePrefab;
	public GameObject trianglePrefab;
	public int gridWidth = 5;
	public float cellSpacing = 1f;
	public float balloonHeight = 0f;

	private GameControllerScript gameControllerScript;
	private int tutorialToShow = -1;

	/// <summary>
	/// Colour codes run from 0 to 8. Adding CUBE (9) or TRI (18) picks the shape, so R+CUBE = 9 is
	/// a red cube and -1 is an empty cell.
	/// </summary>
	const int _ = -1, R = 0, Y = 1, G = 2, C = 3, B = 4, M = 5, K = 6, J = 7, P = 8, CUBE = 9, TRI = 18;

	// Each level is a grid gridWidth cells wide, top row first; a colour holds no balloon or at least two.
	private SetStruct[] levelSets = {
		new SetStruct(new int[][] {
			new int[] {	_, _, _, _, _,
						_, R, R, R, _,
						_, _, _, _, _,
						_, Y, Y, _, _,
						_, _, _, _, _,
						_, _, _, _, _ },
			new int[] {	P, _, _, _, P,
						_, G, G, _, _,
						_, _, _, _, _,
						_, B, B, B, _,
						_, _, _, _, _,
						P, _, _, _, _ },
			new int[] {	_, _, _, _, _,
						R, J, J, R, _,
						_, _, _, _, _,
						_, M, M, _, _,
						_, _, _, _, _,
						_, _, _, _, _ }
		}, new string[] { "BB", "BBB" }),
		new SetStruct(new int[][] {
			new int[] {	_, _, _, _, _,
						_, R+CUBE, R+CUBE, _, _,
						_, _, _, _, _,
						_, G, G+CUBE, _, _,
						_, _, _, _, _,
						_, _, _, _, _ },
			new int[] {	P+CUBE, _, _, _, _,
						_, Y+CUBE, Y+CUBE, Y+CUBE, _,
						_, _, _, _, _,
						_, C, C+CUBE, _, _,
						_, _, _, _, _,
						_, _, _, _, P+CUBE },
			new int[] {	_, _, _, _, _,
						B+CUBE, J+CUBE, B+CUBE, _, _,
						_, _, _, _, _,
						_, K+CUBE, K+CUBE, _, _,
						_, _, _, _, _,
						_, _, _, _, _ }
		}, new string[] { "CC", "BC" }),
		new SetStruct(new int[][] {
			new int[] {	_, _, _, _, _,
						_, R+TRI, R+TRI, _, _,
						_, _, _, _, _,
						_, Y+TRI, Y+TRI, Y, _,
						_, _, _, _, _,
						_, _, _, _, _ },
			new int[] {	P+TRI, _, _, _, _,
						_, G+TRI, G+TRI, G+TRI, _,
						_, _, _, _, _,
						_, B+TRI, B+TRI, _, _,
						_, _, _, _, _,
						_, _, _, _, P+TRI },
			new int[] {	_, _, _, _, _,
						C+TRI, J+TRI, C+TRI, _, _,
						_, _, _, _, _,
						_, M+TRI, M+TRI, M, _,
						_, _, _, _, _,
						_, _, _, _, _ }
		}, new string[] { "TT", "TTB" }),
		new SetStruct(new int[][] {
			new int[] {	_, _, _, _, _,
						_, R, R+CUBE, R+TRI, _,
						_, _, _, _, _,
						_, G+TRI, G+CUBE, G, _,
						_, _, _, _, _,
						_, _, _, _, _ },
			new int[] {	P, _, _, _, P+CUBE,
						_, Y, Y+CUBE, _, _,
						_, _, _, _, _,
						_, C+TRI, J, C+CUBE, _,
						_, _, _, _, _,
						_, _, _, _, _ },
			new int[] {	_, _, _, _, _,
						_, B, B+CUBE, B+TRI, _,
						_, _, _, _, _,
						_, M+TRI, M+CUBE, M, _,
						_, _, _, _, _,
						P+TRI, _, _, _, P }
		}, new string[] { "BCT", "TCB" })
	};

	public void setUpBalloonSpawner(GameControllerScript script) {
		gameControllerScript = script;
	}

	public void restartLevel() {
		int levelSet = gameControllerScript.persistentData.currentLevelSet;
		// An out-of-range level is pulled back to the set's last level and written back to
		// persistentData. For example, level 5 in a 3-level set becomes level 2.
		int level = System.Math.Min(gameControllerScript.persistentData.level, getNumberLevelsInSet(levelSet) - 1);
		gameControllerScript.persistentData.level = level;
		int[] cells = levelSets[levelSet].levelData[level];
		// Each level has 30 cells, so with gridWidth 5 there are 6 rows.
		int rows = cells.Length / gridWidth;
		for (int i = 0; i < cells.Length; i++) {
			if (cells[i] < 0) {
				continue;
			}
			// Codes 18 and up choose the triangle and 9 and up the cube, otherwise the ball. For
			// example, 20 gives a triangle, 12 a cube and 4 a ball.
			GameObject prefab = cells[i] >= TRI ? trianglePrefab : (cells[i] >= CUBE ? cubePrefab : ballPrefab);
			// The grid is centred on the origin with the top row at positive z. For example, cell
			// 6 is column 1, row 1, giving x = (1 - 2) × 1 = -1 and z = (2.5 - 1) × 1 = 1.5.
			Vector3 position = new Vector3((i % gridWidth - (gridWidth - 1) * 0.5f) * cellSpacing, balloonHeight, ((rows - 1) * 0.5f - i / gridWidth) * cellSpacing);
			GameObject balloon = Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
			balloon.transform.parent = gameControllerScript.balloons.transform;
			balloonScript script = balloon.GetComponent<balloonScript>();
			// The raw code, including its shape offset, is cast straight to BalloonType.
			script.setType((BalloonType)cells[i]);
			gameControllerScript.ballScripts.Add(script);
		}

		GameObject[] tutorials = gameControllerScript.tutorialControls;
		// Only set 0 queues a tutorial, and only for a level whose index has a non-null entry in
		// tutorialControls.
		if (levelSet == 0 && level < tutorials.Length && tutorials[level] != null) {
			tutorialToShow = level;
		}
	}

	// The tutorial opens on the frame after the level is laid out, once the caller has set the state.
	void Update() {
		if (tutorialToShow >= 0) {
			gameControllerScript.showNewTutorial(tutorialToShow);
			// Cleared after showing, so each restartLevel shows its tutorial at most once.
			tutorialToShow = -1;
		}
	}

	public int getNumberSets() {
		return levelSets.Length;
	}

	public int getNumberLevelsInSet() {
		return getNumberLevelsInSet(gameControllerScript.persistentData.currentLevelSet);
	}

	public int getNumberLevelsInSet(int levelSet) {
		return levelSets[levelSet].levelData.Length;
	}

	public int getnumberAwardsinSet() {
		return getnumberAwardsinSet(gameControllerScript.persistentData.currentLevelSet);
	}

	public int getnumberAwardsinSet(int levelSet) {
		return levelSets[levelSet].acheivementTargets.Length;
	}

	public string getAcheivementTarget(int award) {
		return getAcheivementTarget(award, gameControllerScript.persistentData.currentLevelSet);
	}

	public string getAcheivementTarget(int award, int levelSet) {
		return levelSets[levelSet].acheivementTargets[award];
	}
}
