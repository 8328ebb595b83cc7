/*
 * Builds the game once per test and drives it with text commands through Game.Run, then advances
 * the stubbed player loop frame by frame in Until until a condition on the menu, PlayerPrefs or
 * the player's position holds. Console output goes into a StringWriter, so tests can count the log
 * lines for ads, opened URLs, back presses and scene loads. A test that needs saved prefs at
 * startup sets and saves them, then calls Start again so a fresh build picks them up. Helpers such
 * as Ride and Crash chain the menu commands and frame waits that most tests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the example's scene with prefs of its own and drives it with the example's commands.
public class GameTests
{
	/// <summary>
	/// Collects everything written to the console by this test, read back through log.ToString()
	/// and Count.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	MenuManager menu;

	public GameTests()
	{
		// xUnit constructs the class anew for every test, so each test gets its own fresh, empty
		// temp file under this variable, set before the game is first built.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Console.SetOut(log);
		Start();
	}

	/// <summary>
	/// Called again by tests that save prefs first, since the menu takes its values from the build.
	/// The static collision count is reset because a static field would otherwise carry over from
	/// earlier builds in the same process.
	/// </summary>
	void Start()
	{
		menu = Game.Build();
		SendCollisionToParent.count = 0;
		Run("wait 1");
	}

	void Run(params string[] commands)
	{
		foreach(string command in commands)
			Game.Run(command);
	}

	/// <summary>
	/// The condition is checked before every frame, so a condition that already holds runs no
	/// frame. After 2000 frames of 0.02 s, which is 40 seconds of game time at timeScale 1, the
	/// test fails instead of looping forever.
	/// </summary>
	void Until(Func<bool> condition)
	{
		for(int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 2000);
			PlayerLoop.RunFrame();
		}
	}

	// From the main menu to the countdown's GO.
	void Ride(int level = 1)
	{
		Run("tap", "playmenu", "Carplay", "mode1", "level " + level);
		Until(() => menu._GameScreen2.activeSelf);
	}

	/// <summary>
	/// A is released afterwards because a held key stays held across frames, and it would otherwise
	/// still be held on the next ride.
	/// </summary>
	void Crash()
	{
		Run("hold A");
		Until(() => menu._Crashed);
		Run("release A");
	}

	static Vector3 Player
	{
		get { return Motorcycle_Controller.Instance.body.transform.position; }
	}

	/// <summary>
	/// Counts the non-overlapping occurrences of part, e.g. "a x a" split on "a" gives three
	/// pieces, so 2.
	/// </summary>
	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void StartShowsTheMenuWithSavedCoinsSeedsProgressFadesInMusicAndScrollsTheBackground()
	{
		PlayerPrefs.SetFloat("highscore", 1234);
		PlayerPrefs.Save();
		Start();
		Assert.True(menu._MainMenu.activeSelf);
		Assert.False(menu._MenuSelect.activeSelf);
		Assert.Equal("1234", menu.highscoretextcar.text);
		// These are the first levels of the three modes (see first = mode * 10 - 9 below), so a
		// fresh start has only level 1 of each mode open.
		Assert.Equal(new[] { 1, 11, 21 }, new[] { PlayerPrefs.GetInt("levelMax"), PlayerPrefs.GetInt("levelMax1"), PlayerPrefs.GetInt("levelMax2") });
		Assert.Equal(0.5f, menu._MusicAudioSource.volume, 1);
		// The background offset follows game time at 0.1 per second, e.g. 0.1 after one second,
		// checked to four decimal places.
		Assert.Equal(Time.time * 0.1f, menu.bg.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
	}

	[Fact]
	public void MenusLeadThroughTheGarageAndModePagesAndBack()
	{
		PlayerPrefs.SetInt("u1", 1);
		Run("tap");
		Assert.True(menu._MenuSelect.activeSelf && menu.bg.activeSelf && menu.sun.activeSelf);
		Assert.False(menu._MainMenu.activeSelf || menu.forest.activeSelf || menu.desert.activeSelf || menu.city.activeSelf);
		Run("playmenu", "Next");
		Assert.True(menu._CarSelect.activeSelf && menu.car2.activeSelf && menu.CU1.activeSelf && menu.selectbtn.activeSelf);
		Run("Next");
		Assert.True(menu.car3.activeSelf && menu.cl2.activeSelf);
		Assert.False(menu.selectbtn.activeSelf);
		Run("previous", "Carplay");
		Assert.True(menu._ModeSelect.activeSelf);
		Assert.Same(menu._MotoPrefab1, menu._MotorCyclePrefab);
		var modes = new[] { (1, menu._LevelSelect1, menu._LevelButtonsContainer, menu.desert, menu.desertsky), (2, menu._LevelSelect2, menu._LevelButtonsContainer2, menu.forest, menu.citysky), (3, menu._LevelSelect3, menu._LevelButtonsContainer3, menu.city, menu.snowsky) };
		foreach((int mode, GameObject page, GameObject container, GameObject scenery, Material sky) in modes)
		{
			Run("mode" + mode);
			Assert.True(page.activeSelf && scenery.activeSelf);
			Assert.Same(sky, RenderSettings.skybox);
			// For mode 2, first is 11, so the expected row is "11 12L 13L … 20L": the first button
			// is open and each later one carries an L for its locked sprite.
			int first = mode * 10 - 9;
			string buttons = string.Join(" ", container.transform.Cast<Transform>().Select(b => b.GetComponent<LevelButtonScript>().LevelName + (b.GetComponent<Image>().sprite.name == "locked" ? "L" : "")));
			Assert.Equal(string.Join(" ", Enumerable.Range(first, 10).Select(n => n == first ? "" + n : n + "L")), buttons);
			Run("backlevel" + mode);
			Assert.True(menu._ModeSelect.activeSelf);
			Assert.False(page.activeSelf);
		}
		// The second button of mode 3 is level 22. Raising levelMax2 to 22 and applying the level
		// number again must switch its sprite to unlocked.
		LevelButtonScript locked = menu._LevelButtonsContainer3.transform.Cast<Transform>().ElementAt(1).GetComponent<LevelButtonScript>();
		PlayerPrefs.SetInt("levelMax2", 22);
		locked.SetLevelNumber(22);
		Assert.Equal("unlocked", locked.GetComponent<Image>().sprite.name);
		Run("backmode");
		Assert.True(menu._CarSelect.activeSelf);
		Run("backcar");
		Assert.True(menu._MenuSelect.activeSelf);
		// Five back presses: backlevel1, backlevel2, backlevel3, backmode and backcar.
		Assert.Equal(5, Count(log.ToString(), "Ad: back press"));
	}

	[Fact]
	public void BuyingAVehicleSpendsCoinsOrOpensTheCashFailPanel()
	{
		PlayerPrefs.SetFloat("highscore", 12000);
		PlayerPrefs.Save();
		Start();
		Run("tap", "playmenu", "Next", "carunlock1");
		Assert.Equal(1, PlayerPrefs.GetInt("u1"));
		// Buying the first vehicle lowers 12000 coins to 7000, a price of 5000, and with 7000 left
		// the second purchase fails.
		Assert.Equal("7000", menu.highscoretextcar.text);
		Assert.True(menu.selectbtn.activeSelf);
		Assert.False(menu.cl1.activeSelf);
		Run("Next", "carunlock2");
		Assert.True(menu.cashfailpanel.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("u2"));
		Run("cashok");
		Assert.False(menu.cashfailpanel.activeSelf);
	}

	[Fact]
	public void ALockedLevelOnlyClicksAndAnUnlockedOneLoadsAfterTheCountdown()
	{
		Run("tap", "playmenu", "Carplay", "mode1", "level 2");
		Assert.True(menu._LevelSelect1.activeSelf);
		Assert.False(menu._LoadScreen.activeSelf);
		Run("level 1");
		// Starts with "" and records a label only when it differs from the last one, so each
		// countdown step shows up once however many frames it lasts.
		List<string> countdown = new List<string> { "" };
		Until(() =>
		{
			if(countdown.Last() != menu._LoadingLabel.text)
				countdown.Add(menu._LoadingLabel.text);
			return menu._GameScreen2.activeSelf;
		});
		Assert.Equal(new[] { "", "3", "2", "1", "GO" }, countdown);
		Assert.Equal("Level 1", menu._LevelLabel.text);
		Assert.Equal(GameObject.Find("Start").transform.position, Player);
		Assert.False(Motorcycle_Controller.Instance.rearWheel.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void RidingFollowsTheClockAndDistanceAndPauseStopsTheClock()
	{
		Ride();
		Run("hold W", "wait 1");
		Assert.True(Player.x > 5);
		// The label shows the remaining distance 60 - x rounded, e.g. x = 7.4 gives "53m".
		Assert.Equal(Mathf.RoundToInt(60 - Player.x) + "m", menu._DistanceLabel.text);
		Assert.StartsWith("00:01:", menu._TimeLabel.text);
		Run("release W", "press Escape");
		float timer = menu._LevelTimer;
		Run("wait 1");
		Assert.True(menu._PausedScreen.activeSelf);
		// While paused, "wait 1" must leave the level timer where it was.
		Assert.Equal(timer, menu._LevelTimer);
		Assert.Contains("Ad: full-screen", log.ToString());
		Run("press Escape");
		Assert.False(menu._PausedScreen.activeSelf);
		Assert.True(menu._LevelTimer > timer);
		Run("PausePressed", "LoadMainMenu");
		Assert.True(menu._MainMenu.activeSelf);
		Assert.False(menu._PausedScreen.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Going back to the main menu must leave no object tagged Player and restore timeScale to
		// 1.
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void LeaningBackCrashesShakesTheCameraAndEveryThirdCrashShowsAnAd()
	{
		Ride();
		Vector3 place = menu.playercamera.transform.position;
		Run("hold A");
		Until(() => menu._Crashed);
		Assert.Contains("Crashed with Ground", log.ToString());
		Assert.NotEqual(place, menu.playercamera.transform.position);
		Run("release A", "wait 0.5");
		Assert.Equal(place, menu.playercamera.transform.position);
		// Crashes 2 and 3 follow the first; no full-screen ad may appear before the third crash
		// screen, and exactly one after it.
		for(int crash = 2; crash <= 3; crash++)
		{
			Until(() => menu._GameScreen2.activeSelf);
			Assert.Equal(0, Count(log.ToString(), "Ad: full-screen"));
			Crash();
		}
		Until(() => menu._CrashedScreen.activeSelf);
		Assert.Equal(1, Count(log.ToString(), "Ad: full-screen"));
		Until(() => menu._GameScreen2.activeSelf);
		// With the game paused by PausePressed, a direct Crashed call must leave neither the
		// crashed flag nor the crash screen set after "wait 3".
		Run("PausePressed");
		Motorcycle_Controller.Instance.Crashed();
		Run("wait 3");
		Assert.False(menu._Crashed || menu._CrashedScreen.activeSelf);
	}

	[Fact]
	public void ACrashRestartsAboveTheCheckpointWithItsTimeAndOnePickupGivesThreeHundredFifty()
	{
		Ride();
		Run("hold W");
		// Riding past x = 22 passes the checkpoint, which stores its name and the time at which it
		// was reached.
		Until(() => Player.x > 22);
		Run("release W");
		Assert.Equal("Checkpoint", PlayerPrefs.GetString("CheckPoint1"));
		float saved = PlayerPrefs.GetFloat("CheckPointTime1");
		Assert.True(saved > 2);
		Crash();
		Until(() => menu._GameScreen2.activeSelf);
		// The reload puts the player at the checkpoint, 1 above it, with the level timer set back
		// to the stored time.
		Assert.Equal(new Vector3(20, 1, 0), Player);
		Assert.Equal(saved, menu._LevelTimer);
		Run("hold W");
		Until(() => menu._WinScreen.activeSelf);
		// One pickup on the rest of the course gives 350.
		Assert.Equal(350, PlayerPrefs.GetFloat("highscore"));
	}

	[Fact]
	public void RAndAShortPressReloadAtTheCheckpointAndAHoldRestartsTheCourse()
	{
		Ride();
		Run("hold W");
		Until(() => Player.x > 22);
		Run("release W", "press R");
		Until(() => menu._GameScreen2.activeSelf);
		Assert.Equal(new Vector3(20, 1, 0), Player);
		// A short press of the restart button reloads at the checkpoint, like R.
		Run("RestartButtonStart", "RestartButtonEnd");
		Until(() => menu._GameScreen2.activeSelf);
		Assert.Equal(new Vector3(20, 1, 0), Player);
		// Holding the button through "wait 1.5" restarts from Start with the timer at 0 instead.
		Run("RestartButtonStart", "wait 1.5", "RestartButtonEnd");
		Until(() => menu._GameScreen2.activeSelf);
		Assert.Equal(GameObject.Find("Start").transform.position, Player);
		Assert.Equal(0, menu._LevelTimer);
		// After these reloads exactly one player and one level must remain.
		Run("wait 3");
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
	}

	[Fact]
	public void AReloadPlaysTheLastRideBackAsAGhost()
	{
		Ride();
		Run("hold W", "wait 0.5", "release W");
		Crash();
		Until(() => menu._GameScreen2.activeSelf);
		GameObject ghost = GameObject.Find("Ghost");
		// The ghost replays the previous ride: it starts at x = 0 and passes x = 5 within a
		// second, while the player, not accelerating, stays at 0.
		Assert.Equal(0, ghost.transform.position.x);
		Run("wait 1");
		Assert.True(ghost.transform.position.x > 5);
		Assert.Equal(0, Player.x);
		Until(() => ghost == null);
	}

	[Fact]
	public void RidingToTheFinishCollectsBonusesRunsLiftsAndUnlocksTheNextLevel()
	{
		Ride();
		Animator lift = GameObject.Find("Lift").GetComponent<Animator>();
		Animator platform = GameObject.Find("Platform").GetComponent<Animator>();
		Run("hold W");
		// Two bonuses of 350 each bring the in-game score to 700.
		Until(() => menu.highscoretextgameplay.text == "350");
		Until(() => menu.highscoretextgameplay.text == "700");
		Until(() => platform.enabled);
		Assert.True(lift.enabled);
		Until(() => !platform.enabled);
		Until(() => menu._WinScreen.activeSelf);
		Assert.True(Motorcycle_Controller.Instance.rearWheel.GetComponent<Rigidbody>().freezeRotation);
		Assert.Equal("YOUR TIME: " + menu._TimeLabel.text, menu._WinLabel.text);
		Assert.Equal("700", menu.highscoretext.text);
		Assert.Equal(new[] { 2, 11, 21 }, new[] { PlayerPrefs.GetInt("levelMax"), PlayerPrefs.GetInt("levelMax1"), PlayerPrefs.GetInt("levelMax2") });
		// Finishing the level removes the stored recording and saves the level time as best1.
		Assert.False(PlayerPrefs.HasKey("recording"));
		float best = PlayerPrefs.GetFloat("best1");
		Assert.Equal(menu._LevelTimer, best);
		Run("release W", "PlayAgain");
		Until(() => menu._GameScreen2.activeSelf);
		// The replay idles through "wait 1" before riding, and best1 must still hold the first
		// run's time.
		Run("wait 1", "hold W");
		Until(() => menu._WinScreen.activeSelf);
		Assert.Equal(best, PlayerPrefs.GetFloat("best1"));
		Run("release W", "LoadNextLevelButtonPress");
		Until(() => menu._GameScreen2.activeSelf);
		Assert.Equal("Level 2", menu._LevelLabel.text);
		// Level 30 is the last of the three modes' ten levels each, so LoadNextLevel goes back to
		// the menu.
		menu._LevelNumber = 30;
		Run("LoadNextLevel");
		Assert.True(menu._MenuSelect.activeSelf);
	}

	[Fact]
	public void ATapAfterACrashOffersTheSkipToTheNextLevel()
	{
		Ride();
		Crash();
		Until(() => menu._CrashedScreen.activeSelf);
		// A tap on the crash screen opens the sub screen holding the skip button, and skipping
		// opens level 2 for good.
		Run("tap");
		Assert.True(menu._CrashedSubScreen.activeSelf);
		Run("SkipLevel");
		Until(() => menu._GameScreen2.activeSelf);
		Assert.Equal("Level 2", menu._LevelLabel.text);
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void SoundExitLinksAndHome()
	{
		Run("SoundButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(menu.soundoff.activeSelf);
		Run("SoundButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(menu.soundon.activeSelf);
		Run("tap", "Exit");
		Assert.True(menu._ExitSelect.activeSelf);
		Run("No");
		Assert.True(menu._MenuSelect.activeSelf);
		Assert.False(menu._ExitSelect.activeSelf);
		Run("rateus", "policy", "more", "HOME");
		// rateus, policy and more each open one https URL, and HOME loads the Loading scene.
		Assert.Equal(3, Count(log.ToString(), "Open URL: https://"));
		Assert.Contains("Load scene: Loading", log.ToString());
		Run("Exit", "Yes");
		Assert.True(Application.hasQuit);
		// Two full-screen ads are logged over the whole test.
		Assert.Equal(2, Count(log.ToString(), "Ad: full-screen"));
	}
}
