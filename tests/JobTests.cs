/*
 * Plays the game through its scenes with the Game and Engine helpers and checks each stage with
 * xUnit assertions: splash and menu start-up, session events across launches, the menu's bests and
 * zombie loop, driving speed and distance, row spawning and specials, steering, hits on zombies,
 * cars and fuel, missions, help labels, pausing and the results screen with local and online
 * bests. Most facts begin from Game.Start or Game.Drive, advance time with Engine.Run, Engine.Step
 * or Game.Do, then assert on singletons such as GameState.Instance and Player.Instance. EndGame
 * drains the fuel at a fixed player position, so the results tests all end a run the same way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game from start-up to the results screen, played through the example's scenes.
public class JobTests
{
	/// <summary>
	/// Game.Start(3f) must leave the splash scene loaded with its logo nearly opaque; seven seconds
	/// later the menu is up and both analytics sessions and the billing inventory query have been
	/// printed.
	/// </summary>
	[Fact]
	public void StartUpFadesTheLogoThenLoadsTheMenuAndStartsTheServices()
	{
		Game.Start(3f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(Game.Find<UITexture>("Logo").color.a > 0.9f);
		Engine.Run(7f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Game.Printed("Flurry: onStartSession") && Game.Printed("Mixpanel: Initial Session"));
		Assert.True(Game.Printed("queryInventorySucceededEvent"));
	}

	/// <summary>
	/// Runs two launches after Engine.Reset. The first plays a game, submits a name and goes back
	/// to the menu; the second only waits on the menu. Only the first may log the initial session,
	/// and the second logs a started session instead and shows the same best lines, so the bests
	/// carry over between launches.
	/// </summary>
	[Fact]
	public void LaterLaunchesSendSessionStartedAndShowTheFirstLaunchsBests()
	{
		Engine.Reset();
		string[] first = Game.Launch("wait 10", "tap Drive", "wait 4", "hold 480 135 2", "wait 25", "type Ace", "tap Submit", "wait 1", "tap Main Menu", "wait 3", "screen");
		string[] second = Game.Launch("wait 10", "screen");
		// Takes the best lines from the screen dump; exactly two are expected, and the second, the
		// distance, must not be zero.
		string[] bests = first.Where(l => l.StartsWith("  Best")).ToArray();
		Assert.True(first.Contains("Mixpanel: Initial Session") && bests.Length == 2 && bests[1] != "  BestDistance: 0 m");
		Assert.True(second.Contains("Mixpanel: Session Started") && !second.Contains("Mixpanel: Initial Session"));
		Assert.Equal(bests, second.Where(l => l.StartsWith("  Best")).ToArray());
	}

	/// <summary>
	/// The high scores of 7 kills and 250 are saved before the menu is built, so its labels must
	/// show them, the distance with an m suffix. No Leaderboards button is expected.
	/// </summary>
	[Fact]
	public void MenuShowsTheBestsAndTheCarRunsTheZombieDownAgain()
	{
		Game.Start(0.1f);
		ConstantObj.Instance.SaveHighScoreZombiesKilled(7);
		ConstantObj.Instance.SaveHighScoreDistanceTravelled(250);
		Engine.Run(7f);
		Assert.Equal("7", Game.Find<UILabel>("BestKills").text);
		Assert.Equal("250 m", Game.Find<UILabel>("BestDistance").text);
		Assert.Null(Game.Find<UIButton>("Leaderboards"));
		MenuZombie zombie = MainMenu.Instance.m_zombie.GetComponent<MenuZombie>();
		int hits = 0;
		bool wasActive = true;
		float minEyes = 1f, maxEyes = 0f;
		// Over 600 frame steps, counts a hit each time the menu zombie goes from active to
		// inactive, and records the lowest and highest alpha of the logo eyes.
		for (int i = 0; i < 30 * 20; i++)
		{
			Engine.Step(Host.FrameTime);
			hits += wasActive && !zombie.gameObject.activeSelf ? 1 : 0;
			wasActive = zombie.gameObject.activeSelf;
			minEyes = Mathf.Min(minEyes, MainMenu.Instance.m_logoEyes.color.a);
			maxEyes = Mathf.Max(maxEyes, MainMenu.Instance.m_logoEyes.color.a);
		}
		Assert.True(hits >= 2);
		// Each hit must leave at least three ObjPFX effects, so the effect count is compared with
		// three times the hits.
		Assert.True(Object.FindObjectsOfType(typeof(ObjPFX)).Length >= 3 * hits);
		// The eyes must fade down to 0.2 and back up to full alpha, checked to two decimal places.
		Assert.Equal(0.2f, minEyes, 2);
		Assert.Equal(1f, maxEyes, 2);
		Assert.Equal(new Vector3(0f, -60f, 0f), MainMenu.Instance.m_buttons.transform.localPosition);
	}

	/// <summary>
	/// Tapping Drive shows the Loading scene within 0.1 seconds and the Game scene by 1.6 seconds,
	/// and logs the Play navigation event.
	/// </summary>
	[Fact]
	public void DriveLoadsTheGameThroughTheLoadingScene()
	{
		Game.Start(10f);
		Game.Do("tap Drive", "wait 0.1");
		Assert.Equal("Loading", Application.loadedLevelName);
		Game.Do("wait 1.5");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(Game.Printed("Flurry: logEvent Navigation - Main Menu {Button=Play}"));
	}

	/// <summary>
	/// Speed starts at 12.5 and is 12.75 after five seconds. Road speed follows it and the player's
	/// rotation speed is a fifth of it, 12.75 * 0.2 = 2.55.
	/// </summary>
	[Fact]
	public void SpeedClimbsAndDrivesRoadPlayerAndDistanceUntilGameOver()
	{
		Game.Drive();
		Assert.Equal(12.5f, GameState.Instance.GetSpeed());
		Quaternion roadAngle = PathSystem.Instance.transform.rotation;
		float start = GameState.Instance.GetDistance();
		Engine.Run(5f);
		Assert.Equal(12.75f, GameState.Instance.GetSpeed());
		Assert.Equal(12.75f, PathSystem.Instance.m_speed);
		Assert.Equal(12.75f * 0.2f, Player.Instance.m_rotSpeed, 4);
		Assert.NotEqual(roadAngle, PathSystem.Instance.transform.rotation);
		// Five seconds of driving must cover between 62.5 (start speed) and 63.75 (new speed)
		// metres.
		Assert.InRange(GameState.Instance.GetDistance() - start, 12.5f * 5f, 12.75f * 5f);
		// The HUD label is compared with the whole metres once the trailing m and spaces are
		// stripped.
		Assert.Equal(((int)GameState.Instance.GetDistance()).ToString(), Game.Find<UILabel>("Distance").text.TrimEnd('m').Trim());
		GameState.Instance.GameOver();
		// Six seconds after GameOver, one more second must add no distance, and road speed and
		// rotation speed are both zero.
		Engine.Run(6f);
		float distance = GameState.Instance.GetDistance();
		Engine.Run(1f);
		Assert.Equal(distance, GameState.Instance.GetDistance());
		Assert.Equal(0f, PathSystem.Instance.m_speed);
		Assert.Equal(0f, Player.Instance.m_rotSpeed);
	}

	/// <summary>
	/// Objects present after four seconds sit under PathPoint parents. With the fuel topped up, 30
	/// more seconds must destroy all of them, since a destroyed UnityEngine.Object tests as false.
	/// </summary>
	[Fact]
	public void RowsPassingTheSpawnControllerAreFilledAndOldObjectsRemoved()
	{
		Game.Drive();
		Engine.Run(4f);
		PathObject[] first = (PathObject[])Object.FindObjectsOfType(typeof(PathObject));
		Assert.NotEmpty(first);
		Assert.All(first, o => Assert.StartsWith("PathPoint", o.transform.parent.name));
		Player.Instance.m_fuel = 100f;
		Engine.Run(30f);
		Assert.All(first, o => Assert.False(o));
		PathObject[] last = (PathObject[])Object.FindObjectsOfType(typeof(PathObject));
		Assert.NotEmpty(last);
		GameState.Instance.GameOver();
		Engine.Run(3f);
		// After GameOver nothing new spawns: every object still present was already in the last
		// set.
		Assert.All((PathObject[])Object.FindObjectsOfType(typeof(PathObject)), o => Assert.Contains(o, last));
	}

	/// <summary>
	/// The player is placed at height 40 and z of minus the drum radius, and the fuel is refilled
	/// each second so the run lasts. Within 95 seconds a PathObject tagged Special-NoDamage must
	/// appear.
	/// </summary>
	[Fact]
	public void SpecialReplacesALaneOnceItsTimeComes()
	{
		Game.Drive();
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		bool seen = false;
		for (int i = 0; i < 95 && !seen; i++)
		{
			Player.Instance.m_fuel = 100f;
			Engine.Run(1f);
			seen = ((PathObject[])Object.FindObjectsOfType(typeof(PathObject))).Any(o => o.tag == "Special-NoDamage");
		}
		Assert.True(seen);
	}

	/// <summary>
	/// A touch at (700, 640) must bring the player to y 2.5 and tilt the model root, and one at
	/// (480, 0) to y -2.5. After Touch with 0 the tilt returns to identity within 0.1 seconds and
	/// the game is not paused.
	/// </summary>
	[Fact]
	public void FingerSteersAlongTheLanesAndTiltsTheModel()
	{
		Game.Drive();
		Engine.Touch(1, new Vector3(700f, 640f, 0f));
		Engine.Run(2f);
		Assert.Equal(2.5f, Player.Instance.transform.position.y, 3);
		Assert.NotEqual(Quaternion.identity, PlayerInput.Instance.m_modelRoot.transform.rotation);
		Engine.Touch(1, new Vector3(480f, 0f, 0f));
		Engine.Run(2f);
		Assert.Equal(-2.5f, Player.Instance.transform.position.y, 3);
		Engine.Touch(0, Vector3.zero);
		Engine.Run(0.1f);
		Assert.Equal(Quaternion.identity, PlayerInput.Instance.m_modelRoot.transform.rotation);
		Assert.False(PauseMenu.Instance.IsPaused());
	}

	/// <summary>
	/// A hit on a fuel-mission zombie counts one kill on the Kills label, which gets an iTween. It
	/// puts a blood pool under the road and a blood explosion in the scene, destroys the zombie by
	/// the next frame and sets the hidden PlayerPrefs total to 1.
	/// </summary>
	[Fact]
	public void ZombieHitCountsAKillAndLeavesBlood()
	{
		Game.Drive();
		GameObject zombie = Game.Hit(GameState.Instance.m_missionFuelZombie.m_zombies[0]);
		Assert.Equal(1, GameState.Instance.GetZombieHitCount());
		Assert.Equal("1", Game.Find<UILabel>("Kills").text);
		Assert.NotNull(Game.Find<iTween>("Kills"));
		Assert.Contains(PathSystem.Instance.m_road.GetComponentsInChildren(typeof(ObjPFX)), c => c.name == "BloodPool(Clone)");
		Assert.NotNull(Game.Find<ObjPFX>("BloodExplosion(Clone)"));
		Engine.Step(Host.FrameTime);
		Assert.False(zombie);
		Assert.Equal(1, PlayerPrefs.GetInt("ZombieHitCountTotalHidden"));
	}

	/// <summary>
	/// A car hit leaves 2 lives, shows the third lost-life icon and a nudge effect, and detaches
	/// the car as a non-kinematic body that explodes and is destroyed within 1.6 seconds. The
	/// second car hit does not end the game; the third does.
	/// </summary>
	[Fact]
	public void CarHitTakesALifeAndExplodesAfterAMoment()
	{
		Game.Drive();
		GameObject car = Game.Hit(GameState.Instance.m_missionFuelCar.m_zombies[0]);
		Assert.Equal(2, Player.Instance.m_lives);
		Assert.True(Player.Instance.m_liveGoneIcons[2].activeSelf);
		Assert.NotNull(Game.Find<ObjPFX>("CarNudge(Clone)"));
		Assert.Null(car.transform.parent);
		Assert.False(car.rigidbody.isKinematic);
		Engine.Run(1.6f);
		Assert.NotNull(Game.Find<ObjPFX>("CarExplosion(Clone)"));
		Assert.False(car);
		Game.Hit(GameState.Instance.m_missionFuelCar.m_zombies[1]);
		Assert.False(GameState.Instance.IsGameOver());
		Game.Hit(GameState.Instance.m_missionFuelCar.m_zombies[0]);
		Assert.True(GameState.Instance.IsGameOver());
	}

	/// <summary>
	/// Starting from 50 fuel, a fuel can must leave between 54.9 and 55.
	/// </summary>
	[Fact]
	public void FuelCanAddsItsFuel()
	{
		Game.Drive();
		Player.Instance.m_fuel = 50f;
		GameObject fuel = Game.Find<RowObjects>("Refuel").m_objForPos2;
		Game.Hit(fuel);
		Assert.InRange(Player.Instance.m_fuel, 54.9f, 55f);
	}

	/// <summary>
	/// The no-damage special swaps in the cop car with looping audio and lights that change within
	/// 0.3 seconds, turns turbo on and raises the zombie spawn share to 60. While it lasts a car
	/// hit costs no life. Speed reaches 50 by 8 seconds, the sound and lights are off by 17, and by
	/// 21 the original car is back with turbo off and speed near the start speed.
	/// </summary>
	[Fact]
	public void SpecialTurnsTheCarIntoTheCopCarUntilItWearsOff()
	{
		Game.Drive();
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		Game.Hit(ObjectSpawnController.Instance.m_specials[0]);
		CarCop cop = Player.Instance.m_carModelCop.GetComponent<CarCop>();
		Assert.True(cop.gameObject.activeSelf && !Player.Instance.m_carModelOriginal.activeSelf);
		Assert.True(cop.audio.isPlaying && cop.audio.loop);
		bool red = cop.m_lights[0].activeSelf;
		Engine.Run(0.3f);
		Assert.NotEqual(red, cop.m_lights[0].activeSelf);
		Assert.Equal(GameState.Instance.GetSpeed(), PathSystem.Instance.m_speed); // the ramp drives the road
		Assert.True(GameState.Instance.IsTurboActive());
		Assert.Equal(60, GameState.Instance.m_spawnZombiePercentage);
		Game.Hit(GameState.Instance.m_missionFuelCar.m_zombies[0]);
		Assert.Equal(3, Player.Instance.m_lives);
		Engine.Run(8f);
		Assert.Equal(50f, GameState.Instance.GetSpeed());
		Engine.Run(9f);
		Assert.False(cop.audio.isPlaying);
		Assert.False(cop.m_lights[0].activeSelf || cop.m_lights[1].activeSelf);
		Engine.Run(4f);
		Assert.True(Player.Instance.m_carModelOriginal.activeSelf && !cop.gameObject.activeSelf);
		Assert.False(GameState.Instance.IsTurboActive());
		Assert.InRange(GameState.Instance.GetSpeed(), 12.5f, 13.5f);
	}

	/// <summary>
	/// Fuel drops by about one unit a second and the gauge needle turns. At 10 fuel the icon's
	/// green channel is 0 and LowFuelSound plays, and from 0.5 the game is over within a second.
	/// </summary>
	[Fact]
	public void FuelDrainsTurnsTheIconRedWhenLowAndEndsTheGameAtZero()
	{
		Game.Drive();
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		float fuel = Player.Instance.m_fuel;
		Quaternion needle = Player.Instance.m_fuelGaugeNeedle.transform.rotation;
		Engine.Run(2f);
		Assert.Equal(fuel - 2f, Player.Instance.m_fuel, 1);
		Assert.NotEqual(needle, Player.Instance.m_fuelGaugeNeedle.transform.rotation);
		Player.Instance.m_fuel = 10f;
		Engine.Run(1f);
		Assert.Equal(0f, Player.Instance.m_fuelIcon.color.g);
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), a => a.name == "LowFuelSound" && ((AudioSource)a).isPlaying);
		Player.Instance.m_fuel = 0.5f;
		Engine.Run(1f);
		Assert.True(GameState.Instance.IsGameOver());
	}

	/// <summary>
	/// The fuel mission's goal is 2 to 9 kills of its target. A hit on any other zombie leaves the
	/// label at 0 of goal. From 10 fuel, goal hits on the target must leave fuel between 10 * goal
	/// and 10 * goal + 10, for example 40 to 50 for a goal of 4, and the label restarts at 0.
	/// </summary>
	[Fact]
	public void FuelMissionCountsItsTargetAndPaysFuelWhenDone()
	{
		Game.Drive();
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		MissionFuel mission = GameState.Instance.m_missionFuelZombie;
		GameObject target = mission.GetTarget();
		Assert.InRange(mission.m_zombieCountToReach, 2, 9);
		int goal = mission.m_zombieCountToReach;
		Game.Hit(mission.m_zombies.First(z => z != target));
		Assert.Equal("0 of " + goal, mission.m_currentZombieCountLabel.text);
		Player.Instance.m_fuel = 10f;
		for (int i = 0; i < goal; i++)
		{
			Game.Hit(target);
		}
		Engine.Step(Host.FrameTime);
		Assert.InRange(Player.Instance.m_fuel, 10f * goal, 10f * goal + 10f);
		Assert.StartsWith("0 of ", mission.m_currentZombieCountLabel.text);
	}

	/// <summary>
	/// Taking the special makes the car mission active in place of the zombie mission, and 21
	/// seconds later the zombie mission is back. After a life is lost and 99 kills are added, one
	/// hit, kill 100, restores the third life and moves the lives-mission label to 200. A further
	/// 100 kills move it to 300 with lives still at 3.
	/// </summary>
	[Fact]
	public void OutbreakSwapsInTheCarMissionAndLivesMissionGivesALifeBack()
	{
		Game.Drive();
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		Game.Hit(ObjectSpawnController.Instance.m_specials[0]);
		Engine.Step(Host.FrameTime);
		Assert.True(GameState.Instance.m_missionFuelCar.IsActive());
		Assert.False(GameState.Instance.m_missionFuelZombie.IsActive());
		Engine.Run(21f);
		Assert.True(GameState.Instance.m_missionFuelZombie.IsActive());
		Player.Instance.DecLife();
		GameState.Instance.IncZombieHitCount(99);
		Engine.Step(Host.FrameTime);
		Assert.Equal(2, Player.Instance.m_lives);
		Game.Hit(GameState.Instance.m_missionFuelZombie.m_zombies[0]);
		Engine.Step(Host.FrameTime);
		Assert.Equal(3, Player.Instance.m_lives);
		Assert.Equal("200", Game.Find<UILabel>("LivesMissionCount").text);
		GameState.Instance.IncZombieHitCount(100);
		Engine.Run(0.1f);
		Assert.Equal(3, Player.Instance.m_lives);
		Assert.Equal("300", Game.Find<UILabel>("LivesMissionCount").text);
	}

	/// <summary>
	/// Over 360 frame steps the first help label must reach full alpha. While the second is visible
	/// the first is fully hidden. The second must also reach full alpha and be hidden again by the
	/// end.
	/// </summary>
	[Fact]
	public void HelpLabelsShowOneAfterAnother()
	{
		Game.Drive();
		HelpLabel[] help = GameState.Instance.m_helpLabel;
		bool steerSeen = false, hitSeen = false;
		for (int i = 0; i < 30 * 12; i++)
		{
			Engine.Step(Host.FrameTime);
			steerSeen |= help[0].m_background.color.a == 1f;
			if (help[1].m_background.color.a > 0f)
			{
				Assert.Equal(0f, help[0].m_background.color.a);
				hitSeen |= help[1].m_background.color.a == 1f;
			}
		}
		Assert.True(steerSeen && hitSeen);
		Assert.Equal(0f, help[1].m_background.color.a);
	}

	/// <summary>
	/// A hold of 10.5 seconds pauses the game, and while paused distance and fuel must not change.
	/// Resume lets the run continue, Restart reloads the Game scene with a new GameState, and Main
	/// Menu from a pause returns to the menu.
	/// </summary>
	[Fact]
	public void LiftingAfterLongSteeringPausesAndTheMenuButtonsWork()
	{
		Game.Drive();
		Game.Do("hold 480 320 10.5");
		Assert.True(PauseMenu.Instance.IsPaused());
		float distance = GameState.Instance.GetDistance(), fuel = Player.Instance.m_fuel;
		Game.Do("wait 2");
		Assert.Equal(distance, GameState.Instance.GetDistance());
		Assert.Equal(fuel, Player.Instance.m_fuel);
		Game.Do("tap Resume", "wait 1");
		Assert.False(PauseMenu.Instance.IsPaused());
		Assert.True(GameState.Instance.GetDistance() > distance);
		Game.Do("hold 480 320 0.5");
		Assert.False(PauseMenu.Instance.IsPaused()); // each hold counts from its own start
		Game.Do("hold 480 320 10.5");
		Assert.True(PauseMenu.Instance.IsPaused());
		GameState before = GameState.Instance;
		Game.Do("tap Restart", "wait 1.5");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotSame(before, GameState.Instance);
		Game.Do("hold 480 320 10.5", "tap Main Menu", "wait 1.5");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Ends a run the way the fuel test does: the fixed position and 0.5 fuel, then one second for
	/// the game to be over.
	/// </summary>
	static void EndGame()
	{
		Player.Instance.transform.position = new Vector3(0f, 40f, -Scenes.DrumRadius);
		Player.Instance.m_fuel = 0.5f;
		Engine.Run(1f);
	}

	/// <summary>
	/// With 31 kills the results are hidden right after the game ends and shown 1.5 seconds later.
	/// Distance has thousands separators, the rank reads LEARNER, the best-kills label matches
	/// OnlineScoreServer, and the local high scores become this run's kills and distance. Two
	/// seconds on, the license plate has slid to y -150.
	/// </summary>
	[Fact]
	public void ResultsShowTheRunTheRankAndTheOnlineBestsAndSaveTheLocalBests()
	{
		Game.Drive();
		GameState.Instance.IncZombieHitCount(31);
		EndGame();
		Assert.False(ResultsScreen.Instance.gameObject.activeSelf);
		Engine.Run(1.5f);
		int distance = (int)GameState.Instance.GetDistance();
		string bestName;
		int bestKills;
		OnlineScoreServer.Fetch("NORMAL", "KILLS", out bestName, out bestKills);
		Assert.Equal("31", Game.Find<UILabel>("ResultKills").text);
		Assert.Equal(distance.ToString("n0"), Game.Find<UILabel>("ResultDistance").text);
		Assert.Equal("LEARNER", Game.Find<UILabel>("Rank").text);
		Assert.Equal(bestKills.ToString(), Game.Find<UILabel>("BestKillsScore").text);
		Assert.Equal(31, ConstantObj.Instance.GetHighScoreZombiesKilled());
		Assert.Equal(distance, ConstantObj.Instance.GetHighScoreDistanceTravelled());
		Assert.True(Game.Printed("Flurry: logEvent Game Stats {Zombies Hit Per Game=31"));
		Engine.Run(2f);
		Assert.Equal(new Vector3(0f, -150f, 0f), Game.Find<iTweenUITransition>("LicensePlate").transform.localPosition);
	}

	/// <summary>
	/// Offline, Try Again is missing at 4 seconds but present by 8, Submit never shows, the online
	/// loading icon stays on, and the local best still saves the 5 kills.
	/// </summary>
	[Fact]
	public void OfflineResultsGiveUpOnTheOnlineBestsButSaveTheLocalOnes()
	{
		Game.Drive();
		GameState.Instance.IncZombieHitCount(5);
		Engine.InternetReachable = false;
		EndGame();
		Engine.Run(4f);
		Assert.Null(Game.Find<UIButton>("Try Again"));
		Engine.Run(4f);
		Assert.NotNull(Game.Find<UIButton>("Try Again"));
		Assert.Null(Game.Find<UIButton>("Submit"));
		Assert.True(ResultsScreen.Instance.m_killsOnlineLoadingIcon.activeSelf);
		Assert.Equal(5, ConstantObj.Instance.GetHighScoreZombiesKilled());
	}

	/// <summary>
	/// Runs once with a typed name and once with none. Beating the fetched online best by one shows
	/// Submit in place of Try Again. After two taps the server holds the typed name or Mr Awesome
	/// with this run's kills, and Try Again replaces Submit.
	/// </summary>
	[Fact]
	public void SubmittingABeatenBestSendsTheTypedOrDefaultNameOnce()
	{
		foreach (string name in new[] { "Ace", "" })
		{
			string bestName;
			int bestKills;
			OnlineScoreServer.Fetch("NORMAL", "KILLS", out bestName, out bestKills);
			Game.Drive();
			GameState.Instance.IncZombieHitCount(bestKills + 1);
			EndGame();
			Engine.Run(2f);
			Assert.NotNull(Game.Find<UIButton>("Submit"));
			Assert.Null(Game.Find<UIButton>("Try Again"));
			if (name.Length > 0)
			{
				Game.Do("type " + name);
			}
			Game.Do("tap Submit", "tap Submit", "wait 0.5");
			OnlineScoreServer.Fetch("NORMAL", "KILLS", out bestName, out bestKills);
			Assert.Equal(name.Length > 0 ? name : "Mr Awesome", bestName);
			Assert.Equal(GameState.Instance.GetZombieHitCount(), bestKills);
			// Exactly one logged line may mention Submit High Score, so the second tap must not
			// submit again.
			Assert.Single(Engine.Lines, l => l.Contains("Submit High Score"));
			Assert.NotNull(Game.Find<UIButton>("Try Again"));
			Assert.Null(Game.Find<UIButton>("Submit"));
		}
	}
}
