/*
 * Runs the game's whole flow from one MonoBehaviour: the menu screens, car and mode choice, level
 * loading with a countdown, the in-race HUD and keyboard input, crashes, finishing, pausing and
 * sound. UI buttons call its public methods, and Update feeds keyboard input into the same
 * steering methods, which set flags on Motorcycle_Controller.Instance. Progress lives in
 * PlayerPrefs: a highest unlocked level per mode, each level's checkpoint name and time, best
 * times, car unlock flags, and a "highscore" total that is also spent as coins. LoadLevelCoroutine
 * is the path into play, and it reads the checkpoint keys that DeleteCheckpoint clears. Restart,
 * RestartCourse and PlayAgain reload through it, and so does LoadNextLevel unless the last level
 * has been passed. The static lvlp1 to lvlp3 flags, set by mode1 to mode3, decide which unlock key
 * Finished and LoadNextLevel raise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
#region Fields

	/// <summary>
	/// Assigned in Awake, so it holds whichever MenuManager woke last.
	/// </summary>
	public static MenuManager Instance = null;

	/// <summary>
	/// Cloned once per level button; the three containers below hold mode 1 (levels 1 to 10), mode
	/// 2 (11 to 20) and mode 3 (21 up to _NumberLevels).
	/// </summary>
	public GameObject _LevelButtonPrefab     = null;
	public GameObject _LevelButtonsContainer = null;
	public GameObject _LevelButtonsContainer2 = null;
	public GameObject _LevelButtonsContainer3 = null;

	public GameObject _MainMenu        = null;
	public GameObject _MenuSelect        = null;
	public GameObject _ExitSelect        = null;
	public GameObject _ModeSelect        = null;
	public GameObject _CarSelect        = null;
	public GameObject _LevelSelect1    = null;
	public GameObject _LevelSelect2    = null;
	public GameObject _LevelSelect3    = null;
	public GameObject _LoadScreen      = null;
	public GameObject _PausedScreen    = null;
	public GameObject _WinScreen       = null;
	public GameObject _CrashedScreen   = null;
	public GameObject _GameScreen1    = null;
	public GameObject _GameScreen2     = null;
	public GameObject _CrashedSubScreen = null;
	public GameObject _SkipLevel       = null;
	public GameObject _LoadingImage    = null;

	/// <summary>
	/// Highest level number LoadNextLevel will load; advancing past it returns to level select
	/// instead. It also ends the mode 3 button range.
	/// </summary>
	public int _NumberLevels = 3;
	/// <summary>
	/// Level currently loaded. It is appended to pref keys, so level 12 uses "CheckPoint12",
	/// "CheckPointTime12" and "best12".
	/// </summary>
	public int _LevelNumber  = 1;
	public int _LevelMax     = 1;

	public bool _IsOnGround = true;

	/// <summary>
	/// Prefab that LoadLevelCoroutine actually spawns; Carplay replaces it with one of the four
	/// _MotoPrefab fields according to which car model is showing.
	/// </summary>
	public GameObject _MotorCyclePrefab = null;
	public GameObject _MotoPrefab = null;
	public GameObject _MotoPrefab1 = null;
	public GameObject _MotoPrefab2 = null;
	public GameObject _MotoPrefab3 = null;
	public GameObject _ATVPrefab = null;
	public GameObject _ATVGhostPrefab = null;

	/// <summary>
	/// Makes sure one crash starts only one CrashedCoroutine; LoadLevelCoroutine clears it for the
	/// next run.
	/// </summary>
	public bool _Crashed = false;

	/// <summary>
	/// Race time in seconds, counted up by Update and restored from "CheckPointTime" when a level
	/// reloads at a checkpoint.
	/// </summary>
	public float _LevelTimer = 0.0f;

	public Text _TimeLabel      = null;
	public Text _DistanceLabel  = null;
	public Text _LevelLabel     = null;
	public Text _WinLabel       = null;
	public Text _CrashedLabel   = null;
	public Text _PauseInfoLabel = null;
	public Image _Overlay       = null;
	public Text _LoadingLabel   = null;
	public ScrollRect _ScrollRect = null;

	public CameraShake _CameraShake = null;

	public AudioSource _SFXSource   = null;

// Audio Sources
	public AudioSource _MusicAudioSource = null;

// Audio Clips
	public AudioClip _CountDownClip = null;
	public AudioClip _CrashedClip = null;
	public AudioClip _WinClip = null;
	public AudioClip _ButtonClip = null;
	public AudioClip _BoostClip = null;

	public PlayButton _PlayButton;

	/// <summary>
	/// Counts crashes since the last DeleteCheckpoint and wraps back to 0 on reaching
	/// _DeathCountMax.
	/// </summary>
	private int _DeathCount = 0;
	private int _DeathCountMax = 5;

	/// <summary>
	/// A value of -1 means the restart button is not held; 0 or more is how long it has been held,
	/// advanced by Update.
	/// </summary>
	private float _RestartTimer = -1.0f;

	/// <summary>
	/// Both transforms are set by LoadLevelCoroutine after spawning, and Update measures the
	/// distance between them.
	/// </summary>
	private Transform _FinishTransform = null;
	private Transform _PlayerTransform = null;

	public GameObject forest = null;
	public GameObject city = null;
	public GameObject desert = null;

	public GameType _GameType;

	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject car4;
	public GameObject nextbtn;
	public GameObject prebtn;
	public GameObject selectbtn;
	public GameObject cl1;
	public GameObject cl2;
	public GameObject cl3;
	public GameObject CU1;
	public GameObject CU2;
	public GameObject CU3;
	public GameObject soundon;
	public GameObject soundoff;
	public GameObject minimap;
	public GameObject cargarage;
	public GameObject c1;
	public GameObject c2;
	public GameObject c3;
	public GameObject c4;
	public GameObject bg;
	public GameObject sun;
	public GameObject playercamera;
	public GameObject cashfailpanel;
	/// <summary>
	/// Bonus from the last finish, set by Finished from the pickup count: 0, 350 or 700.
	/// </summary>
	public static float score;
	/// <summary>
	/// In-memory copy of the "highscore" pref, checked and reduced by the carunlock methods.
	/// </summary>
	public static float coins;
	public Text highscoretext;
	public Text highscoretextcar;
	public Text highscoretextgameplay;
	public static bool trialbool;
	/// <summary>
	/// Set by playmenu and cleared by LoadLevelCoroutine, so one interstitial ad shows on the first
	/// level load after going through the play menu.
	/// </summary>
	public static bool addshow;
	//Material sky of three level
	public Material citysky;
	public Material snowsky;
	public Material desertsky;
	/// <summary>
	/// mode1 to mode3 set exactly one of these three true; it picks which levelMax key a finished
	/// or skipped level raises.
	/// </summary>
	public static bool lvlp1;
	public static bool lvlp2;
	public static bool lvlp3;
	/// <summary>
	/// Crashes counted toward the full-screen ad shown on every third one.
	/// </summary>
	private int  failcount;
	/// <summary>
	/// Score shown on the race HUD. It rises by 350 per pickup signal from SendCollisionToParent
	/// and returns to 0 on a crash or a finish.
	/// </summary>
	int displayscore;
#region Advertisement Fields

	[Tooltip("This needs to be set to run AdMob ads on Android")]
	public string _AdMobIdAndroid = null;

	[Tooltip("This needs to be set to run AdMob ads on iOS")]
	public string _AdMobIdIOS = null;

#endregion

#endregion

#region Unity Methods

	private void Awake()
	{
		// Setting it in Awake makes Instance ready before any Start method runs.
		Instance = this;
	}

	// Use this for initialization
	private void Start ()
	{
		// The "highscore" pref doubles as spendable currency: Finished adds to it and the
		// carunlock methods subtract from it, so coins must be reloaded from the pref after each
		// write.
		coins = PlayerPrefs.GetFloat("highscore");
		// The default argument is only used when the key is missing, so this shows the same value
		// just loaded into coins.
		highscoretextcar.text = "" + PlayerPrefs.GetFloat("highscore", coins);
		// Seeds each mode's highest unlocked level with the first level number in its range: 1, 11
		// and 21, matching the numbers the button containers begin with.
		if(!PlayerPrefs.HasKey("levelMax"))
		{
			PlayerPrefs.SetInt("levelMax",1);
			PlayerPrefs.Save();
		}
		if(!PlayerPrefs.HasKey("levelMax1"))
		{
			PlayerPrefs.SetInt("levelMax1",11);
			PlayerPrefs.Save();
		}
		if(!PlayerPrefs.HasKey("levelMax2"))
		{
			PlayerPrefs.SetInt("levelMax2",21);
			PlayerPrefs.Save();
		}
		// Raises the music volume to 0.5 for the menus.
		StartCoroutine(FadeMusic(true));
		// Replaces any inspector value with the PlayButton on this same GameObject, which
		// recording calls later depend on.
		_PlayButton = GetComponent<PlayButton>();
	}
	
	private IEnumerator PopulateLevelButtons()
	{
		// Destroy takes effect at the end of the frame, so the 0.1 second wait below lets the old
		// buttons go before the new ones join the container.
		foreach(Transform child in _LevelButtonsContainer.transform)
		{
			Destroy(child.gameObject);
		}

		yield return new WaitForSeconds(0.1f);

		for(int i = 0; i < 10; i++)
		{
			GameObject levelButton = Instantiate(_LevelButtonPrefab);
			levelButton.transform.SetParent(_LevelButtonsContainer.transform, false);
			// SetLevelNumber receives i+1, so this container gets levels 1 to 10.
			levelButton.GetComponent<LevelButtonScript>().SetLevelNumber(i+1);
		}
	}
	//Following two methods called to populate buttons for different levels
	private IEnumerator PopulateLevelButtons2()
	{
		foreach(Transform child in _LevelButtonsContainer2.transform)
		{
			Destroy(child.gameObject);
		}

		yield return new WaitForSeconds(0.1f);

		for(int i = 10; i < 20; i++)
		{
			GameObject levelButton = Instantiate(_LevelButtonPrefab);
			levelButton.transform.SetParent(_LevelButtonsContainer2.transform, false);
			// i runs 10 to 19, so the buttons are numbered 11 to 20.
			levelButton.GetComponent<LevelButtonScript>().SetLevelNumber(i+1);
		}
	}
	private IEnumerator PopulateLevelButtons3()
	{
		foreach(Transform child in _LevelButtonsContainer3.transform)
		{
			Destroy(child.gameObject);
		}

		yield return new WaitForSeconds(0.1f);

		// Buttons are numbered 21 up to _NumberLevels, so this container stays empty unless
		// _NumberLevels is above 20.
		for(int i = 20; i < _NumberLevels; i++)
		{
			GameObject levelButton = Instantiate(_LevelButtonPrefab);
			levelButton.transform.SetParent(_LevelButtonsContainer3.transform, false);
			levelButton.GetComponent<LevelButtonScript>().SetLevelNumber(i+1);
		}
	}

	// Update is called once per frame
	private void Update () 
	{
		// While the main menu shows, any click or tap opens the menu select screen, and the rest
		// of Update, including the restart hold timer, is skipped.
		if(_MainMenu.activeSelf)
		{
			if(Input.GetMouseButtonDown(0))
			{
				LoadLevelSelect();
			}
			return;
		}
		else
		{
			// Only Escape is handled while paused, so the race controls below stay inactive until
			// play resumes.
			if(_PausedScreen.activeSelf && Input.GetKeyDown(KeyCode.Escape)) //If game is paused and escape is pressed then unpause game
			{
				PausePressed();
			}

			else if(!_LoadScreen.activeSelf && _GameScreen2.activeSelf)
			{
				// The timer runs only while the race HUD is shown and the load screen is hidden,
				// so the countdown, the crash screens and the pause screen add no time.
				_LevelTimer += Time.deltaTime;

				if(_TimeLabel) //Update Timer
				{
					// For example, 75.437 seconds shows "01:15:43". TimeSpan.Minutes wraps at 60,
					// so hours are not shown.
					System.TimeSpan time = System.TimeSpan.FromSeconds(_LevelTimer);
					_TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", 
		                time.Minutes,  
		                time.Seconds,  
		                time.Milliseconds/10);  
				}

				if(_FinishTransform && _PlayerTransform)
				{
					// Heights are zeroed so jumps and slopes don't change the reading; it is the
					// straight ground-plane distance to the finish, not the distance along the
					// track.
					Vector3 goalPosition = _FinishTransform.position;
					goalPosition.y = 0;

					Vector3 playerPosition = _PlayerTransform.position;
					playerPosition.y = 0;

					_DistanceLabel.text = "" + Mathf.RoundToInt(Vector3.Distance(goalPosition, playerPosition)) + "m";
				}

				// The release is checked first, so on the frame a key comes up its flag is
				// cleared. While the key is held, the flag is set again each frame.
				if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
				{
					AccelerateStop();
				}
				else if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
				{
					AccelerateStart();
				}

				if(Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
				{
					BrakeStop();
				}
				else if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
				{
					BrakeStart();
				}

				if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
				{
					LeftStop();
				}
				else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
				{
					LeftStart();
				}

				if(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
				{
					RightStop();
				}
				else if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
				{
					RightStart();
				}

				// R reloads through Restart, so a saved checkpoint is kept.
				if(Input.GetKeyDown(KeyCode.R))
				{
					Restart();
				} 

				if(Input.GetKeyDown(KeyCode.Escape))
				{
					PausePressed();
				}
			}
		}

		// After a full second of holding, RestartCourse runs here and the timer returns to -1, so
		// the later RestartButtonEnd does nothing more. Time.deltaTime is scaled, so the hold
		// counts slower while time is slowed.
		if(_RestartTimer >= 0)
		{
			_RestartTimer += Time.deltaTime;
			if(_RestartTimer > 1.0f)
			{
				_RestartTimer = -1.0f;
				RestartCourse();
			}
		}
		// SendCollisionToParent raises countbool for each pickup. A count of 1 or 2 adds 350; any
		// other count adds nothing, but the flag is still cleared.
		if(SendCollisionToParent.countbool == true)
		{
			if(SendCollisionToParent.count == 1)
			{
				displayscore = displayscore + 350;
				highscoretextgameplay.text = "" + displayscore;
			}
			else if(SendCollisionToParent.count == 2)
			{
				displayscore = displayscore + 350;
				highscoretextgameplay.text = "" + displayscore;
			}
			SendCollisionToParent.countbool = false;
		}
	}

	/// <summary>Loads the main menu.</summary>
	public void LoadMainMenu()
	{
		// Recording stops before the player object is destroyed below.
		_PlayButton.StopRecording();
		_MainMenu.SetActive(true);
		_PausedScreen.SetActive(false);
		_Overlay.gameObject.SetActive(true);
		// The alpha is set near zero and then cross-faded to full over zero seconds, so the
		// overlay covers the screen at once.
		_Overlay.canvasRenderer.SetAlpha(0.01f);
		_Overlay.CrossFadeAlpha(1.0f, 0.0f, false);

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if(oldPlayer)
		{
			Destroy (oldPlayer);
		}

		// Undoes a pause (0) or the crash slow-motion, which would otherwise carry into the menu.
		Time.timeScale = 1.0f;

		StartCoroutine(FadeMusic(true));
	}

	public void LoadLevelSelect()
	{
		// The coroutine switches the screens, and the lines below reset the scenery to the plain
		// menu background.
		StartCoroutine(LoadLevelSelectCoroutine());
		minimap.SetActive (false);
		bg.SetActive (true);
		forest.SetActive (false);
		desert.SetActive (false);
		city.SetActive (false);
		sun.SetActive (true);

	}

	private IEnumerator LoadLevelSelectCoroutine()
	{
		// Resets time first, because this can be reached from a paused or slowed race.
		Time.timeScale = 1.0f;

		StartCoroutine(FadeMusic(true));

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if(oldPlayer)
		{
			Destroy (oldPlayer);
		}

		_WinScreen.SetActive(false);
		_PausedScreen.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_MainMenu.SetActive(false);
		_MenuSelect.SetActive(true);

		yield return null;
	}
	/// <summary>Restarts the current level.</summary>
	public void Restart()
	{
		minimap.SetActive(false);
		
		// The same level number makes LoadLevelCoroutine keep the saved checkpoint, so the player
		// respawns there.
		LoadLevel(_LevelNumber);

		ADManager.Instance.HideAdmobSmallBannerAtTopLeft();
		ADManager.Instance.HideAdmobSmallBannerAtTopRight();
	}

	public void RestartButtonStart()
	{
		// Starts the hold timer that Update advances and RestartButtonEnd reads.
		_RestartTimer = 0;
	}

	public void RestartButtonEnd()
	{
		// A hold of one second or longer restarts from the course start; a shorter press reloads
		// the level, which keeps any saved checkpoint. A hold that Update already ended does nothing more.
		if(_RestartTimer >= 1.0f)
		{
			RestartCourse();
		}
		else if(_RestartTimer >= 0)
		{
			Restart();
		}
		_RestartTimer = -1.0f;
	}

	/// <summary>Restart the current course back to the start.</summary>
	public void RestartCourse()
	{
		// With the checkpoint keys gone, LoadLevelCoroutine spawns at "Start" with the timer at 0.
		DeleteCheckpoint();

		LoadLevel(_LevelNumber);
		ADManager.Instance.HideAdmobSmallBannerAtTopLeft();
		ADManager.Instance.HideAdmobSmallBannerAtTopRight();
	}

	public void PlayAgain()
	{
		LoadLevel(_LevelNumber);
	}

	public void SkipLevel()
	{
		// LoadNextLevel raises the mode's unlocked level the same way a finish does, so skipping
		// also unlocks the next level.
		LoadNextLevel(false);
	}

	public void LoadLevel(int levelNumber)
	{
		StartCoroutine(LoadLevelCoroutine(levelNumber));
	}

	/// <summary>Loads a level/course/track.</summary>
	/// <param name="levelNumber">The level number to load.</param>
	private IEnumerator LoadLevelCoroutine(int levelNumber)
	{
		// Stopping by name works because Crashed starts the coroutine by name. Without this, a
		// pending crash countdown could call Restart in the middle of the load.
		StopCoroutine("CrashedCoroutine");
		yield return new WaitForEndOfFrame();
		
		Time.timeScale = 1.0f;

		_Overlay.gameObject.SetActive(true);
		_Overlay.canvasRenderer.SetAlpha(0.01f);
		// The overlay covers the screen at once while the old level is torn down.
		_Overlay.CrossFadeAlpha(1.0f, 0.0f, false);
		_LoadingImage.SetActive(true);
		
		_LoadingLabel.text = "";
		_LoadScreen.SetActive(true);

		// Consumes the flag set by playmenu, so the interstitial shows once per pass through the
		// play menu.
		if(addshow == true)
		{
			ADManager.Instance.ShowInterstial ();
			addshow = false;
		}
		_PausedScreen.SetActive(false);
		_LevelSelect1.SetActive(false);
		_LevelSelect2.SetActive(false);
		_LevelSelect3.SetActive(false);
		_CrashedScreen.SetActive(false);
		_WinScreen.SetActive(false);
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);

		// Reloading the same level keeps its checkpoint; any other level number clears the old
		// level's checkpoint keys before _LevelNumber changes.
		if(levelNumber != _LevelNumber) //Different from current level just beaten
		{
			DeleteCheckpoint();
		}

		_LevelNumber = levelNumber;

		GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
		if(oldPlayer)
		{
			// The old player is destroyed after 0.1 seconds, well inside the one-second wait that
			// follows.
			Destroy (oldPlayer, 0.1f);
		}

		yield return new WaitForSeconds(1.0f);

		GameObject[] oldLevels = GameObject.FindGameObjectsWithTag("Level");
		foreach(GameObject oldLevel in oldLevels)
		{
			Destroy(oldLevel, 0.1f);
		}



		// Loads from a Resources path such as "Level12"; that prefab must exist, because
		// Instantiate below is given whatever this returns.
		GameObject level = Resources.Load("Level" + levelNumber) as GameObject;
		yield return new WaitForSeconds (2);
		ADManager.Instance.HideAdmobSmallBannerAtTopLeft();
		ADManager.Instance.HideAdmobSmallBannerAtTopRight();

		Instantiate(level, Vector3.zero, Quaternion.identity );

		// The old levels are destroyed 0.1 seconds after their lookup and the wait is 2 seconds,
		// so the "Start" found here belongs to the new level.
		GameObject startPosition = GameObject.Find("Start");

		GameObject player = null;
		// The checkpoint pref holds a GameObject name, which is looked up in the new level. That
		// object's collider is disabled, so it raises no more collisions this run. The player
		// spawns 2 units above it, and the saved time is restored.
		if(PlayerPrefs.HasKey("CheckPoint" + _LevelNumber))
		{
			GameObject checkpoint = GameObject.Find(PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
			checkpoint.GetComponent<Collider>().enabled = false;

			player = Instantiate(_MotorCyclePrefab, checkpoint.transform.position + new Vector3(0, 2.0f, 0), Quaternion.identity );
			_LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + _LevelNumber);

			PlayerPrefs.SetString("CurrentCheckpoint", PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
			PlayerPrefs.Save();
		}
		else
		{
			player = Instantiate(_MotorCyclePrefab, startPosition.transform.position, Quaternion.identity );
			_LevelTimer = 0.0f;
			// Starting fresh clears the current-checkpoint marker; PlayerPrefs.Save is not called
			// on this branch.
			PlayerPrefs.DeleteKey("CurrentCheckpoint");
		}

		// The level must contain an object tagged "Finish", and Motorcycle_Controller.Instance is
		// read right after the player is spawned.
		_FinishTransform = GameObject.FindGameObjectWithTag("Finish").transform;
		_PlayerTransform = Motorcycle_Controller.Instance.body.transform;

		if(_FinishTransform && _PlayerTransform)
		{
			Vector3 goalPosition = _FinishTransform.position;
			goalPosition.y = 0;
			
			Vector3 playerPosition = _PlayerTransform.position;
			playerPosition.y = 0;
			
			// This first reading carries a "Distance To Finish:" prefix; Update later rewrites the
			// label as just the number and "m".
			_DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt(Vector3.Distance(goalPosition, playerPosition)) + "m";
		}

		_LevelLabel.text = "Level " + _LevelNumber;
		System.TimeSpan time = System.TimeSpan.FromSeconds(_LevelTimer);
		
		_TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", 
		                                     time.Minutes,  
		                                     time.Seconds,  
		                                     time.Milliseconds/10);  

		_Crashed = false;
		// The overlay fades out over 3 seconds, about the length of the countdown below.
		_Overlay.CrossFadeAlpha(0.01f, 3.0f, false);

		CanvasGroup canvasGroup = _GameScreen1.GetComponent<CanvasGroup>(); 
		canvasGroup.alpha = 1;

		StartCoroutine(FadeMusic(false));

		_LoadingImage.SetActive(false);
		
		// The countdown shows 3, 2 and 1 about a second apart, then GO. The wheels are unfrozen
		// and GameScreen2 is shown only at GO, and showing GameScreen2 starts the timer in Update.
		yield return new WaitForEndOfFrame();
		_LoadingLabel.text = "3";
		yield return new WaitForEndOfFrame();
		_SFXSource.PlayOneShot(_ButtonClip);
		yield return new WaitForSeconds(1.0f);
		_LoadingLabel.text = "2";
		_SFXSource.PlayOneShot(_ButtonClip);
		yield return new WaitForSeconds(1.0f);
		_LoadingLabel.text = "1";
		_SFXSource.PlayOneShot(_ButtonClip);
		_GameScreen1.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		_SFXSource.PlayOneShot(_CountDownClip);
		_LoadingLabel.text = "GO";
		_Overlay.gameObject.SetActive(false);
		if(Motorcycle_Controller.Instance != null) 
		{
			Motorcycle_Controller.Instance.UnFreezeWheels();
		}
		_GameScreen2.SetActive(true);
		_LoadScreen.SetActive(false);
		// Recording and playback on PlayButton start together with the race.
		_PlayButton.StartRecording();
		_PlayButton.StartPlay();

		// Runs about one second of frames while alpha falls from 5 to 4, so the value stays above
		// 1 the whole time.
		float alpha = 5;
		while(alpha>4)
		{
			canvasGroup.alpha = alpha;
			alpha -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>Handle crashing by moving back to last checkpoint.</summary>
	public void Crashed()
	{
		// Crashes reported while paused are ignored.
		if(_PausedScreen.activeSelf)
			return;

		if(!_Crashed)
		{
			_Crashed = true;
			trialbool = true;
			SendCollisionToParent.count = 0;
			displayscore = 0;
			// Started by name so that LoadLevelCoroutine's StopCoroutine("CrashedCoroutine") can
			// cancel it.
			StartCoroutine("CrashedCoroutine");
		}
	}

	private IEnumerator CrashedCoroutine()
	{
		_DeathCount++;
		_CrashedSubScreen.SetActive(false);
		_SkipLevel.SetActive(false);
		_CameraShake.DoShake(0.1f);
		_CrashedLabel.gameObject.SetActive(false);

		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);

		_SFXSource.PlayOneShot(_CrashedClip);

		// Time drops to 0.8, then falls at 0.5 per scaled second until 0.3 or below. Because
		// deltaTime shrinks with the scale, this takes roughly two real seconds.
		Time.timeScale = 0.8f;
		
		while(Time.timeScale > 0.3f)
		{
			Time.timeScale -= Time.deltaTime * 0.5f;

			yield return new WaitForEndOfFrame();
		}

		// Every third crash shows a full-screen ad and restarts the count.
		failcount++;
		if(failcount == 3)
		{
			ADManager.Instance.ShowLevelPauseCompleteQuitAds ();
			failcount = 0;
		}
		ADManager.Instance.ShowAdmobSmallBannerAtTopLeft();
		ADManager.Instance.ShowAdmobSmallBannerAtTopRight();

		_CrashedScreen.SetActive(true);
		minimap.SetActive(false);
		_PlayButton.StopRecording();
		_CrashedLabel.gameObject.SetActive(true);
		_CrashedLabel.text = "Restarting from last checkpoint in 3 seconds\n";
		_CrashedLabel.text += "Tap For More";

		if(_DeathCount >= _DeathCountMax)
		{
			_DeathCount = 0;
		}

		// Uses unscaledDeltaTime because timeScale stays at 0.3 or lower here. Restart fires once
		// t reaches 0.5, so the auto-restart comes about 2.5 real seconds in.
		float t = 3.0f;
		while(t > 0)
		{
			// A tap or a new key press stops the auto-restart and shows the crash sub-screen instead,
			// leaving the player to pick an action.
			if(_SkipLevel.activeSelf || Input.anyKeyDown)
			{
				// Setting t to 0 ends the loop without restarting. Time stays slowed until the
				// player's choice reaches LoadLevelCoroutine, which resets the scale to 1.
				t = 0.0f;
				_CrashedSubScreen.SetActive(true);

				_CrashedLabel.gameObject.SetActive(false);
			}
			else
			{
				_CrashedLabel.text = "Restarting from last checkpoint in " + Mathf.RoundToInt(t) + " seconds\n";
				_CrashedLabel.text += "Tap For More";
				
				t -= Time.unscaledDeltaTime;
				if(t <= 0.5f)
				{
					Restart();
					yield break;
				}
				
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}

	/// <summary>Finish the current course and load menu.</summary>
	public void Finished()
	{
		// The bonus comes from the pickup count. For example, a saved total of 1200 with count 2
		// gives 1200 + 700 = 1900, which is stored back and reloaded into coins.
		displayscore = 0;
		if(SendCollisionToParent.count == 1)
		{
			score = 350;
		}
		else if(SendCollisionToParent.count == 2)
		{
			score = 700;
		}
		else
		{
			score = 0;
		}
			
		coins = score + PlayerPrefs.GetFloat("highscore");
		PlayerPrefs.SetFloat("highscore", coins);
		SendCollisionToParent.count = 0;
		highscoretextcar.text = "" + PlayerPrefs.GetFloat("highscore");
		coins = PlayerPrefs.GetFloat("highscore");

		//Track individual level progress
		if(lvlp1 == true)
		{
			int  lvl = PlayerPrefs.GetInt("levelMax");

			// Only raises the key. In mode 2 with levelMax1 at 15, finishing level 15 writes 16,
			// while replaying level 12 changes nothing.
			if(_LevelNumber >= lvl)
			{
				PlayerPrefs.SetInt("levelMax",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		if(lvlp2 == true)
		{
			int  lvl1 = PlayerPrefs.GetInt("levelMax1");
			
			if(_LevelNumber >= lvl1)
			{
				PlayerPrefs.SetInt("levelMax1",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		if(lvlp3 == true)
		{
			int  lvl2 = PlayerPrefs.GetInt("levelMax2");
			
			if(_LevelNumber >= lvl2)
			{
				PlayerPrefs.SetInt("levelMax2",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		ADManager.Instance.ShowLevelPauseCompleteQuitAds();
		ADManager.Instance.ShowAdmobSmallBannerAtTopLeft();
		ADManager.Instance.ShowAdmobSmallBannerAtTopRight();
		_GameScreen1.SetActive(false);
		_GameScreen2.SetActive(false);
		_WinScreen.SetActive(true);
		highscoretext.text = "" + PlayerPrefs.GetFloat("highscore");
		coins = PlayerPrefs.GetFloat("highscore");
		minimap.SetActive(false);
		// Clears this level's checkpoint; _LevelNumber is unchanged, so the "best" key below still
		// names the finished level.
		DeleteCheckpoint();

		// Keeps the lowest time. The first finish of a level always stores its time.
		if(PlayerPrefs.HasKey("best" + _LevelNumber))
		{
			if(_LevelTimer < PlayerPrefs.GetFloat("best" + _LevelNumber))
			{
				PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
				PlayerPrefs.Save();
			}
		}
		else
		{
			PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
			PlayerPrefs.Save();
		} 
		// Copies the HUD text, which already holds the timer in minutes, seconds and hundredths.
		_WinLabel.text = "YOUR TIME: " + _TimeLabel.text;

		_SFXSource.PlayOneShot(_WinClip);
	}

	public void LoadNextLevelButtonPress()
	{
		LoadNextLevel();
		ADManager.Instance.HideAdmobSmallBannerAtTopLeft();
		ADManager.Instance.HideAdmobSmallBannerAtTopRight();
	}

	/// <summary>Loads the next level.</summary>
	public void LoadNextLevel()
	{
		LoadNextLevel(true);
	}
	public void LoadNextLevel(bool finished)
	{
		// Runs before the increment, so it clears the checkpoint keys of the level being left.
		DeleteCheckpoint();
		_CrashedScreen.SetActive(false);
		_WinScreen.SetActive(false);
		// This is the same unlock logic as in Finished, so reaching this method through a finish
		// or a skip both raise the mode's key.
		if(lvlp1 == true)
		{
			int  lvl = PlayerPrefs.GetInt("levelMax");

			if(_LevelNumber >= lvl)
			{
				PlayerPrefs.SetInt("levelMax",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		if(lvlp2 == true)
		{
			int  lvl1 = PlayerPrefs.GetInt("levelMax1");
			
			if(_LevelNumber >= lvl1)
			{
				PlayerPrefs.SetInt("levelMax1",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		if(lvlp3 == true)
		{
			int  lvl2 = PlayerPrefs.GetInt("levelMax2");
			
			if(_LevelNumber >= lvl2)
			{
				PlayerPrefs.SetInt("levelMax2",_LevelNumber+1);
				PlayerPrefs.Save();
			}
		}
		_LevelNumber++;

		// With _NumberLevels at 30, leaving level 30 makes _LevelNumber 31. That fails the check,
		// so the overlay covers the screen and level select opens.
		if(_LevelNumber < _NumberLevels + 1) //_NumberLevels + 1 because level count starts at 1
		{
			LoadLevel(_LevelNumber);
		}
		else
		{
			_Overlay.gameObject.SetActive(true);
			_Overlay.canvasRenderer.SetAlpha(0.01f);
			_Overlay.CrossFadeAlpha(1.0f, 0.0f, false);
			LoadLevelSelect();
		}
	}

	/// <summary>Pause the game.</summary>
	public void PausePressed()
	{
		// Toggles on the exact value 1. Any other scale, including 0 or the crash slow-motion,
		// takes the resume branch and sets time back to 1.
		if(Time.timeScale == 1.0f)
		{
			ADManager.Instance.ShowLevelPauseCompleteQuitAds();
			ADManager.Instance.ShowAdmobSmallBannerAtTopLeft();
			ADManager.Instance.ShowAdmobSmallBannerAtTopRight();

			_PausedScreen.SetActive(true);
			_GameScreen1.SetActive(false);
			_GameScreen2.SetActive(false);
			// A scale of 0 freezes physics and the scaled timers; the Escape check in Update still
			// runs.
			Time.timeScale = 0.0f;
		}
		else
		{
			ADManager.Instance.HideAdmobSmallBannerAtTopLeft();
			ADManager.Instance.HideAdmobSmallBannerAtTopRight();

			_PausedScreen.SetActive(false);
			_GameScreen2.SetActive(true);
			Time.timeScale = 1.0f;
			_GameScreen1.SetActive(true);
		}
	}

	public void OnGround()
	{
		_IsOnGround = true;
	}

	public void OffGround()
	{
		_IsOnGround = false;
	}

	public void AccelerateStart()
	{
		if(Motorcycle_Controller.Instance != null) 
			Motorcycle_Controller.Instance.accelerate = true;
	}
	
	public void AccelerateStop()
	{
		if(Motorcycle_Controller.Instance != null) 
			Motorcycle_Controller.Instance.accelerate = false;
	}
	
	public void BrakeStart()
	{
		if(Motorcycle_Controller.Instance != null) 
			Motorcycle_Controller.Instance.brake = true;
	}
	
	public void BrakeStop()
	{
		if(Motorcycle_Controller.Instance != null) 
			Motorcycle_Controller.Instance.brake = false;
	}
	
	public void LeftStart()
	{
		if(Motorcycle_Controller.Instance != null) 
		{
			Motorcycle_Controller.Instance.left = true;

			// Left and right share leftORright, so releasing either key clears it even while the
			// other is still held.
			Motorcycle_Controller.Instance.leftORright = true;
		}
	}
	
	public void LeftStop()
	{
		if(Motorcycle_Controller.Instance != null) 
		{
			Motorcycle_Controller.Instance.left = false;

			Motorcycle_Controller.Instance.leftORright = false;
		}
	}
	
	public void RightStart()
	{
		if(Motorcycle_Controller.Instance != null) 
		{
			Motorcycle_Controller.Instance.right = true;
			
			Motorcycle_Controller.Instance.leftORright = true;
		}
	}
	
	public void RightStop()
	{
		if(Motorcycle_Controller.Instance != null) 
		{
			Motorcycle_Controller.Instance.right = false;

			Motorcycle_Controller.Instance.leftORright = false;
		}
	}

	private IEnumerator FadeMusic(bool fadeIn)
	{
		if(fadeIn)
		{
			// Volume changes by deltaTime each frame, so either fade covers 0.5 in about half a
			// second of scaled time.
			while(_MusicAudioSource.volume < 0.5f)
			{
				_MusicAudioSource.volume += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			while(_MusicAudioSource.volume > 0.0f)
			{
				_MusicAudioSource.volume -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}
	public void SoundButton()
	{
		// Only an exact volume of 1 counts as on; any other value is treated as muted and set back
		// to 1.
		if(AudioListener.volume == 1)
		{
			AudioListener.volume = 0;
			soundoff.SetActive(true);
			soundon.SetActive(false);
		}
		else{
			AudioListener.volume = 1;
			soundoff.SetActive(false);
			soundon.SetActive(true);
		}
	}
	public void PlayButtonSound()
	{
		_SFXSource.PlayOneShot(_ButtonClip);
	}

	public void PlayBoostSound()
	{
		_SFXSource.PlayOneShot(_BoostClip);
	}

	private void DeleteCheckpoint()
	{
		// Besides this level's checkpoint and time keys, it clears the death count and the
		// "recording", "recording distance" and "currentTime" keys, then saves the prefs to disk.
		_DeathCount = 0;
		
		PlayerPrefs.DeleteKey("recording distance");
		PlayerPrefs.DeleteKey("recording");
		PlayerPrefs.DeleteKey("currentTime");
		
		PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
		PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);

		PlayerPrefs.Save();
	}
	// all below functions like: mode2,mode3,mode1,carplay,next,previous,playmenu,exit,yes,no,backlevel etc onclick events are called
	public void mode2()
	{
		// Mode 2: buttons 11 to 20, its own scenery and skybox, and lvlp2 so that levelMax1 is the
		// key raised.
		StartCoroutine(PopulateLevelButtons2());
		_ModeSelect.SetActive(false);
		_LevelSelect2.SetActive(true);
		forest.SetActive(true);
		city.SetActive(false);
		desert.SetActive(false);
		sun.SetActive(false);
		RenderSettings.skybox = citysky;
		lvlp3 = false;
		lvlp1 = false;
		lvlp2 = true;
	}
	public void mode3()
	{
		// Mode 3: buttons from 21 up, and lvlp3 so that levelMax2 is the key raised.
		_ModeSelect.SetActive(false);
		_LevelSelect3.SetActive(true);
		StartCoroutine(PopulateLevelButtons3());
		forest.SetActive(false);
		city.SetActive(true);
		desert.SetActive(false);
		sun.SetActive(true);
		RenderSettings.skybox = snowsky;
		lvlp3 = true;
		lvlp1 = false;
		lvlp2 = false;
	}
	public void mode1()
	{
		// Mode 1: buttons 1 to 10, and lvlp1 so that levelMax is the key raised.
		_ModeSelect.SetActive(false);
		_LevelSelect1.SetActive(true);
		StartCoroutine(PopulateLevelButtons());
		forest.SetActive(false);
		city.SetActive(false);
		desert.SetActive(true);
		sun.SetActive(true);
		RenderSettings.skybox = desertsky;
		lvlp1 = true;
		lvlp2 = false;
		lvlp3 = false;
	}
	public void Carplay()
	{
		// The first car model that is active picks the prefab. If none is active, the prefab stays
		// unchanged.
		if(car1.activeInHierarchy)
		{
			_MotorCyclePrefab = _MotoPrefab;
		}
		else if(car2.activeInHierarchy)
		{
			_MotorCyclePrefab = _MotoPrefab1;
		}
		else if(car3.activeInHierarchy)
		{
			_MotorCyclePrefab = _MotoPrefab2;
		}
		else if(car4.activeInHierarchy)
		{
			_MotorCyclePrefab = _MotoPrefab3;
		}
		_CarSelect.SetActive(false);
		cargarage.SetActive(false);
		playercamera.SetActive(true);
		bg.SetActive(true);
		_ModeSelect.SetActive(true);
	}
	public void Next()
	{
		// Steps the carousel car1 to car4, showing the matching c object. The lock state of car2
		// to car4 comes from "u1" to "u3": when locked, cl is shown and the select button is
		// hidden.
		if(car1.activeInHierarchy)
		{
			car1.SetActive(false);
			c1.SetActive(false);
			c2.SetActive(true);
			car2.SetActive(true);
			if(PlayerPrefs.GetInt("u1") == 1)
			{
				cl1.SetActive(false);
				CU1.SetActive(true);
				selectbtn.SetActive(true);
			}
			else
			{
				cl1.SetActive(true);
				CU1.SetActive(false);
				selectbtn.SetActive(false);
			}
			prebtn.SetActive(true);
		}
		else if(car2.activeInHierarchy)
		{
			car3.SetActive(true);
			car2.SetActive(false);
			c2.SetActive(false);
			c3.SetActive(true);
			if(PlayerPrefs.GetInt("u2") == 1)
			{
				cl2.SetActive(false);
				CU2.SetActive(true);
				selectbtn.SetActive(true);
			}
			else
			{
				cl2.SetActive(true);
				CU2.SetActive(false);
				selectbtn.SetActive(false);
			}

		}
		else if(car3.activeInHierarchy)
		{
			car4.SetActive(true);
			car3.SetActive(false);
			c3.SetActive(false);
			c4.SetActive(true);
			if(PlayerPrefs.GetInt("u3") == 1)
			{
				cl3.SetActive(false);
				CU3.SetActive(true);
				selectbtn.SetActive(true);
			}
			else
			{
				cl3.SetActive(true);
				CU3.SetActive(false);
				selectbtn.SetActive(false);
			}
			// car4 is the last model, so the next button is hidden.
			nextbtn.SetActive(false);
		}
	}
	public void previous()
	{
		// Mirrors Next in reverse. car1 needs no unlock check, so the select button is always
		// shown for it.
		if(car4.activeInHierarchy)
		{
			car4.SetActive(false);
			car3.SetActive(true);
			c4.SetActive(false);
			c3.SetActive(true);
			if(PlayerPrefs.GetInt("u2") == 1)
			{
				cl2.SetActive(false);
				CU2.SetActive(true);
				selectbtn.SetActive(true);
			}
			else
			{
				cl2.SetActive(true);
				CU2.SetActive(false);
				selectbtn.SetActive(false);
			}
			nextbtn.SetActive(true);
		}
		else if(car3.activeInHierarchy)
		{
			car3.SetActive(false);
			car2.SetActive(true);
			c3.SetActive(false);
			c2.SetActive(true);
			if(PlayerPrefs.GetInt("u1") == 1)
			{
				cl1.SetActive(false);
				CU1.SetActive(true);
				selectbtn.SetActive(true);
			}
			else
			{
				cl1.SetActive(true);
				CU1.SetActive(false);
				selectbtn.SetActive(false);
			}
		}
		else if(car2.activeInHierarchy)
		{
			car2.SetActive(false);
			car1.SetActive(true);
			c2.SetActive(false);
			c1.SetActive(true);
			prebtn.SetActive(false);
			nextbtn.SetActive(true);
			selectbtn.SetActive(true);
		}
	}

	public void playmenu()
	{
		// Setting this flag makes the next level load show an interstitial.
		addshow = true;
		_MenuSelect.SetActive(false);
		_CarSelect.SetActive(true);
		cargarage.SetActive(true);
		playercamera.SetActive(false);
		bg.SetActive(false);
	}
	public void Exit()
	{
		_MenuSelect.SetActive(false);
		_ExitSelect.SetActive(true);

		ADManager.Instance.ShowLevelPauseCompleteQuitAds();
	}
	public void Yes()
	{
		Application.Quit();
	}
	public void No()
	{
		_MenuSelect.SetActive(true);
		_ExitSelect.SetActive(false);
	}
	public void backcar()
	{
		_MenuSelect.SetActive(true);
		_CarSelect.SetActive(false);
		cargarage.SetActive(false);
		playercamera.SetActive(true);
		ADManager.Instance.BackPress();
	}
	public void backmode()
	{
		_CarSelect.SetActive(true);
		cargarage.SetActive(true);
		playercamera.SetActive(false);
		_ModeSelect.SetActive(false);
		bg.SetActive(false);
		ADManager.Instance.BackPress();
	}
	public void backlevel1()
	{
		_ModeSelect.SetActive(true);
		_LevelSelect1.SetActive(false);
		ADManager.Instance.BackPress();
	}
	public void backlevel2()
	{
		_ModeSelect.SetActive(true);
		_LevelSelect2.SetActive(false);
		ADManager.Instance.BackPress();
	}
	public void backlevel3()
	{
		_ModeSelect.SetActive(true);
		_LevelSelect3.SetActive(false);
		ADManager.Instance.BackPress();
	}
	public void carunlock1()
	{
		// Costs 5000 coins; carunlock2 and carunlock3 cost 10000 and 15000. For example, 6200
		// coins leaves 1200, which is written back to "highscore".
		if( coins >= 5000)
		{
			PlayerPrefs.SetInt("u1",1);
			coins = coins-5000;
			PlayerPrefs.SetFloat("highscore",coins);
			highscoretextcar.text = "" + PlayerPrefs.GetFloat("highscore");
			cl1.SetActive(false);
			selectbtn.SetActive(true);
		}
		else
		{
			cashfailpanel.SetActive(true);
		}
	}
	public void carunlock2()
	{
		if( coins >= 10000)
		{
			PlayerPrefs.SetInt("u2",1);
			coins = coins-10000;
			PlayerPrefs.SetFloat("highscore",coins);
			highscoretextcar.text = "" + PlayerPrefs.GetFloat("highscore");
			cl2.SetActive(false);
			selectbtn.SetActive(true);
		}
		else
		{
			cashfailpanel.SetActive(true);
		}
	}
	public void carunlock3()
	{
		if( coins >= 15000)
		{
			PlayerPrefs.SetInt("u3",1);
			coins = coins-15000;
			PlayerPrefs.SetFloat("highscore",coins);
			highscoretextcar.text = "" + PlayerPrefs.GetFloat("highscore");
			cl3.SetActive(false);
			selectbtn.SetActive(true);
		}
		else
		{
			cashfailpanel.SetActive(true);
		}
	}
	public void cashok()
	{
		cashfailpanel.SetActive(false);
	}
	public enum GameType
	{
		Moto,
		ATV
	}

	public void rateus()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bicycle.stunt");
	}

	public void policy()
	{
		Application.OpenURL("https://privacy.example/privacy-policy.html");
	}
	public void HOME()
	{
		// Loads the scene named "Loading" through the older Application.LoadLevel call.
		Application.LoadLevel("Loading");
	}
	public void more()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleGames");
	}
#endregion
}
