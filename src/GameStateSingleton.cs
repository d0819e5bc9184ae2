/*
 * Holds one run's state (score, lives, levels, wool and the counts used to judge accuracy) in a
 * single shared object reached through Instance, and copies changes into named GUIText counters.
 * The first access to Instance builds the object, which looks up the countdown plate and the
 * game-over transition in the scene, so those objects must already exist. Each counter update sets
 * the field, writes the text, then fetches the GUITextGrowAnimator from CameraLevel again before
 * animating. Losing the last life passes the run's results to GameOverTransition.
 */
using UnityEngine;


public class GameStateSingleton
{
	static GameStateSingleton instance;

    private GUITextGrowAnimator GUITextAnimator;
    private CountDownTimer countdown;
    private GameOverTransition GOTransition;
    private DifficultyEngine difficultyEngine;
	private UnlockableItems _unlockableItems;
	
  	private int _score;
	private int _lives;
	private int _currentInternalLevel;
	private int _difficulty;
	private int _currentGeneralLevel;
	private int _numActiveSheep;
	private int _numActiveWolves;
	private int _shotWolves;
	private int _numberShearedSheep;
    private bool _hasIntersticial;
    private bool _canShowIntersticial;
    private int _gatheredWool;
    private bool _isPaused;
    private bool _canStartLevel;

    private DifficultyParams _difficultyData;
    private DifficultyTypes.Difficulty _currentDifficultyLevel;
	
	/// <summary>
	/// The scene lookups run before the duplicate check, so a second construction still performs
	/// them, then logs an error and is not stored; Instance keeps the first object.
	/// </summary>
	public GameStateSingleton() {
        //Find all alone objects once
        countdown = GameObject.Find("CountdownPlate").GetComponent<CountDownTimer>();
        GOTransition = GameObject.Find("CameraMainMenu").GetComponent<GameOverTransition>();
        difficultyEngine = new DifficultyEngine();
    	if(instance != null)
    	{
      		Debug.LogError("cannot have two instances of singleton");
      		return;
    	}
    	instance = this;
  	}
  	
  	//access from another class
  	public static GameStateSingleton Instance
  	{
    	// Created on first use; the constructor assigns itself to instance.
    	get 
    	{
      		if(instance == null)
      		{
        		new GameStateSingleton();
      		}
      		
      		return instance;
    	}
  	}
  	
  	public UnlockableItems unlockableItems {
    	get { return _unlockableItems; }
    	set { _unlockableItems = value; }
  	}

    public bool HasIntersticial {
        get { return _hasIntersticial; }
        set { _hasIntersticial = value; }
    }

    public bool canShowIntersticial {
        get { return _canShowIntersticial; }
        set { _canShowIntersticial = value; }
    }

    public bool canStartLevel {
        get { return _canStartLevel; }
        set { _canStartLevel = value; }
    }

    public bool isPaused {
        get { return _isPaused; }
        set { _isPaused = value; }
    }
    
	public int numberShearedSheep
	{
		get { return _numberShearedSheep; }
    	set { _numberShearedSheep = value; }
	}

    public int gatheredWool
    {
        get { return _gatheredWool; }
        set { _gatheredWool = value; }
    }

    public int score
	{
		get { return _score; }
    	set { _score = value; }
	}
	
	public int lives
    {
        get { return _lives; }
        set { _lives = value; }
    }
	
	public int currentInternalLevel
    {
        get { return _currentInternalLevel; }
        set { _currentInternalLevel = value; }
    }
				
	public int difficulty
    {
        get { return _difficulty; }
        set { _difficulty = value; }
    }
	
	public int currentGeneralLevel
    {
        get { return _currentGeneralLevel; }
        set { _currentGeneralLevel = value; }
    }
	
	public int numActiveSheep
    {
        get { return _numActiveSheep; }
        set { _numActiveSheep = value; }
    }
	
	public int numActiveWolves
	{
		get { return _numActiveWolves; }
    	set { _numActiveWolves = value; }
	}
	
	public int shotWolves
	{
		get { return _shotWolves; }
    	set { _shotWolves = value; }
	}

    public DifficultyParams difficultyData {
        get { return _difficultyData; }
        set { _difficultyData = value; }
    }

    public DifficultyTypes.Difficulty currentDifficultyLevel {
        get { return _currentDifficultyLevel; }
        set { _currentDifficultyLevel = value; }
    }

    /// <summary>
    /// Fetched again on every call, so it always comes from whatever CameraLevel object is current.
    /// </summary>
    private void refreshGUIAnimator() {
        GUITextAnimator = GameObject.Find("CameraLevel").GetComponent<GUITextGrowAnimator>();
    }

    public void StartCountdownTimer() {
        countdown.TriggerCountdown();
    }
   
    public void AddWool(int addToWool) {
        gatheredWool += addToWool;
        GameObject.Find("WoolCounter").guiText.text = gatheredWool.ToString();
        refreshGUIAnimator();
        GUITextAnimator.AnimateText("WoolCounter",false);
    }

    public void AddShearedSheep(int addToSheep){
        numberShearedSheep += addToSheep;
    }

    public void UpdateScore(int addToScore){
        score += addToScore;
        GameObject.Find("Score").guiText.text = score.ToString();
        refreshGUIAnimator();
        GUITextAnimator.AnimateText("Score",false);
    }
    
    /// <summary>
    /// Only a positive amount changes lives, updates the counter and plays its sound. The damage
    /// overlay is hidden whenever lives end above 1, even when nothing is added.
    /// </summary>
    public void AddLives(int addToLife)
    {
		if (addToLife > 0) {
	        lives += addToLife;
	        GameObject.Find("LivesCounter").guiText.text = lives.ToString();
	        refreshGUIAnimator();
            GUITextAnimator.AnimateText("LivesCounter",false);
            //start alarm
            GameObject.Find("LivesCounter").GetComponent<AudioSource>().Play();

		}
        if(lives > 1) {
            if( GameObject.Find("screenDamage").renderer.enabled) {
                GameObject.Find("screenDamage").renderer.enabled = false;
            }
        }
    }
    /// <summary>
    /// Lives can fall below 0; only the exact values 1 and 0 trigger the warning and the game over.
    /// </summary>
    public void RemoveLives(int removeLife)
    {
        lives -= removeLife;
        //start animation to crack the heart
        GameObject.Find("CameraLevel").GetComponent<LiveIconScratchAnim>().Animate();

        GameObject.Find("LivesCounter").guiText.text = lives.ToString();
        refreshGUIAnimator();

        GUITextAnimator.AnimateText("LivesCounter",true);

        //start alarm
        GameObject.Find("LivesIcon").GetComponent<AudioSource>().Play();

        if(lives == 1) {
            GameObject.Find("screenDamage").renderer.enabled = true;
            GUITextAnimator.AnimatePulseRedText("LivesCounter");
        }

        // Rounds are passed as the general and internal levels joined by a dash; for example,
        // general 2 and internal 3 give "2-3".
        if(lives == 0) {
            GOTransition.DoGoTransition(score, gatheredWool, currentGeneralLevel + "-" + currentInternalLevel, currentDifficultyLevel.ToString());
        }
    }
    public void UpdateInternalLevel(int internalLevel)
    {
        currentInternalLevel = internalLevel;
        GameObject.Find("RoundCounter").guiText.text = currentInternalLevel.ToString();
        refreshGUIAnimator();
        GUITextAnimator.AnimateText("RoundCounter",false);
    }
    
    public void UpdateGeneralLevel(int GeneralLevel)
    {
        currentGeneralLevel = GeneralLevel;
        GameObject.Find("GeneralLevelCounter").guiText.text = currentGeneralLevel.ToString();
        refreshGUIAnimator();
        GUITextAnimator.AnimateText("GeneralLevelCounter",false);
    }

    /// <summary>
    /// Clears only the four counts that DeterminePlayerAccuracy uses; score, lives and levels are
    /// left alone.
    /// </summary>
    public void ResetDifficultyControl() {
        shotWolves = 0;
        numActiveSheep = 0;
        numActiveWolves = 0;
        numberShearedSheep = 0;
    }

    /// <summary>
    /// Share of active wolves and sheep the player dealt with. For example, 3 shot wolves and 5
    /// sheared sheep over 4 active wolves and 6 active sheep give 8 / 10 = 0.8. When nothing is
    /// active it returns 0 instead of dividing by zero.
    /// </summary>
    public float DeterminePlayerAccuracy() {
    	if((numActiveSheep + numActiveWolves) > 0) {
        	return (float)(shotWolves + numberShearedSheep) / (numActiveWolves + numActiveSheep);
        } else {
        	return 0f;
        }
    }

    public void ShotWolves(int shot) {
        shotWolves += shot;
    }

    /// <summary>
    /// Starts a new run with 5 lives, general level 1 and round 0, zeroes the score and counters,
    /// and rewrites the lives, level, round and wool texts.
    /// </summary>
    public void ResetLevelState() {
        lives = 5;
        score = 0;
        numberShearedSheep = 0;
        numActiveWolves = 0;
        numActiveSheep = 0;
        shotWolves = 0;
        gatheredWool = 0;
        currentGeneralLevel = 1;
        currentInternalLevel = 0;
        GameObject.Find("LivesCounter").guiText.text = lives.ToString();
        GameObject.Find("GeneralLevelCounter").guiText.text = currentGeneralLevel.ToString();
        GameObject.Find("RoundCounter").guiText.text = currentInternalLevel.ToString();
        GameObject.Find("WoolCounter").guiText.text = gatheredWool.ToString();
    }

    /// <summary>
    /// Records the last difficulty in Config on CameraMainMenu, then stores and returns the base
    /// parameters that DifficultyEngine builds for the chosen level.
    /// </summary>
    public DifficultyParams DoDifficulty(DifficultyTypes.Difficulty selectedLevel) {
        GameObject.Find("CameraMainMenu").GetComponent<Config>().SetLastDifficulty();
        return difficultyData = difficultyEngine.SetBaseDifficulty(selectedLevel);
    }
}
