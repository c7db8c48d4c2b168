/*
 * Holds the player's saved progress and settings in memory. It loads them from player preferences
 * when constructed and writes them back only when saveData is called. Level and score are kept
 * separately for puzzle, continuous and timed play, and the level and score properties read the
 * controller's game mode on every access to choose the pair. The per-set arrays are indexed by
 * currentLevelSet or a set number, so those must stay between zero and numberLevelSets minus one.
 */
using UnityEngine;
using PlayerPrefs;


public class PersistentData
{
    /// <summary>
    /// Length of every per-set array; loadData, clearData and saveData all loop to this count, so
    /// changing it changes which numbered keys are read and written.
    /// </summary>
    public int numberLevelSets = 10;
	public int numberTimesGameLaunched;
	public int maxNoAwardSets = 100;
    private GameControllerScript gameControllerScript;

	public int puzzleLevel; 
	public int timedLevel;  
	public int continuousLevel;
	public int puzzleScore; 
	public int timedScore;   
	public int continuousScore;
	
	public int levelScore;
	public int levelLongestLine;
	public int bestLineScore;
	public float levelTime;
	
	public int hapticLevel;
	public int soundLevel;  
	public int musicLevel;  
	
	public bool timedModeEnabled;
	public bool actionModeEnabled;
	
	public int qualityLevel;  
	public string playerName;
    public int[] highestAwardIndex;
    public int currentLevelSet;

    public int[] levelSetHighScores;
    public int highestSetAchieved;
    public int[] highestLevelsInSetReached;
    public int maxSetPurchased;
	public float secondsFreePlayRemaining;
	/// <summary>
	/// Only element zero is read here, as the default free play time of 960 seconds.
	/// </summary>
	public float[] startingFreeGameTime = {960, 480, 240, 120, 60};

	public int timesPromptedToPurchase;
	public float lastVersionNumber;
    public bool[] allAwardsGot;
    public bool[] levelSetComplete;

	/// <summary>
	/// Loads immediately, so every field holds a stored or default value as soon as the object
	/// exists; the controller is kept for its game mode, starting set and spawner.
	/// </summary>
	public PersistentData(GameControllerScript script)
	{
        gameControllerScript = script;
		loadData();
    }
    /// <summary>
    /// Resets the in-memory state to first-run values and rebuilds every per-set array at
    /// numberLevelSets entries; nothing reaches player preferences until saveData runs.
    /// </summary>
    public void clearData()
    {
        puzzleLevel = 0;
        continuousLevel = 0;
        timedLevel = 0;
        levelScore = 0;
        levelLongestLine = 0;
        bestLineScore = 0;
        newLevel();

        hapticLevel = 3;
        soundLevel = 2;
        musicLevel = 2;

        // The starting set comes from the controller, so it must be a valid index for the arrays
        // rebuilt below.
        currentLevelSet = gameControllerScript.startingLevelSet;
        levelSetHighScores = new int[numberLevelSets];
        allAwardsGot = new bool[numberLevelSets];

        highestSetAchieved = 0;

        puzzleScore = 0;
        continuousScore = 0;
        timedScore = 0;

        maxSetPurchased = 0;

        numberTimesGameLaunched = 0;
        highestLevelsInSetReached = new int[numberLevelSets];
        highestAwardIndex = new int[numberLevelSets];
        levelSetComplete = new bool[numberLevelSets];

        secondsFreePlayRemaining = startingFreeGameTime[0];

        timesPromptedToPurchase = 0;

        for (int i = 0; i < numberLevelSets; i++)
        {
            levelSetHighScores[i] = 0;
            highestLevelsInSetReached[i] = 0;
            highestAwardIndex[i] = 0;
            allAwardsGot[i] = false;
            levelSetComplete[i] = false;
        }
    }

    /// <summary>
    /// Takes no set number, so currentLevelSet must already name the set being marked.
    /// </summary>
    public void allAwardsInSetGot()
    {
        allAwardsGot[currentLevelSet] = true;
    }
    public bool getAllAwardsInSetGot(int setNumber)
    {
        return allAwardsGot[setNumber];
    }
    public void clearHighestAwardIndex()
    {
        highestAwardIndex[currentLevelSet] = 0;
    }
	public int getMaxSetPurchased()
	{
		return maxSetPurchased;
	}
    /// <summary>
    /// Clears only the level and score of the mode currently selected; other modes and the per-set
    /// records keep their values.
    /// </summary>
    public void restartSet()
    {
        level = 0;
        score = 0;
    }
    public int getHighestAwardIndex()
    {
        return highestAwardIndex[currentLevelSet];
    }
	
	public int getHighestAwardIndex(int setNumber)
	{
		return highestAwardIndex[setNumber];
	}

    public void incrementHighestAwardIndex()
    {
        highestAwardIndex[currentLevelSet]++;
    }

    public int getBestLevel(int currentSet)
    {
        return highestLevelsInSetReached[currentSet];
    }

    // Return the level number for the currently playing game mode.
    public int level
	{

        // Any mode other than PUZZLE or CONTINUOUS falls through to the timed fields, in both the
        // getter and the setter.
        get
        {
            if(gameControllerScript.gameMode == GameMode.PUZZLE)
				return puzzleLevel;
			else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
				return continuousLevel;
			else
				return timedLevel;
		}
		set
		{
            if (gameControllerScript.gameMode == GameMode.PUZZLE)
				puzzleLevel = value;
			else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
				continuousLevel = value;
			else
				timedLevel = value;
		}
	}	
	
	/// <summary>
	/// Maps the 0 to 3 music setting onto a 0 to 1 volume, e.g. 2 gives about 0.67 and 3 gives 1.
	/// </summary>
	public float getMusicVolume()
	{
		return musicLevel/3f;
	}
	
    // Return the score for the currently playing game mode.
    public int score
    {
    	
        get
        {
            if(gameControllerScript.gameMode == GameMode.PUZZLE)
				return puzzleScore;
			else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
				return continuousScore;
			else
				return timedScore;
        }
        set
        {
        	
		    if (gameControllerScript.gameMode == GameMode.PUZZLE)
                puzzleScore = value;
			else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
				continuousScore = value;
			else
				timedScore = value;
        }
    }
    
    /// <summary>
    /// Key strings here must match loadData exactly, including the per-set suffix, e.g.
    /// "levelSetHighScore3" for set 3.
    /// </summary>
    public void saveData()
	{
		PlayerPrefs.PlayerPrefs.SetInt ("puzzleScore", puzzleScore);
		PlayerPrefs.PlayerPrefs.SetInt ("continuousScore", continuousScore);
		PlayerPrefs.PlayerPrefs.SetInt ("timedScore", timedScore);
		PlayerPrefs.PlayerPrefs.SetInt ("puzzleLevel", puzzleLevel);
		PlayerPrefs.PlayerPrefs.SetInt ("continuousLevel", continuousLevel);
		PlayerPrefs.PlayerPrefs.SetInt ("timedLevel", timedLevel);
		
		PlayerPrefs.PlayerPrefs.SetInt ("hapticLevel", hapticLevel);
		PlayerPrefs.PlayerPrefs.SetInt ("soundLevel", soundLevel);
		PlayerPrefs.PlayerPrefs.SetInt ("musicLevel", musicLevel);
		
		PlayerPrefs.PlayerPrefs.SetBool ("actionModeEnabled", actionModeEnabled);
		PlayerPrefs.PlayerPrefs.SetBool ("timedModeEnabled", timedModeEnabled);
		
		PlayerPrefs.PlayerPrefs.SetInt ("qualityLevel", qualityLevel);

        PlayerPrefs.PlayerPrefs.SetInt("currentLevelSet", currentLevelSet);

        for(int i=0; i < numberLevelSets; i++)
        {
            PlayerPrefs.PlayerPrefs.SetInt("levelSetHighScore" + i, levelSetHighScores[i]);
            PlayerPrefs.PlayerPrefs.SetInt("highestLevelsInSetReached" + i, highestLevelsInSetReached[i]);
            PlayerPrefs.PlayerPrefs.SetInt("highestAwardIndex" + i, highestAwardIndex[i]);

            PlayerPrefs.PlayerPrefs.SetBool("allAwardsGot" + i, allAwardsGot[i]);
            PlayerPrefs.PlayerPrefs.SetBool("levelSetComplete" + i, levelSetComplete[i]);
        }

		PlayerPrefs.PlayerPrefs.SetInt("highestSetAchieved", highestSetAchieved);

		PlayerPrefs.PlayerPrefs.SetString ("playerName", playerName);

		PlayerPrefs.PlayerPrefs.SetInt ("maxSetPurchased", maxSetPurchased);

        PlayerPrefs.PlayerPrefs.SetInt("numberTimesGameLaunched", numberTimesGameLaunched);

		PlayerPrefs.PlayerPrefs.SetFloat ("secondsFreePlayRemaining", secondsFreePlayRemaining);
        
        PlayerPrefs.PlayerPrefs.SetInt("timesPromptedToPurchase", timesPromptedToPurchase);

		PlayerPrefs.PlayerPrefs.SetFloat ("lastVersionNumber", lastVersionNumber);

		PlayerPrefs.PlayerPrefs.Flush();
	}
    public void loadData()
	{
		// On large screen devices, use a higher default quality.
        int defaultQuality;
        // Screens under 1000 pixels tall default to quality 0 and taller ones to 3; a stored
        // qualityLevel always takes precedence.
        if(Screen.height < 1000)
        	defaultQuality = 0;
        else
        	defaultQuality = 3;
		
		// Used only when no player name has been stored yet.
		string defaultName = SystemInfo.deviceName;
		
		// Load data from PlayerPrefs or specify a default value.
		puzzleScore = PlayerPrefs.PlayerPrefs.GetInt ("puzzleScore", 0);
		continuousScore  = PlayerPrefs.PlayerPrefs.GetInt ("continuousScore", 0);
		timedScore  = PlayerPrefs.PlayerPrefs.GetInt ("timedScore", 0);
		puzzleLevel  = PlayerPrefs.PlayerPrefs.GetInt ("puzzleLevel", 0);
		continuousLevel  = PlayerPrefs.PlayerPrefs.GetInt ("continuousLevel", 0);
		timedLevel  = PlayerPrefs.PlayerPrefs.GetInt ("timedLevel", 0);
				
		hapticLevel = PlayerPrefs.PlayerPrefs.GetInt ("hapticLevel", 2);
		soundLevel = PlayerPrefs.PlayerPrefs.GetInt ("soundLevel", 2);
		musicLevel = PlayerPrefs.PlayerPrefs.GetInt ("musicLevel", 0);
		
		timedModeEnabled = PlayerPrefs.PlayerPrefs.GetBool ("timedModeEnabled", false);
		actionModeEnabled = PlayerPrefs.PlayerPrefs.GetBool ("actionModeEnabled", false);
		
		qualityLevel = PlayerPrefs.PlayerPrefs.GetInt ("qualityLevel", defaultQuality);
        highestSetAchieved = PlayerPrefs.PlayerPrefs.GetInt("highestSetAchieved", 0);

        // The stored set number is used as is, with no range check against numberLevelSets, and
        // every per-set lookup depends on it.
        currentLevelSet = PlayerPrefs.PlayerPrefs.GetInt("currentLevelSet", 0);
		secondsFreePlayRemaining = PlayerPrefs.PlayerPrefs.GetFloat ("secondsFreePlayRemaining", startingFreeGameTime[0]);

        // The arrays are rebuilt on every load, so references to them taken earlier keep pointing
        // at the old arrays.
        levelSetHighScores = new int[numberLevelSets];
        highestLevelsInSetReached = new int[numberLevelSets];
        highestAwardIndex = new int[numberLevelSets];

        allAwardsGot = new bool[numberLevelSets];
        levelSetComplete = new bool[numberLevelSets];

        for (int i = 0; i < numberLevelSets; i++)
        {
            levelSetHighScores[i] = PlayerPrefs.PlayerPrefs.GetInt("levelSetHighScore" + i, 0);
            highestLevelsInSetReached[i] = PlayerPrefs.PlayerPrefs.GetInt("highestLevelsInSetReached" + i, 0);
            highestAwardIndex[i] = PlayerPrefs.PlayerPrefs.GetInt("highestAwardIndex" + i, 0);

            allAwardsGot[i] = PlayerPrefs.PlayerPrefs.GetBool("allAwardsGot" + i, false);
            levelSetComplete[i] = PlayerPrefs.PlayerPrefs.GetBool("levelSetComplete" + i, false);
        }
        
        timedModeEnabled = true;
        
        playerName = PlayerPrefs.PlayerPrefs.GetString ("playerName", defaultName);

		maxSetPurchased = PlayerPrefs.PlayerPrefs.GetInt ("maxSetPurchased", 0);

        numberTimesGameLaunched = PlayerPrefs.PlayerPrefs.GetInt("numberTimesGameLaunched", 0);

		timesPromptedToPurchase = PlayerPrefs.PlayerPrefs.GetInt ("timesPromptedToPurchase", 0);

		lastVersionNumber = PlayerPrefs.PlayerPrefs.GetFloat ("lastVersionNumber", 0f);
	}

    // This function is called when a balloon is missed in continuous mode.
    public void adjustScoreLifeLost()
    {
        // If a level is lost, decrease the scoreby 50%.
        score /= 2;
        // Integer halving truncates toward zero, e.g. 75 becomes 37 and 1 becomes 0.
        if (score < 0)
            score = 0;
    }

    public bool allWardsGotInSet()
    {
        // True when the award index reached in the current set equals the award count the spawner
        // reports.
        return getHighestAwardIndex() == gameControllerScript.balloonSpawnerScript.getnumberAwardsinSet();
    }

    public bool setComplete(int setNumber)
    {
        return levelSetComplete[setNumber];
    }

    public bool bestScore(int setNumber)
    {
        return false;
    }

    /// <summary>
    /// Gives zero once every award in the current set is taken, otherwise (index + 1) × 100 × set
    /// number; e.g. index 1 in set 2 gives 2 × 100 × 2 = 400, and set 0 always gives 0.
    /// </summary>
    public int getAwardMultiplierValue()
    {
        int awardsBonus;
        if (allWardsGotInSet())
            awardsBonus = 0;
        else
            awardsBonus = getHighestAwardIndex()+1;

        return awardsBonus*100 * currentLevelSet;
    }

    /// <summary>
    /// The all-awards test reads currentLevelSet, while the award count and index lookups use
    /// setNumber.
    /// </summary>
    public int getAwardMultiplierValue(int setNumber)
    {
        if (allWardsGotInSet())
        {
            if (gameControllerScript.balloonSpawnerScript.getnumberAwardsinSet(setNumber) == 3)
                return 1;
            else if (gameControllerScript.balloonSpawnerScript.getnumberAwardsinSet(setNumber) == 4)
                return 5;
            else
                return 10;

        }
        else
            return getHighestAwardIndex(setNumber)+1;
    }

    /// <summary>
    /// Buying set 1 raises highestSetAchieved to at least 3. Any other value lowers it from exactly
    /// 3 to 2 and leaves every other value alone, e.g. 5 stays 5.
    /// </summary>
    public void setMaxSetPurchased(int newSet)
    {
        maxSetPurchased = newSet;
		if (newSet == 1)
		{
			if (highestSetAchieved < 3)
				highestSetAchieved = 3;
		}
		else
		{
			if (highestSetAchieved == 3)
				highestSetAchieved = 2;
		}
    }

    public void setHighestSetLevel()
    {
        // Records only upward moves, so replaying lower levels never lowers the best level stored
        // for the set.
        if (level > highestLevelsInSetReached[currentLevelSet])
        {
            highestLevelsInSetReached[currentLevelSet] = getLevelInSet();
        }
    }

    public int getLevelInSet()
    {
        return level;
    }

    public int getHighestAcheivedLevelInSet()
    {
        return highestLevelsInSetReached[currentLevelSet];
    }

    public int getHighestAcheivedLevelInSet(int currentSet)
    {
        return highestLevelsInSetReached[currentSet];
    }

    /// <summary>
    /// Finishing set 2 with highestSetAchieved at 2 raises it to 3 and returns true; finishing set
    /// 2 again returns false but the set stays flagged complete.
    /// </summary>
    public bool markCurrentSetAcheived()
    {
        levelSetComplete[currentLevelSet] = true;

        if (currentLevelSet + 1 > highestSetAchieved)
        {
            highestSetAchieved = currentLevelSet + 1;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A score equal to the stored high score still returns true, so matching the record counts as
    /// a new set high score.
    /// </summary>
    bool setLevelSetHighScore()
    {
        if (score < levelSetHighScores[currentLevelSet])
            return false;

        levelSetHighScores[currentLevelSet] = score;
        return true;
    }

    /// <summary>
    /// True when a later set has been unlocked, e.g. current set 1 with highestSetAchieved 2.
    /// </summary>
    public bool nextSetAvailable()
    {
        if (currentLevelSet < highestSetAchieved)
            return true;
        else
            return false;
    }

    public int getLeveSetHighScore(int levelSet)
    {
        return levelSetHighScores[levelSet];
    }

    // This function is called when a new level starts.
    public void incrementLevel()
    {
        if (gameControllerScript.gameMode == GameMode.PUZZLE)
			puzzleLevel++;
		else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
			continuousLevel++;
		else
			timedLevel++;
			
	    // Runs after the increment so that the new level is compared with the set's best.
	    setHighestSetLevel();
    }
    
    /// <summary>
    /// Resets per-level statistics only; the cumulative scores and levels of each mode keep
    /// running.
    /// </summary>
    public void newLevel()
    {
		levelScore = 0;
		levelLongestLine = 0;
		bestLineScore = 0;
		levelTime = 0;
    }
	
    // This function is called when a line of balloons is popped.
    public void incrementScore(int increment, int lineLength)
    {
        if (gameControllerScript.gameMode == GameMode.PUZZLE)
			puzzleScore += increment;
		else if (gameControllerScript.gameMode == GameMode.CONTINUOUS)
			continuousScore += increment;
		else
			timedScore += increment;
			
		// Overwrites the controller flag on every call, so it reflects only the latest increment.
		gameControllerScript.newSetHighScore = setLevelSetHighScore();
		
        // The following always works and increments the score.
		levelScore += increment;
		// These maxima cover only the current level, until newLevel clears them.
		if(lineLength > levelLongestLine)
		{
			levelLongestLine = lineLength;
		}
		
		if(increment > bestLineScore)
		{
			bestLineScore = increment;
		}
    }
}
