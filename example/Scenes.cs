// The four scenes as Unity would load them: named objects, the inspector values the scripts need, and
// placeholder art (blank textures, silent clips with a length, plain materials and meshes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The rows of the road drum stand this far from PathSystem's origin. The player is at z = -r,
	/// the main camera at -r - 4.5 and the spawn trigger at x = r.
	/// </summary>
	public const float DrumRadius = 10f;
	/// <summary>
	/// The player's input collider goes on this layer, and PlayerInput's mask is 1 &lt;&lt; 8 =
	/// 256, which selects only this layer.
	/// </summary>
	public const int InputLayer = 8;
	/// <summary>
	/// Every UI Root of every scene is placed at this height.
	/// </summary>
	const float UiHeight = 500f;

	/// <summary>
	/// Each scene name maps to a builder that Engine calls when that scene is loaded. Host.Start
	/// calls this before loading "Splash", so the names must be registered first. The Loading scene
	/// holds only a Loading component.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", BuildSplash);
		Engine.RegisterScene("Loading", () => Add<Loading>(Obj("Loading")));
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// The parent is set before the position, so the coordinates given are local to the parent.
	/// </summary>
	static GameObject Obj(string a_name, GameObject a_parent = null, float a_x = 0f, float a_y = 0f, float a_z = 0f)
	{
		GameObject go = new GameObject(a_name);
		if (a_parent != null)
		{
			go.transform.parent = a_parent.transform;
		}
		go.transform.localPosition = new Vector3(a_x, a_y, a_z);
		return go;
	}

	/// <summary>
	/// The object goes through Engine.MakeAsset and gets a tag, which defaults to "Untagged". These
	/// assets are handed to scripts as fields rather than placed as objects built by Obj.
	/// </summary>
	static GameObject Prefab(string a_name, string a_tag = "Untagged")
	{
		GameObject go = Engine.MakeAsset(new GameObject(a_name));
		go.tag = a_tag;
		return go;
	}

	// Adds a component with its inspector values; like Unity's loader, leaves no inspector array or list null.
	static T Add<T>(GameObject a_go, Action<T> a_setup = null) where T : Component
	{
		// The setup runs before the reflection pass, so a field the setup filled keeps its value.
		// Only public instance fields of array or IList type that are still null are filled, for
		// example an unset public List becomes an empty list.
		T c = a_go.AddComponent<T>();
		if (a_setup != null)
		{
			a_setup(c);
		}
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
			{
				// An array field gets a zero-length array of its element type. A list field gets a
				// new instance from its parameterless constructor.
				f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			}
		}
		return c;
	}

	static UILabel Label(string a_name, GameObject a_parent, string a_text = "", UIFont a_font = null)
	{
		// The font stays null unless one is passed; in BuildGame only two result labels get the
		// game font.
		return Add<UILabel>(Obj(a_name, a_parent), l => { l.text = a_text; l.font = a_font; });
	}

	static UISprite Sprite(string a_name, GameObject a_parent)
	{
		return Add<UISprite>(Obj(a_name, a_parent));
	}

	static UIButton Button(string a_name, GameObject a_parent)
	{
		GameObject go = Obj(a_name, a_parent);
		// Every button gets a 100 by 40 box collider on the same object, added before UIButton.
		Add<BoxCollider>(go, c => c.size = new Vector3(100f, 40f, 1f));
		return Add<UIButton>(go);
	}

	static AudioClip Clip(string a_name, float a_seconds)
	{
		// The length in samples is seconds × 44100 for one channel at 44.1 kHz, so 0.5 s gives
		// 22050 samples and 60 s gives 2646000. The clip is not streamed.
		return AudioClip.Create(a_name, (int)(a_seconds * 44100), 1, 44100, false, false);
	}

	static List<AudioClip> Clips(string a_name, int a_count, float a_seconds)
	{
		List<AudioClip> clips = new List<AudioClip>();
		// Names are numbered from 1, so Clips("CarHit", 2, 0.5f) gives CarHit1 and CarHit2.
		for (int i = 1; i <= a_count; i++)
		{
			clips.Add(Clip(a_name + i, a_seconds));
		}
		return clips;
	}

	static Texture2D[] Skins(int a_count)
	{
		Texture2D[] skins = new Texture2D[a_count];
		for (int i = 0; i < a_count; i++)
		{
			// Each skin is its own 1×1 texture.
			skins[i] = new Texture2D(1, 1);
		}
		return skins;
	}

	static Mesh Quad(string a_name)
	{
		Mesh mesh = new Mesh();
		mesh.name = a_name;
		// The quad is 1 unit wide, centred on x and running from y 0 to 1, so it stands on its
		// origin. Its normals face -z, toward the cameras placed at negative z. The triangles
		// 0,2,1 and 2,3,1 wind clockwise as seen from -z, which is Unity's front-face order.
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0f, 0f), new Vector3(-0.5f, 1f, 0f), new Vector3(0.5f, 1f, 0f) };
		mesh.normals = new Vector3[] { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		return mesh;
	}

	static MeshRenderer Model(string a_name, GameObject a_parent)
	{
		GameObject go = Obj(a_name, a_parent);
		Add<MeshFilter>(go, f => f.mesh = Quad(a_name));
		// Each model gets its own mesh and material, both named after it.
		return Add<MeshRenderer>(go, r => r.material = new Material(a_name));
	}

	static Camera MainCamera(float a_y, float a_z)
	{
		// The camera's position is in world space because it has no parent. The "MainCamera" tag
		// is what Camera.main looks for.
		GameObject go = Obj("Main Camera", null, 0f, a_y, a_z);
		go.tag = "MainCamera";
		return Add<Camera>(go);
	}

	static void Sound()
	{
		// Menu and Game each call this, so each of those scenes builds its own SoundManager with
		// its own clips.
		Add<SoundManager>(Obj("SoundManager"), s =>
		{
			s.m_zombieHitSounds = Clips("ZombieHit", 4, 0.5f);
			s.m_carHitSounds = Clips("CarHit", 2, 0.5f);
			s.m_carExplodeSounds = Clips("CarExplode", 2, 1.5f);
			s.m_missionCarHitSound = Clips("MissionCarHit", 2, 0.5f);
			s.m_resultsScreenSound = Clip("ResultsScreen", 1f);
			s.m_copCarEngineSound = Clip("CopCarEngine", 2f);
			s.m_normalCarEngineSound = Clip("CarEngine", 2f);
			s.m_lowFuelSound = Clip("LowFuel", 0.3f);
			s.m_normalButtonSound = Clip("Button", 0.2f);
			s.m_pausedSound = Clip("Paused", 0.5f);
			s.m_missionZombieHitSound = Clip("MissionZombieHit", 0.5f);
			s.m_missionCompleteSound = Clip("MissionComplete", 1f);
			s.m_inGameMusic = Clip("InGameMusic", 60f);
			s.m_inGameNoDamgeMusic = Clip("NoDamageMusic", 30f);
			s.m_mainMenuMusic = Clip("MainMenuMusic", 60f);
			s.m_resultsScreenMusic = Clip("ResultsScreenMusic", 30f);
		});
	}

	static GameObject RemoveAdButton(GameObject a_ui)
	{
		// The group sits at (400, -280) under the UI root. RemoveAdBtn is placed on this group but
		// is given the inner button's object as m_btn.
		GameObject go = Obj("RemoveAdBtn", a_ui, 400f, -280f, 0f);
		UIButton button = Button("Remove Ads", go);
		Add<RemoveAdBtn>(go, r => r.m_btn = button.gameObject);
		return go;
	}

	static void BuildSplash()
	{
		// ConstantObj, AdCompanyController and AdvertBannerController call DontDestroyOnLoad in
		// Awake, so building them in the first scene keeps them alive for the scenes after it.
		GameObject ui = Obj("UI Root", null, 0f, UiHeight, 0f);
		UITexture logo = Add<UITexture>(Obj("Logo", ui));
		// The splash scene goes on to "Menu", and SceneController's loading scene is "Loading".
		// These names must match the ones in Register.
		Add<SplashScreen>(Obj("SplashScreen"), s => { s.m_logo = logo; s.m_sceneToLoad = "Menu"; });
		Add<ConstantObj>(Obj("ConstantObj"));
		Add<SceneController>(Obj("SceneController"), s => s.m_loadingSceneName = "Loading");
		Add<StatsController>(Obj("StatsController"), s => { s.m_flurryIDAndroid = "example-flurry-key"; s.m_mixpanelTokenGP = "example-mixpanel-token"; });
		Add<AchievementController>(Obj("AchievementController"));
		Add<PurchaseController>(Obj("PurchaseController"), p =>
		{
			p.m_androidPublicKey = "example-public-key";
			p.m_productIDLives = "com.example.lives";
			p.m_productIDMoves = "com.example.moves";
			p.m_productIDRemoveAds = "com.example.removeads";
		});
		Add<AdCompanyController>(Obj("AdCompanyController"));
		Add<AdvertBannerController>(Obj("AdvertBannerController"));
	}

	static void BuildMenu()
	{
		MainCamera(1f, -12f);
		Sound();
		// Both blood effects are prefab assets handed to MenuZombie, not objects placed in the
		// scene.
		GameObject blood = Prefab("BloodSplat");
		Add<ObjPFX>(blood);
		GameObject puddle = Prefab("BloodPuddle");
		Add<ObjPFX>(puddle);

		// The car starts at x = -12, and CarFinish is placed at x = 12 on the same line.
		GameObject car = Obj("MenuCar", null, -12f, 0f, 0f);
		car.tag = "Car";
		Add<BoxCollider>(car, c => c.size = new Vector3(2f, 1f, 1f));
		// The rigidbody is kinematic without gravity, so physics does not move the car. Its
		// presence is still what lets the car's collider raise trigger events with the zombie's
		// trigger collider.
		Add<Rigidbody>(car, r => { r.isKinematic = true; r.useGravity = false; });
		Add<MenuCar>(car);
		GameObject finish = Obj("CarFinish", null, 12f, 0f, 0f);
		GameObject zombie = Obj("MenuZombie");
		Add<BoxCollider>(zombie, c => c.isTrigger = true);
		MeshRenderer zombieModel = Model("ZombieModel", zombie);
		Add<MenuZombie>(zombie, z => { z.m_bloodPFX = blood; z.m_bloodPuddlePFX = puddle; z.m_skins = Skins(3); z.m_modelRenderer = zombieModel; });

		GameObject ui = Obj("UI Root", null, 0f, UiHeight, 0f);
		GameObject logo = Obj("Logo", ui, 0f, 200f, 0f);
		// The logo shakes 4 degrees about z on a loop, with a 3 s delay between shakes.
		Add<ObjShakeRotation>(logo, s => { s.m_loopOnStart = true; s.m_shakeRotation = new Vector3(0f, 0f, 4f); s.m_delayBetween = 3f; });
		UISprite eyes = Sprite("LogoEyes", logo);
		// The menu buttons start off-screen at x = -700; the on-screen position given to
		// iTweenUITransition is (0, -60, 0).
		GameObject buttons = Obj("Buttons", ui, -700f, 0f, 0f);
		Add<iTweenUITransition>(buttons, t => t.m_onScreenPos = new Vector3(0f, -60f, 0f));
		UIButton drive = Button("Drive", buttons);
		Add<ObjPunchPosition>(drive.gameObject, p => { p.m_punchPositionLoopOnStart = true; p.m_hitPunchPosition = new Vector3(0f, 8f, 0f); p.m_delayBetweenPunches = 2f; });
		// The iOS buttons are children of the button group, so they move with it.
		GameObject iOS = Obj("iOSButtons", buttons, 0f, -60f, 0f);
		UIButton leaderboards = Button("Leaderboards", iOS);
		UIButton achievements = Button("Achievements", iOS);
		UIButton restore = Button("Restore Transactions", iOS);
		UILabel bestKills = Label("BestKills", ui);
		UILabel bestDistance = Label("BestDistance", ui);
		RemoveAdButton(ui);

		// The menu car, zombie, buttons and labels made above are handed to MainMenu here, so they
		// must exist before this call.
		Add<MainMenu>(Obj("MainMenu"), m =>
		{
			m.m_car = car;
			m.m_carFinishPos = finish.transform;
			m.m_zombie = zombie;
			m.m_logoEyes = eyes;
			m.m_driveBtn = drive;
			m.m_leaderboardsBtn = leaderboards;
			m.m_achievementsBtn = achievements;
			m.m_restoreTransactionsBtn = restore;
			m.m_highScoreZombiesKilledLabel = bestKills;
			m.m_highScoreDistanceTravelledLabel = bestDistance;
			m.m_buttons = buttons;
			m.m_buttoniOS = iOS;
			m.m_buttonLogo = logo;
			m.m_carSpeed = 8f;
			m.m_zombieSpeed = 1f;
		});
	}

	/// <summary>
	/// Each effect prefab gets an AudioSource and a SoundContainer holding two clips named a_name1
	/// and a_name2, each of the same length.
	/// </summary>
	static GameObject Effect(string a_name, float a_seconds)
	{
		GameObject go = Prefab(a_name);
		Add<ObjPFX>(go);
		Add<AudioSource>(go);
		Add<SoundContainer>(go, s => s.m_audioClips = new AudioClip[] { Clip(a_name + "1", a_seconds), Clip(a_name + "2", a_seconds) });
		return go;
	}

	/// <summary>
	/// The trigger is a cube of side a_size. Only the Zombie tag gets an Animation on its model and
	/// two skins; other objects get an empty skin array set here, and the highlight material may be
	/// null.
	/// </summary>
	static GameObject PathObjectPrefab(string a_name, string a_tag, float a_size, Material a_highlight)
	{
		GameObject go = Prefab(a_name, a_tag);
		Add<BoxCollider>(go, c => { c.isTrigger = true; c.size = new Vector3(a_size, a_size, a_size); });
		MeshRenderer model = Model(a_name + "Model", go);
		Animation animation = a_tag == "Zombie" ? Add<Animation>(model.gameObject) : null;
		Add<PathObject>(go, p =>
		{
			p.m_modelRenderer = model;
			p.m_materialSwitch = a_highlight;
			p.m_animationObj = animation;
			p.m_skins = a_tag == "Zombie" ? Skins(2) : new Texture2D[0];
		});
		return go;
	}

	/// <summary>
	/// Pickers are tagged "ObjectPicker" and hold the prefabs they choose from.
	/// </summary>
	static GameObject Picker(string a_name, GameObject a_parent, params GameObject[] a_objects)
	{
		GameObject go = Obj(a_name, a_parent);
		go.tag = "ObjectPicker";
		Add<PathObjectPicker>(go, p => p.m_objectsToPickFrom = a_objects);
		return go;
	}

	/// <summary>
	/// a_lanes must have at least six entries, one per lane, with null for an empty lane. Fewer
	/// entries throw an index error.
	/// </summary>
	static RowObjects Layout(string a_name, GameObject a_parent, params GameObject[] a_lanes)
	{
		return Add<RowObjects>(Obj(a_name, a_parent), r =>
		{
			r.m_objForPos0 = a_lanes[0];
			r.m_objForPos1 = a_lanes[1];
			r.m_objForPos2 = a_lanes[2];
			r.m_objForPos3 = a_lanes[3];
			r.m_objForPos4 = a_lanes[4];
			r.m_objForPos5 = a_lanes[5];
		});
	}

	/// <summary>
	/// The panel slides from x = -700 to x = -380 at the same y. It gets one icon per target, named
	/// after the target with "Icon" appended.
	/// </summary>
	static MissionFuel FuelMission(string a_name, GameObject a_hud, float a_y, GameObject[] a_targets)
	{
		GameObject go = Obj(a_name, a_hud, -700f, a_y, 0f);
		Add<iTweenUITransition>(go, t => t.m_onScreenPos = new Vector3(-380f, a_y, 0f));
		UISprite[] sprites = new UISprite[a_targets.Length];
		for (int i = 0; i < a_targets.Length; i++)
		{
			sprites[i] = Sprite(a_targets[i].name + "Icon", go);
		}
		UILabel count = Label(a_name + "Count", go);
		return Add<MissionFuel>(go, m => { m.m_zombies = a_targets; m.m_zombieSprites = sprites; m.m_currentZombieCountLabel = count; });
	}

	static HelpLabel Help(string a_name, GameObject a_hud, string a_text)
	{
		GameObject go = Obj(a_name, a_hud);
		UISprite background = Sprite(a_name + "Background", go);
		UISprite arrow = Sprite(a_name + "Arrow", go);
		UILabel text = Label(a_name + "Text", go, a_text);
		return Add<HelpLabel>(go, h => { h.m_background = background; h.m_arrow = arrow; h.m_text = text; });
	}

	static void BuildGame()
	{
		float r = DrumRadius;
		Camera camera = MainCamera(0f, -r - 4.5f);
		Sound();
		Add<FXController>(Obj("FXController"), f =>
		{
			f.m_carExplosion = Effect("CarExplosion", 1.5f);
			f.m_bloodExplosion = Effect("BloodExplosion", 0.5f);
			f.m_carNudge = Effect("CarNudge", 0.5f);
			f.m_bloodPool = Effect("BloodPool", 0.5f);
		});

		// The road is a drum turning about PathSystem's Y axis; its rows stand on the rim, lanes along Y.
		GameObject path = Obj("PathSystem");
		GameObject road = Obj("Road");
		// The road is turned -90 degrees about x.
		road.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		Add<PathSystem>(path, p => p.m_road = road);
		// There are 36 rows, 10 degrees apart, making a full circle. Row i is at (r·sin a, 0,
		// -r·cos a), so row 0 is at (0, 0, -10), where the player is, and row 9 (90°) is at (10,
		// 0, 0), where the spawn trigger is.
		for (int i = 0; i < 36; i++)
		{
			float angle = i * 10f * Mathf.Deg2Rad;
			GameObject row = Obj("PathRow" + i, path, r * Mathf.Sin(angle), 0f, -r * Mathf.Cos(angle));
			for (int lane = 0; lane < 6; lane++)
			{
				// Lanes 0 to 5 sit at y = -2.5, -1.5, -0.5, 0.5, 1.5 and 2.5, which is the ±2.5
				// range given to PlayerInput's static constraints.
				Obj("PathPoint" + lane, row, 0f, lane - 2.5f, 0f);
			}
			Add<PathRow>(row);
		}
		GameObject scenery = Obj("Scenery", null, 0f, -4f, 0f);
		Model("Building1", scenery);
		Model("Building2", scenery).transform.localPosition = new Vector3(3f, 0f, 0f);
		// The two buildings, at local x 0 and 3, share the Scenery parent that MeshMerger is
		// placed on.
		Add<MeshMerger>(scenery);

		Material highlight = new Material("Highlight");
		// All zombies and cars share one highlight material; fuel and the special pass null.
		GameObject[] zombies = { PathObjectPrefab("Zombie1", "Zombie", 0.8f, highlight), PathObjectPrefab("Zombie2", "Zombie", 0.8f, highlight), PathObjectPrefab("Zombie3", "Zombie", 0.8f, highlight) };
		GameObject[] cars = { PathObjectPrefab("Car1", "Car", 0.9f, highlight), PathObjectPrefab("Car2", "Car", 0.9f, highlight) };
		GameObject fuel = PathObjectPrefab("Fuel", "Fuel", 0.6f, null);
		// The pulse fields are set after creation, on the PathObject that PathObjectPrefab added.
		fuel.GetComponent<PathObject>().m_pulseEnabled = true;
		fuel.GetComponent<PathObject>().m_pulseSize = new Vector3(0.2f, 0.2f, 0.2f);
		Add<ObjRotator>(fuel);
		Add<ObjScale>(fuel, s => { s.m_scaleRandomly = true; s.m_minScaleVal = 0.9f; s.m_maxScaleVal = 1.1f; });
		GameObject special = PathObjectPrefab("NoDamage", "Special-NoDamage", 0.6f, null);
		Add<ObjRotator>(special);

		// The spawn controller's trigger stands on the rim a quarter turn before the player.
		GameObject layouts = Obj("RowLayouts");
		GameObject zombiePicker = Picker("ZombiePicker", layouts, zombies);
		GameObject carPicker = Picker("CarPicker", layouts, cars);
		// Entries are lanes 0 to 5. Traffic puts the car picker in lanes 1 and 4, Refuel puts fuel
		// in lane 2, and Horde puts the zombie picker in lanes 0, 3 and 5.
		RowObjects open = Layout("Open", layouts, null, null, null, null, null, null);
		RowObjects traffic = Layout("Traffic", layouts, null, carPicker, null, null, carPicker, null);
		RowObjects refuel = Layout("Refuel", layouts, null, null, fuel, null, null, null);
		RowObjects horde = Layout("Horde", layouts, zombiePicker, null, null, zombiePicker, null, zombiePicker);
		// Open lists all four layouts including itself. Traffic, Refuel and Horde do not list
		// themselves.
		open.m_compatibleRowObjects = new RowObjects[] { open, traffic, refuel, horde };
		traffic.m_compatibleRowObjects = new RowObjects[] { open, horde };
		refuel.m_compatibleRowObjects = new RowObjects[] { open, traffic };
		horde.m_compatibleRowObjects = new RowObjects[] { open, traffic, refuel };
		// The trigger is at (r, 0, 0), the spot of row 9. It is 10 units tall along Y, so it spans
		// all lanes from -2.5 to 2.5.
		GameObject spawner = Obj("ObjectSpawnController", null, r, 0f, 0f);
		Add<BoxCollider>(spawner, c => { c.isTrigger = true; c.size = new Vector3(1f, 10f, 1f); });
		Add<ObjectSpawnController>(spawner, s => { s.m_rowObjects = new RowObjects[] { open, traffic, refuel, horde }; s.m_zombieObj = zombiePicker; s.m_specials = new GameObject[] { special }; });

		GameObject ui = Obj("UI Root", null, 0f, UiHeight, 0f);
		// The font is a UIFont on a prefab asset; only two result labels use it.
		UIFont font = Add<UIFont>(Prefab("GameFont"));
		GameObject hud = Obj("HUD", ui);
		GameObject[] lifeGone = new GameObject[3];
		// The three life-lost icons start hidden.
		for (int i = 0; i < 3; i++)
		{
			lifeGone[i] = Sprite("LifeGone" + (i + 1), hud).gameObject;
			lifeGone[i].SetActive(false);
		}
		// NGUI's UI camera: orthographic, one unit a pixel, so ObjReposition's screen placement holds at any depth.
		Camera uiCamera = Add<Camera>(Obj("UI Camera", ui), c => { c.orthographic = true; c.orthographicSize = Screen.height * 0.5f; });
		// The gauge is anchored to the top-left corner, slides in from the left, and has a 160 by
		// 80 collider.
		GameObject gauge = Obj("FuelGauge", hud, 0f, 0f, 10f);
		Add<BoxCollider>(gauge, c => c.size = new Vector3(160f, 80f, 1f));
		Add<ObjReposition>(gauge, o => { o.m_camera = uiCamera; o.m_xAxis = UIAxisX.LEFT; o.m_yAxis = UIAxisY.TOP; o.m_transition = UITransitions.LEFT; o.m_startAtTransitionScreenPos = false; });
		UISprite fuelIcon = Sprite("FuelIcon", gauge);
		UISprite needle = Sprite("FuelNeedle", gauge);

		// The player sits on the rim and steers along Y; a tap on the road hits its input collider.
		GameObject player = Obj("Player", null, 0f, 0f, -r);
		// The 1.2 by 0.8 collider and a kinematic rigidbody without gravity give the player
		// trigger contacts without physics moving it.
		Add<BoxCollider>(player, c => c.size = new Vector3(1.2f, 0.8f, 1f));
		Add<Rigidbody>(player, b => { b.isKinematic = true; b.useGravity = false; });
		GameObject carOriginal = Obj("CarOriginal", player);
		GameObject carCop = Obj("CarCop", player);
		Add<AudioSource>(carCop, a => a.clip = Clip("Siren", 2f));
		GameObject[] lights = { Obj("LightRed", carCop), Obj("LightBlue", carCop) };
		Add<CarCop>(carCop, c => c.m_lights = lights);
		// The cop model and its siren stay inactive until it is switched on.
		carCop.SetActive(false);
		GameObject inputCollision = Obj("PlayerInputCollision", player);
		inputCollision.layer = InputLayer;
		// The input collider is flat and 40 by 40, far wider than the road, on layer 8, so the
		// raycast mask 256 hits it and nothing else.
		Add<BoxCollider>(inputCollision, c => c.size = new Vector3(40f, 40f, 0.1f));
		Add<Player>(player, p => { p.m_liveGoneIcons = lifeGone; p.m_fuelIcon = fuelIcon; p.m_fuelGaugeNeedle = needle; p.m_carModelOriginal = carOriginal; p.m_carModelCop = carCop; });
		// PlayerInput moves the original car model; m_staticConstraints of 2.5 on Y matches the
		// outer lanes.
		Add<PlayerInput>(player, p => { p.m_camera = camera; p.m_maskPlaceBuilding = 1 << InputLayer; p.m_modelRoot = carOriginal; p.m_staticConstraints = new Vector3(0f, 2.5f, 0f); p.m_moveSpeed = 5f; });

		UILabel kills = Label("Kills", hud, "0");
		UILabel distance = Label("Distance", hud, "0m");
		// Both fuel missions are placed at the same point.
		MissionFuel zombieMission = FuelMission("ZombieMission", hud, 200f, zombies);
		MissionFuel carMission = FuelMission("CarMission", hud, 200f, cars);
		GameObject livesGo = Obj("LivesMission", hud, 380f, 200f, 0f);
		UISprite livesIcon = Sprite("LivesMissionIcon", livesGo);
		UILabel livesCount = Label("LivesMissionCount", livesGo);
		MissionLives lives = Add<MissionLives>(livesGo, m => { m.m_icon = livesIcon; m.m_currentZombieCountLabel = livesCount; });
		HelpLabel[] help = { Help("HelpSteer", hud, "Hold a finger on the road to steer"), Help("HelpHit", hud, "Hit zombies, dodge cars, grab fuel") };
		Add<GameState>(Obj("GameState"), g =>
		{
			// The Player component is read from the player object here, so Add<Player> above must
			// come before this.
			g.m_player = player.GetComponent<Player>();
			g.m_zombieHitCountLabel = kills;
			g.m_distanceLabel = distance;
			g.m_missionFuelZombie = zombieMission;
			g.m_missionFuelCar = carMission;
			g.m_missionLivesZombie = lives;
			g.m_helpLabel = help;
		});

		GameObject pause = Obj("PauseMenu", ui);
		UIButton pauseMenuBtn = Button("Main Menu", pause);
		UIButton restart = Button("Restart", pause);
		UIButton resume = Button("Resume", pause);
		Add<PauseMenu>(pause, p => { p.m_mainMenuBtn = pauseMenuBtn; p.m_restartBtn = restart; p.m_resumeBtn = resume; p.m_camera = camera; });

		GameObject results = Obj("ResultsScreen", ui);
		GameObject general = Obj("GeneralButtons", results);
		UIButton mainMenu = Button("Main Menu", general);
		UIButton tryAgain = Button("Try Again", general);
		// The Try Again button loops a punch scale and has m_removeButtonCollision set.
		Add<ObjGUI>(tryAgain.gameObject, o => { o.m_punchScaleLoopOnStart = true; o.m_removeButtonCollision = true; });
		UIButton otherGames = Button("Other Games", general);
		UIButton leaderboards = Button("Leaderboards", general);
		UIButton achievements = Button("Achievements", general);
		GameObject highScore = Obj("HighScoreEntry", results);
		// The name label is made inside the setup as a child of the input's own object; Host.Type
		// finds this input as the first active one with a label.
		UIInput nameInput = Add<UIInput>(Obj("NameInput", highScore), i => i.label = Label("Name", i.gameObject));
		UIButton submit = Button("Submit", highScore);
		GameObject submitting = Sprite("SubmittingIcon", highScore).gameObject;
		// The plate starts at y = -400; its on-screen position is y = -150.
		GameObject plate = Obj("LicensePlate", results, 0f, -400f, 0f);
		Add<iTweenUITransition>(plate, t => t.m_onScreenPos = new Vector3(0f, -150f, 0f));
		UILabel plateText = Label("Rank", plate);
		GameObject otherPanel = Obj("OtherGamesScreen", ui);
		Add<ResultsScreen>(results, s =>
		{
			s.m_mainMenuBtn = mainMenu;
			s.m_tryAgainBtn = tryAgain;
			s.m_otherGamesBtn = otherGames;
			s.m_submitHighScore = submit;
			s.m_leaderboardsBtn = leaderboards;
			s.m_achievementsBtn = achievements;
			s.m_otherGamesPanel = otherPanel;
			// Only the result distance and the best distance score get the game font.
			s.m_distanceVal = Label("ResultDistance", results, "", font);
			s.m_distanceMeters = Label("ResultDistanceUnit", results, "m");
			s.m_distanceOnlineName = Label("BestDistanceName", results);
			s.m_distanceOnlineScore = Label("BestDistanceScore", results, "", font);
			s.m_distanceOnlineScoreMeters = Label("BestDistanceUnit", results);
			s.m_distanceOnlineLoadingIcon = Sprite("BestDistanceLoading", results).gameObject;
			s.m_killsVal = Label("ResultKills", results);
			s.m_killsOnlineName = Label("BestKillsName", results);
			s.m_killsOnlineScore = Label("BestKillsScore", results);
			s.m_killsOnlineLoadingIcon = Sprite("BestKillsLoading", results).gameObject;
			s.m_licensePlate = plate;
			s.m_licensePlateText = plateText;
			s.m_generalButtonArea = general;
			s.m_highScoreArea = highScore;
			s.m_highScoreName = nameInput;
			s.m_highScoreLoadingIcon = submitting;
		});

		GameObject rate = Obj("RateApp", ui);
		UIButton rateBtn = Button("Rate", rate);
		UIButton noBtn = Button("No", rate);
		Label("RatePrompt", rate, "Enjoying the ride? Rate the game!");
		Add<RateApp>(rate, a => { a.m_btnURL = rateBtn.gameObject; a.m_btnNo = noBtn.gameObject; a.m_androidRatingURL = "market://details?id=com.example.game"; a.m_iOSRatingURL = "itms-apps://example/rate"; });

		UIButton back = Button("Back", otherPanel);
		UIButton ad1 = Button("Ad 1", otherPanel);
		UIButton ad2 = Button("Ad 2", otherPanel);
		UIButton ad3 = Button("Ad 3", otherPanel);
		// The other-games panel is given the results object as m_resultsScreenPanel.
		Add<OtherGamesScreen>(otherPanel, o =>
		{
			o.m_backBtn = back;
			o.m_ad1Btn = ad1;
			o.m_ad2Btn = ad2;
			o.m_ad3Btn = ad3;
			o.m_ad1URLAndroid = "market://details?id=com.example.game1";
			o.m_ad2URLAndroid = "market://details?id=com.example.game2";
			o.m_ad3URLAndroid = "market://details?id=com.example.game3";
			o.m_ad1URLiOS = "itms-apps://example/game1";
			o.m_ad2URLiOS = "itms-apps://example/game2";
			o.m_ad3URLiOS = "itms-apps://example/game3";
			o.m_resultsScreenPanel = results;
		});
		// The game scene gets its own Remove Ads button, like the menu.
		RemoveAdButton(ui);
	}
}
