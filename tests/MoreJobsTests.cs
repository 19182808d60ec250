/*
 * Runs more end-to-end checks on the same harness: results buttons, the rate prompt, remove-ads
 * purchases, music and engine sounds, analytics order, hidden kill totals, UI tween helpers,
 * scenery mesh merging, row layout picking, sound containers, clip rotation and effect spawning.
 * Drive starts a seeded game and sets the zombie spawn share. EndGame drains the fuel until the
 * game is over and submits if a Submit button shows, so each test ends a run the same way. Shown,
 * Active, Playing and Slid read UI state by name, and Spawns infers which layout each
 * RowStructure.Spawn used.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class MoreJobsTests
{
	/// <summary>
	/// Tests that grant this product consume it in a finally block, so later tests start without
	/// the purchase.
	/// </summary>
	const string RemoveAds = "com.example.removeads";

	static bool Shown(string a_button) { return Game.Find<UIButton>(a_button) != null; }
	static bool Active(MonoBehaviour a_panel) { return a_panel.gameObject.activeSelf; }
	/// <summary>
	/// Returns the clip name only while the named source plays, and null otherwise.
	/// </summary>
	static string Playing(string a_source) { AudioSource s = Game.Find<AudioSource>(a_source); return s.isPlaying ? s.clip.name : null; }

	/// <summary>
	/// a_seed goes to Game.Start. The spawn share is set after the game scene loads so it replaces
	/// the scene's value, and callers pass -1 to turn chance zombies off.
	/// </summary>
	static void Drive(int a_seed = 1, int a_zombiePercent = 20)
	{
		Game.Start(10, a_seed);
		Game.Do("tap Drive", "wait 4");
		GameState.Instance.m_spawnZombiePercentage = a_zombiePercent;
	}

	// Runs the fuel out (again if a pickup refilled it); a result beating an online best is submitted.
	static void EndGame()
	{
		while (!GameState.Instance.IsGameOver())
		{
			Player.Instance.m_fuel = 0.5f;
			Game.Do("wait 0.6");
		}
		// The two-second wait lets the results appear before the code looks for Submit.
		Game.Do("wait 2");
		if (Shown("Submit")) Game.Do("tap Submit", "wait 0.5");
	}

	/// <summary>
	/// Other Games hides the results, and each of the three ads opens its store address. Back
	/// brings the results back with Try Again shown, and Main Menu reaches the Menu scene within
	/// 2.5 seconds.
	/// </summary>
	[Fact]
	public void ResultsButtonsOtherGamesPanelAndMainMenu()
	{
		Drive();
		EndGame();
		Game.Do("tap Other Games");
		Assert.False(Active(ResultsScreen.Instance));
		Game.Do("tap Ad 1", "tap Ad 2", "tap Ad 3", "tap Back");
		for (int i = 1; i <= 3; i++) Assert.Contains("OpenURL: market://details?id=com.example.game" + i, Engine.Lines);
		Assert.True(Active(ResultsScreen.Instance) && !Active(OtherGamesScreen.Instance) && Shown("Try Again"));
		Game.Do("tap Main Menu", "wait 2.5");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// With the stored count set to 4, the next Try Again shows the rate prompt instead of the
	/// results. Rate opens the store address and stores rate-app as true. The game stays in the
	/// Game scene for 0.5 seconds and is in Loading by 1.2.
	/// </summary>
	[Fact]
	public void RateOpensTheAddressRemembersItAndReloadsASecondLater()
	{
		Drive();
		EndGame();
		EncryptedPlayerPrefs.SetInt("rate-app-count", 4); // four games played before
		Game.Do("tap Try Again");
		Assert.True(Active(RateApp.Instance) && !Active(ResultsScreen.Instance));
		Game.Do("tap Rate", "wait 0.5");
		Assert.Contains("OpenURL: market://details?id=com.example.game", Engine.Lines);
		Assert.True(EncryptedPlayerPrefs.GetString("rate-app", "") == "true" && Application.loadedLevelName == "Game");
		Game.Do("wait 0.7");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	/// <summary>
	/// With no purchase granted, the tap prints purchaseFailedEvent, and ads and the button both
	/// stay.
	/// </summary>
	[Fact]
	public void RemoveAdsUnpaidChangesNothing()
	{
		Game.Start(10);
		Game.Do("tap Remove Ads");
		Assert.True(Game.Printed("purchaseFailedEvent") && !AdCompanyController.Instance.AreAdsRemoved());
		Assert.NotNull(Game.Find<RemoveAdBtn>("RemoveAdBtn"));
	}

	/// <summary>
	/// Checks each scene's music, and the cop car engine during the no-damage special, by clip
	/// name. A single SoundManager must survive the scene change. When the special ends, the usual
	/// music and engine return, and the results have their own music.
	/// </summary>
	[Fact]
	public void MusicOfEachSceneAndOutbreakAndEngineOfEachCar()
	{
		Game.Start(10);
		Assert.Equal("MainMenuMusic", Playing("BackgroundMusic"));
		Game.Do("tap Drive", "wait 4");
		Assert.Single(Object.FindObjectsOfType(typeof(SoundManager)));
		Assert.Equal("InGameMusic", Playing("BackgroundMusic"));
		Game.Do("wait 26"); // specials come 30 s or more into a game
		Player.Instance.ActivateSpecial(Player.Special.NO_DAMAGE);
		Game.Do("wait 1");
		Assert.Equal("NoDamageMusic", Playing("BackgroundMusic"));
		Assert.Equal("CopCarEngine", Playing("CarEngineSound"));
		while (Player.Instance.m_currentSpecial != Player.Special.NONE) Game.Do("wait 0.5"); // a special met on the road starts it again
		Assert.Equal("InGameMusic", Playing("BackgroundMusic"));
		Assert.Equal("CarEngine", Playing("CarEngineSound"));
		EndGame();
		Assert.Equal("ResultsScreenMusic", Playing("BackgroundMusic"));
	}

	/// <summary>
	/// Each expected line is searched for from the index of the previous match, so the events must
	/// appear in this order. FindIndex gives -1 when one is missing, and the assert fails with that
	/// line as its message. Distance uses f0 to match the stats event.
	/// </summary>
	[Fact]
	public void StatsOfSessionNavigationAndGame()
	{
		Drive();
		EndGame();
		GameState g = GameState.Instance;
		string[] expected = { "Flurry: logEvent Session Started", "Flurry: logEvent Navigation - Main Menu {Button=Play}", "Flurry: logEvent Game Time (timed)", "Mixpanel: Game Started", "Flurry: endTimedEvent Game Time",
			"Flurry: logEvent Game Stats {Zombies Hit Per Game=" + g.GetZombieHitCount() + ", Distance Per Game=" + g.GetDistance().ToString("f0") };
		int at = 0;
		foreach (string line in expected) Assert.True((at = Engine.Lines.FindIndex(at, l => l.StartsWith(line))) >= 0, line);
	}

	/// <summary>
	/// With seed 2, the kills of two games add up only in the hidden total. The visible total stays
	/// 0 and no leaderboard or achievement button shows.
	/// </summary>
	[Fact]
	public void HiddenKillTotalKeptOverGamesWithoutAService()
	{
		Drive(2);
		Assert.Equal(1, PlayerPrefs.GetInt("GameCenterOnLoadComplete"));
		Game.Do("wait 15");
		EndGame();
		int kills = GameState.Instance.GetZombieHitCount();
		Assert.False(Shown("Leaderboards") || Shown("Achievements"));
		Game.Do("tap Try Again", "wait 17.5");
		kills += GameState.Instance.GetZombieHitCount();
		Assert.True(kills > 0 && PlayerPrefs.GetInt("ZombieHitCountTotal") == 0);
		Assert.Equal(kills, PlayerPrefs.GetInt("ZombieHitCountTotalHidden"));
	}

	static Vector3 Slid(string a_name) { return Game.Find<iTweenUITransition>(a_name).transform.localPosition; }

	/// <summary>
	/// The menu buttons rest at y -60. The gauge is placed with its centre near (80, 600) on
	/// screen. A copy set to start at its transition position begins off screen to the left; after
	/// PlayTransition the original slides off and the copy reaches the gauge's place. A pickup
	/// turns within 0.5 seconds, and on the results Try Again has lost its collider while Main Menu
	/// keeps its own.
	/// </summary>
	[Fact]
	public void UiHelpersPlaceTweenTurnAndDropTheCollider()
	{
		Game.Start(10);
		Assert.True(Slid("Buttons") == new Vector3(0f, -60f, 0f));
		Game.Do("tap Drive", "wait 4");
		ObjReposition gauge = Game.Find<ObjReposition>("FuelGauge");
		Vector3 onScreen = gauge.m_camera.WorldToScreenPoint(gauge.transform.position);
		Assert.InRange(onScreen.x, 79f, 81f); // half its width from the left edge
		Assert.InRange(onScreen.y, 599f, 601f); // half its height from the top
		ObjReposition slideIn = ((GameObject)Object.Instantiate(gauge.gameObject)).GetComponent<ObjReposition>();
		slideIn.m_startAtTransitionScreenPos = true;
		Engine.Step(Host.FrameTime);
		Assert.True(slideIn.m_camera.WorldToScreenPoint(slideIn.transform.position).x < 0f); // starts at the transition position
		gauge.PlayTransition();
		Game.Do("wait 1.5");
		Assert.True(gauge.m_camera.WorldToScreenPoint(gauge.transform.position).x < 0f); // the next transition goes off screen
		Assert.InRange(slideIn.m_camera.WorldToScreenPoint(slideIn.transform.position).x, 79f, 81f);
		Game.Do("wait 6");
		Transform pickup = Game.Find<ObjRotator>("Fuel(Clone)").transform;
		Quaternion turned = pickup.localRotation;
		Game.Do("wait 0.5");
		Assert.False(turned == pickup.localRotation);
		EndGame();
		Game.Do("wait 1.5");
		Assert.True(Slid("LicensePlate") == new Vector3(0f, -150f, 0f));
		Assert.True(Game.Find<UIButton>("Try Again").collider == null && Game.Find<UIButton>("Main Menu").collider != null);
	}

	/// <summary>
	/// The two buildings merge into one skinned mesh of 8 vertices, the second quad's indices
	/// offset by 4 and one bone per building, and the source renderers are disabled.
	/// </summary>
	[Fact]
	public void MeshMergerMergesTheSceneryIntoOneSkinnedMesh()
	{
		Drive();
		MeshMerger scenery = Game.Find<MeshMerger>("Scenery");
		SkinnedMeshRenderer skin = scenery.GetComponent<SkinnedMeshRenderer>();
		Assert.Equal(8, skin.sharedMesh.vertices.Length);
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, skin.sharedMesh.triangles);
		Assert.Equal(new[] { "Building1", "Building2" }, skin.bones.Select(b => b.name));
		Assert.All(scenery.GetComponentsInChildren(typeof(MeshRenderer)), r => Assert.False(((Renderer)r).enabled));
	}

	// The scene layout each Spawn used, told by what appeared: Open 0, Traffic 1 (cars), Refuel 2, Horde 3.
	static List<int> Spawns(RowStructure a_rows, int a_count)
	{
		string[] tags = { "Car", "Fuel", "Zombie" };
		List<int> picks = new List<int>();
		for (int i = 0; i < a_count; i++)
		{
			// Counts each tag before the Spawn. The first tag whose count rose gives 0 to 2, plus
			// one for the layout. With no rise FirstOrDefault gives -1, which becomes 0, the open
			// layout.
			int[] before = tags.Select(t => GameObject.FindGameObjectsWithTag(t).Length).ToArray();
			a_rows.Spawn();
			picks.Add(Enumerable.Range(0, 3).FirstOrDefault(t => GameObject.FindGameObjectsWithTag(tags[t]).Length > before[t], -1) + 1);
		}
		return picks;
	}

	/// <summary>
	/// Over 30 spawns each pick differs from the two before it, and all four layouts still appear.
	/// </summary>
	[Fact]
	public void RowStructureNeverPicksOneOfTheLastTwoLayouts()
	{
		Drive(5, -1); // no chance zombies in empty lanes
		List<int> picks = Spawns(new RowStructure { m_rowObjects = ObjectSpawnController.Instance.m_rowObjects }, 30);
		for (int i = 2; i < picks.Count; i++) Assert.DoesNotContain(picks[i], new[] { picks[i - 1], picks[i - 2] });
		Assert.Equal(4, picks.Distinct().Count());
	}

	/// <summary>
	/// Spawns a car explosion at the origin and returns its SoundContainer for the Play tests.
	/// </summary>
	static SoundContainer Explosion()
	{
		return FXController.Instance.PlayEffect(FXController.Effects.CAR_EXPLOSION, Vector3.zero, Quaternion.identity).GetComponent<SoundContainer>();
	}

	/// <summary>
	/// Play with a range of 0.8 to 1.2 plays one of the container's own clips at a pitch in that
	/// range, and Play(false) stops it.
	/// </summary>
	[Fact]
	public void SoundContainerPlaysAListedClipAtAPitchInRangeOrStops()
	{
		Drive();
		SoundContainer sound = Explosion();
		sound.Play(true, false, 0.8f, 1.2f);
		Assert.True(sound.audio.isPlaying && sound.m_audioClips.Contains(sound.audio.clip));
		Assert.InRange(sound.audio.pitch, 0.8f, 1.2f);
		sound.Play(false);
		Assert.False(sound.audio.isPlaying);
	}

	/// <summary>
	/// With a zombie share of 100, eight seconds bring kills and blood effects, with the pool under
	/// Road, and every zombie is a clone of one of the picker's prefabs.
	/// </summary>
	[Fact]
	public void AZombieHitSpawnsBloodEffectsAndZombiesComeFromThePicker()
	{
		Drive(1, 100);
		Game.Do("wait 8");
		Assert.True(GameState.Instance.GetZombieHitCount() > 0);
		Assert.NotNull(Game.Find<ObjPFX>("BloodExplosion(Clone)"));
		Assert.Equal("Road", Game.Find<ObjPFX>("BloodPool(Clone)").transform.parent.name);
		GameObject[] zombies = Game.Find<PathObjectPicker>("ZombiePicker").m_objectsToPickFrom;
		Assert.All(GameObject.FindGameObjectsWithTag("Zombie"), z => Assert.Contains(zombies, p => p.name + "(Clone)" == z.name));
	}

	// Error paths and branches that the game rests on.

	[Fact]
	public void RatePromptEveryFifthTryAgainUntilRated()
	{
		// The prompt must show on the 5th and 10th Try Again only. Declining with No lets it come
		// back five games later, and Rate stops it, so it does not show on the 15th.
		Drive();
		EndGame();
		for (int i = 1; i <= 15; i++)
		{
			Game.Do("tap Try Again");
			bool prompt = Active(RateApp.Instance);
			Assert.Equal(i == 5 || i == 10, prompt);
			if (prompt) Game.Do(i == 5 ? "tap No" : "tap Rate");
			Game.Do("wait 3");
			Assert.Equal("Game", Application.loadedLevelName);
			EndGame();
		}
	}

	/// <summary>
	/// With internet unreachable from start-up, billing setup is skipped and no billing event is
	/// printed, even after the button tap.
	/// </summary>
	[Fact]
	public void NoInternetSkipsBillingSetup()
	{
		Engine.Reset();
		Engine.InternetReachable = false;
		Host.Start();
		Engine.Run(10);
		Game.Do("tap Remove Ads");
		Assert.True(Game.Printed("Skipping Billing Setup, no internet connection"));
		Assert.False(Game.Printed("billingSupportedEvent") || Game.Printed("queryInventory") || Game.Printed("purchaseFailedEvent"));
	}

	/// <summary>
	/// testGrant makes the purchase succeed, so the button is gone from the menu and from the game
	/// scene and the banner reports it was not shown.
	/// </summary>
	[Fact]
	public void PaidRemoveAdsRemovesAdsAndEveryRemoveAdsButton()
	{
		Game.Start(10);
		try
		{
			GoogleIAB.testGrant(RemoveAds);
			Game.Do("tap Remove Ads");
			Assert.True(AdCompanyController.Instance.AreAdsRemoved() && Game.Find<RemoveAdBtn>("RemoveAdBtn") == null);
			Game.Do("tap Drive", "wait 4");
			Assert.Null(Game.Find<RemoveAdBtn>("RemoveAdBtn"));
			Assert.True(Game.Printed("AdvertBanner: banner not shown, ads removed"));
		}
		finally { GoogleIAB.consumeProduct(RemoveAds); }
	}

	/// <summary>
	/// For products already owned at the inventory query, the lives product is consumed and its
	/// lives purchase handled, while remove-ads is applied and not consumed.
	/// </summary>
	[Fact]
	public void OwnedProductsAtInventoryConsumedButRemoveAdsApplied()
	{
		Game.Start(0.1f);
		try
		{
			GoogleIAB.testGrant("com.example.lives");
			GoogleIAB.testGrant(RemoveAds);
			Engine.Run(10);
			Assert.True(Game.Printed("ConsumeProduct: com.example.lives") && Game.Printed("Purchase Lives"));
			Assert.True(AdCompanyController.Instance.AreAdsRemoved() && !Game.Printed("ConsumeProduct: " + RemoveAds));
			Assert.Null(Game.Find<RemoveAdBtn>("RemoveAdBtn"));
		}
		finally { GoogleIAB.consumeProducts(new[] { RemoveAds, "com.example.lives" }); }
	}

	/// <summary>
	/// Turning music and effects off carries over the scene change and through the results with no
	/// source playing, and stores 0 under both keys.
	/// </summary>
	[Fact]
	public void SoundSwitchesAreKeptInPlayerPrefs()
	{
		Game.Start(10);
		SoundManager.Instance.SetMusicEnabled(false);
		SoundManager.Instance.SetEffectsEnabled(false);
		Game.Do("tap Drive", "wait 4");
		Assert.False(SoundManager.Instance.GetMusicEnabled() || SoundManager.Instance.GetEffectsEnabled());
		Assert.Null(Playing("BackgroundMusic"));
		EndGame();
		Assert.DoesNotContain((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), s => s.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("Music") + PlayerPrefs.GetInt("Effects"));
	}

	/// <summary>
	/// The four zombie-hit clips must never repeat either of the last two drawn. For the first
	/// draws Skip gets a negative count and skips nothing. All four clips must appear over 40
	/// draws.
	/// </summary>
	[Fact]
	public void GetLRUNeverReturnsOneOfTheMostRecentlyDrawnHalf()
	{
		Game.Start(10, 7);
		List<AudioClip> drawn = new List<AudioClip>();
		for (int i = 0; i < 40; i++)
		{
			AudioClip clip = SoundManager.Instance.ZombieHit; // of four clips
			Assert.DoesNotContain(clip, drawn.Skip(drawn.Count - 2));
			drawn.Add(clip);
		}
		Assert.Equal(4, drawn.Distinct().Count());
	}

	/// <summary>
	/// Two layouts cannot keep apart from the last two picks, so some pair of consecutive spawns
	/// among the 12 must match.
	/// </summary>
	[Fact]
	public void RowStructureWithTwoLayoutsMayRepeat()
	{
		Drive(3, -1);
		RowObjects[] layouts = ObjectSpawnController.Instance.m_rowObjects;
		List<int> picks = Spawns(new RowStructure { m_rowObjects = new[] { layouts[1], layouts[2] } }, 12);
		Assert.Contains(Enumerable.Range(1, 11), i => picks[i] == picks[i - 1]);
	}

	/// <summary>
	/// When the last argument is false, Play leaves a source that is already playing alone, so its
	/// pitch stays 1. Only after a stop does it start at pitch 2.
	/// </summary>
	[Fact]
	public void SoundContainerNotInstantOnlyStartsAStoppedSource()
	{
		Drive();
		SoundContainer sound = Explosion();
		sound.Play(true, true, 1f, 1f);
		sound.Play(true, false, 2f, 2f, false);
		Assert.Equal(1f, sound.audio.pitch);
		sound.Play(false);
		sound.Play(true, false, 2f, 2f, false);
		Assert.True(sound.audio.isPlaying && sound.audio.pitch == 2f);
	}

	/// <summary>
	/// Casting 0 to 3 to Effects chooses, in turn, car explosion, blood explosion, car nudge and
	/// blood pool, and each clone must be placed at Vector3.one.
	/// </summary>
	[Fact]
	public void FXControllerSpawnsEachChosenEffectWhereAsked()
	{
		Drive(4);
		string[] names = { "CarExplosion", "BloodExplosion", "CarNudge", "BloodPool" };
		for (int i = 0; i < 4; i++)
		{
			GameObject effect = FXController.Instance.PlayEffect((FXController.Effects)i, Vector3.one, Quaternion.identity);
			Assert.True(effect.name == names[i] + "(Clone)" && effect.transform.position == Vector3.one);
		}
	}
}
