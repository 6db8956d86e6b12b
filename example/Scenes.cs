// The host's part: the game's three scenes and its prefabs, built in code as the editor would have
// saved them. Art and sounds are blank named assets; only what the scripts look up or are given is made.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// modes and levels are parallel: modes[i] is the mode whose level prefab is levels[i].
	/// LevelsMenu relies on this when it gives each mode's button its level.
	/// </summary>
	static readonly string[] modes = { "duel", "soccer", "candy", "king" };
	static readonly string[] levels = { "duel_level_2", "soccer_level_1", "candy_level_1", "king_level_1" };
	static readonly string[] beltNames = { "white", "yellow", "green", "blue", "red", "black" };
	/// <summary>
	/// This half-transparent grey is the start button's disabled colour and the mode toggles'
	/// teamsDisabled tint.
	/// </summary>
	static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	/// <summary>The players' colours in the menu and on their torsos, P1..P4.</summary>
	public static readonly Color[] playerColors = {
		new Color(1f, 0.4f, 0.4f), new Color(0.4f, 0.6f, 1f), new Color(0.5f, 0.9f, 0.4f), new Color(1f, 0.85f, 0.3f)
	};

	/// <summary>Registers SetupMenu (0), LevelsMenu (1) and s1 (2), and the level prefabs that Resources.Load returns.</summary>
	public static void Register() {
		// The order of these three calls fixes the scene indices 0, 1 and 2 that
		// Application.loadedLevel reports.
		Host.AddScene("SetupMenu", SetupMenu);
		Host.AddScene("LevelsMenu", LevelsMenu);
		Host.AddScene("s1", Match);
		// Build holds Awake back until all four level prefabs exist. Since MakePrefab takes each
		// of them out of the scene, none is awoken; they only wake when instantiated. One rice
		// effect prefab serves the duel level's saw and projectile.
		Host.Build(() => {
			GameObject rice = Effect("riceEffect");
			Host.AddResource(levels[0], DuelLevel(rice));
			Host.AddResource(levels[1], SoccerLevel());
			Host.AddResource(levels[2], CandyLevel());
			Host.AddResource(levels[3], KingLevel());
		});
	}

	// A new object under parent (at its origin) with the given components.
	static GameObject Make(string name, Transform parent, params System.Type[] types) {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent;
			// The child is put at its parent's origin. Callers then move it with At, which sets
			// the local position.
			g.transform.localPosition = Vector3.zero;
		}
		// A component type that is not passed here is never added, so the GetComponent calls later
		// in this file rely on each Make listing the right types.
		foreach (System.Type t in types) g.AddComponent(t);
		return g;
	}

	static GameObject At(GameObject g, float x, float y, float z) {
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Tagged(GameObject g, string tag) {
		g.tag = tag;
		return g;
	}

	// Sets public fields by name, as the inspector does: Set(script, "field", value, "field2", value2).
	static void Set(object target, params object[] pairs) {
		// The arguments alternate between a field name and its value. Type.GetField(string) finds
		// only public fields; an unknown name gives null and SetValue then throws
		// NullReferenceException, and an odd count of arguments runs past the end of the array.
		for (int i = 0; i < pairs.Length; i += 2) target.GetType().GetField((string)pairs[i]).SetValue(target, pairs[i + 1]);
	}

	static AudioClip Clip(string name) {
		return new AudioClip(name, 1);
	}

	static AudioClip[] Clips(string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		// Names are numbered from 1: Clips("gong", 3) gives gong1, gong2 and gong3.
		for (int i = 0; i < count; i++) clips[i] = Clip(name + (i + 1));
		return clips;
	}

	static T Trigger<T>(GameObject g) where T : Collider {
		T c = g.GetComponent<T>();
		// The collider is returned so callers can set its size in the same statement.
		c.isTrigger = true;
		return c;
	}

	// A particle effect prefab that removes itself after its lifetime.
	static GameObject Effect(string name) {
		return Host.MakePrefab(Make(name, null, typeof(particleEffectDestroyer)));
	}

	// The screen transition: its animation's clip sends AnimationFinished at its end.
	static GameObject MakeTransition() {
		// The transition sits at z 10 and carries the Transition tag. The renderer stays off until
		// it is played, and the single event at time 1, the clip's full length, sends
		// AnimationFinished when the animation ends.
		GameObject t = Tagged(At(Make("Transition", null, typeof(Renderer), typeof(AudioSource), typeof(Animation), typeof(Transition)), 0, 0, 10), "Transition");
		t.renderer.enabled = false;
		t.audio.clip = Clip("transitionSound");
		t.animation.length = 1;
		t.animation.AddEvent(1, "AnimationFinished");
		return t;
	}

	// ---- Levels (Resources): a floor tagged ground with its top at y 0, P1spawn..P4spawn 1 above it.
	static GameObject Level(string name) {
		GameObject level = new GameObject(name);
		// The floor box is 60 wide, 1 high and 10 deep, centred at y -0.5, so its top face is at y
		// 0.
		GameObject floor = Tagged(At(Make("floor", level.transform, typeof(BoxCollider)), 0, -0.5f, 0), "ground");
		floor.GetComponent<BoxCollider>().size = new Vector3(60, 1, 10);
		float[] xs = { -9, 9, -3, 3 };
		// Spawns P1..P4 sit at x -9, 9, -3 and 3, all 1 unit above the floor's top.
		for (int i = 0; i < 4; i++) At(Make("P" + (i + 1) + "spawn", level.transform), xs[i], 1, 0);
		return level;
	}

	static GameObject DuelLevel(GameObject rice) {
		GameObject level = Level(levels[0]);
		// The saw hangs at y 14, high above the spawns, as a trigger with Blade, and it turns with
		// RotateTransform.
		GameObject saw = At(Make("saw", level.transform, typeof(BoxCollider), typeof(Blade), typeof(RotateTransform)), 0, 14, 0);
		Trigger<BoxCollider>(saw);
		saw.GetComponent<Blade>().riceEffect = rice;
		// The projectile starts at (-20, 10), left of every spawn, as a trigger sphere with its
		// trail as a child.
		GameObject stone = At(Make("projectile", level.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(Projectile)), -20, 10, 0);
		Trigger<SphereCollider>(stone);
		Projectile p = stone.GetComponent<Projectile>();
		p.riceEffect = rice;
		p.trailObject = Make("trail", stone.transform, typeof(TrailRenderer));
		return Host.MakePrefab(level);
	}

	static GameObject SoccerLevel() {
		GameObject level = Level(levels[1]);
		// One goal displayer prefab, coloured clear, is shared by both goals.
		GameObject displayer = Host.MakePrefab(Make("goalDisplayer", null, typeof(SpriteRenderer)));
		displayer.GetComponent<SpriteRenderer>().color = Color.clear;
		GameObject ball = Tagged(At(Make("ball", level.transform, typeof(SphereCollider), typeof(Rigidbody), typeof(RestoreBall)), 0, 6, 0), "Ball");
		// The ball starts kinematic at y 6, so it stays put until a script frees it.
		ball.rigidbody.isKinematic = true;
		RestoreBall restore = ball.GetComponent<RestoreBall>();
		restore.ballFace = Make("ballFace", ball.transform, typeof(Renderer)).renderer;
		restore.ballFace.material.mainTexture = new Texture("ballNormalFace");
		restore.ballHitFace = new Texture("ballHitFace");
		string[] goals = { "Goal_right", "Goal_left" };
		string[] points = { "ballPoint", "ball2Point" };
		for (int side = 0; side < 2; side++) {
			// Side 0 is Goal_right at x 16 and side 1 is Goal_left at x -16.
			float x = side == 0 ? 16 : -16;
			GameObject goal = At(Make(goals[side], level.transform, typeof(BoxCollider), typeof(AudioSource), typeof(Goal)), x, 2, 0);
			Trigger<BoxCollider>(goal).size = new Vector3(2, 4, 4);
			goal.audio.clip = Clip("goalSound");
			goal.GetComponent<Goal>().goalDisplayerPrefab = displayer;
			// Five points per side at y 12 step in from the goal: ballPoint1..5 at x 15 down to
			// 11, and ball2Point1..5 at x -15 up to -11.
			for (int i = 1; i <= 5; i++) At(Make(points[side] + i, level.transform), x + (side == 0 ? -i : i), 12, 0);
		}
		GameObject pad = At(Make("trampoline", level.transform, typeof(BoxCollider), typeof(Trampoline)), -24, 0.5f, 0);
		Trigger<BoxCollider>(pad).size = new Vector3(3, 1, 3);
		return Host.MakePrefab(level);
	}

	static GameObject CandyLevel() {
		GameObject level = Level(levels[2]);
		// Both spawners share the name and tag AI_spawner1 and sit at x -6 and 6, so a tag search
		// finds the two.
		Tagged(At(Make("AI_spawner1", level.transform), -6, 1, 0), "AI_spawner1");
		Tagged(At(Make("AI_spawner1", level.transform), 6, 1, 0), "AI_spawner1");
		Tagged(At(Make("tupperware", level.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(TupperwareInitializer)), 20, 1, 0), "Tupperware");
		Tagged(At(Make("strawberry", level.transform, typeof(Rigidbody), typeof(SphereCollider)), 20, 10, 0), "hangingBall");
		return Host.MakePrefab(level);
	}

	static GameObject KingLevel() {
		GameObject level = Level(levels[3]);
		GameObject pusher = At(Make("pusher", level.transform, typeof(Rigidbody), typeof(BoxCollider)), 20, 1, 0);
		// The head is a trigger one unit above the pusher, and HeadPusher is handed the pusher as
		// its torso.
		GameObject head = At(Make("head", pusher.transform, typeof(SphereCollider), typeof(HeadPusher)), 0, 1, 0);
		Trigger<SphereCollider>(head);
		head.GetComponent<HeadPusher>().torso = pusher;
		At(Make("sun", level.transform, typeof(RectTransform), typeof(RotateImage)), 0, 14, 5).GetComponent<RotateImage>().rotationSpeed = 1;
		return Host.MakePrefab(level);
	}

	// ---- SetupMenu: players, mode, teams, belt, start, splash, credits, full screen.
	static void SetupMenu() {
		Make("SettingsInitializer", null, typeof(SettingsInitializer));
		// The music player is tagged so it can be found by tag. Because MakePrefab below takes
		// this very object out of the scene, it only serves as menuMusicPlayerPrefab.
		GameObject music = Tagged(Make("menuMusicPlayer", null, typeof(AudioSource), typeof(menuMusicPlayer)), "menuMusicPlayer");
		music.audio.clip = new AudioClip("menuMusic", 120);
		GameObject cam = Tagged(Make("Main Camera", null, typeof(Camera), typeof(MenuScreenSetup)), "MainCamera");
		MenuScreenSetup menu = cam.GetComponent<MenuScreenSetup>();
		menu.menuMusicPlayerPrefab = Host.MakePrefab(music);
		AudioClip click = menu.clickSound = Clip("click");
		GameObject transition = MakeTransition();

		for (int i = 1; i <= 4; i++) {
			GameObject holder = Make("P" + i + "select", null);
			// Each selector holds four corner indicators, ScreenCornerIndicator1..4, all hidden at
			// the start.
			for (int c = 1; c <= 4; c++) Make("ScreenCornerIndicator" + c, holder.transform).SetActive(false);
			toggleSushi sushi = Make("P" + i + "sushi", holder.transform, typeof(Image), typeof(AudioSource), typeof(toggleSushi)).GetComponent<toggleSushi>();
			sushi.number = i;
			sushi.color = playerColors[i - 1];
			// The menu's char1sound..char4sound fields get one clip per player.
			Set(menu, "char" + i + "sound", Clip("char" + i + "sound"));
		}

		Sprite teamIcon = new Sprite("teamIcon");
		Sprite enemyIcon = new Sprite("enemyIcon");
		GameObject[] symbols = new GameObject[3];
		for (int i = 0; i < 3; i++) symbols[i] = Make("teamSymbol" + (i + 1), null, typeof(Image));
		GameObject teamParent = Make("TeamToggle", null, typeof(AudioSource));
		GameObject teams = Make("teams", teamParent.transform, typeof(Image), typeof(teamToggle));
		Make("Button", teams.transform, typeof(Image));
		GameObject noTeams = Make("noTeams", teamParent.transform, typeof(Image), typeof(teamToggle));
		foreach (GameObject g in new GameObject[] { teams, noTeams }) {
			// Both team buttons get the same references, each other included, so either one can
			// switch between the two states.
			Set(g.GetComponent<teamToggle>(), "teams", teams, "noTeams", noTeams, "teamSymbol1", symbols[0], "teamSymbol2", symbols[1],
				"teamSymbol3", symbols[2], "teamIcon", teamIcon, "enemyIcon", enemyIcon, "clickSound", click);
		}

		GameObject modeParent = Make("ModeToggle", null, typeof(AudioSource));
		GameObject[] modeButtons = new GameObject[4];
		for (int i = 0; i < 4; i++) modeButtons[i] = Make(modes[i], modeParent.transform, typeof(modeToggle));
		foreach (GameObject g in modeButtons) {
			// Every mode button knows all four mode buttons and the team controls, so each can
			// update the others when pressed.
			Set(g.GetComponent<modeToggle>(), "duel", modeButtons[0], "soccer", modeButtons[1], "candy", modeButtons[2], "king", modeButtons[3],
				"teams", teams, "noTeams", noTeams, "teamSymbol1", symbols[0], "teamSymbol2", symbols[1], "teamSymbol3", symbols[2],
				"teamIcon", teamIcon, "enemyIcon", enemyIcon, "teamsDisabled", grey, "clickSound", click);
		}
		Make("GameModeText", null, typeof(Text), typeof(GameModeTextScr));
		Make("TeamModeText", null, typeof(Text), typeof(TeamModeTextScr));
		Make("MainMenuGlows", null, typeof(Image), typeof(MainMenuGlows));

		GameObject beltParent = Make("ScoreToggle", null, typeof(AudioSource));
		GameObject[] belts = new GameObject[3];
		// The belt buttons are made in the order green, yellow, white. Each object's name is what
		// GameObject.Find uses to reach it.
		for (int i = 0; i < 3; i++) belts[i] = Make(new string[] { "green", "yellow", "white" }[i], beltParent.transform, typeof(scoreToggle));
		foreach (GameObject g in belts) Set(g.GetComponent<scoreToggle>(), "green", belts[0], "yellow", belts[1], "white", belts[2], "clickSound", click);

		GameObject start = Make("startButton", null, typeof(Image), typeof(AudioSource), typeof(startButton));
		start.audio.clip = Clip("startSound");
		// The start button gets the grey disabled colour and this scene's transition.
		Set(start.GetComponent<startButton>(), "disabledColor", grey, "transition", transition);

		// The splash image starts disabled, and the credits image and text below start disabled
		// too.
		Make("SplashScreen", null, typeof(Image), typeof(SplashScreenLogic)).GetComponent<Image>().enabled = false;
		CreditsLogic credits = Make("CreditsButton", null, typeof(CreditsLogic)).GetComponent<CreditsLogic>();
		credits.credits = Make("Credits", null, typeof(Image)).GetComponent<Image>();
		credits.creditTexts = Make("CreditsText", null, typeof(Text)).GetComponent<Text>();
		credits.credits.enabled = credits.creditTexts.enabled = false;
		Make("FullScreenButton", null, typeof(ToggleFullScreen));
	}

	// ---- LevelsMenu: one group of level buttons per mode, the back button and the transition.
	static void LevelsMenu() {
		MakeTransition();
		Make("BackButton", null, typeof(AudioSource), typeof(BackButton)).audio.clip = Clip("click");
		ModeSelector selector = Make("ModeSelector", null, typeof(ModeSelector)).GetComponent<ModeSelector>();
		for (int i = 0; i < 4; i++) {
			GameObject group = Make(modes[i] + "Levels", selector.transform);
			// Each group is named after its field, for example duelLevels, and its button is
			// duelLevelButton.
			Set(selector, modes[i] + "Levels", group);
			SelectLevel button = Make(modes[i] + "LevelButton", group.transform, typeof(Image), typeof(SelectLevel)).GetComponent<SelectLevel>();
			// Resources.Load returns the prefab Register stored under that name; it gives null
			// unless Register ran before this scene loads.
			button.levelPrefab = Resources.Load(levels[i]) as GameObject;
		}
		// The king group waits inactive: ModeSelector shows it for king.
		selector.kingLevels.SetActive(false);
	}

	// ---- s1: the camera with CameraSetup, the tutorial, the spawn manager, the HUD, the end screen and the prefabs.
	static void Match() {
		GameObject rice = Effect("riceEffect");
		GameObject allyHit = Effect("allyHitEffect");
		GameObject respawn = Effect("respawnEffect");
		GameObject empty = Host.MakePrefab(new GameObject("empty"));
		GameObject marker = Host.MakePrefab(Make("marker", null, typeof(SpriteRenderer)));
		GameObject spawnPoint = Host.MakePrefab(new GameObject("spawnPoint"));
		GameObject[] beltEffects = new GameObject[5];
		// Only five belt effects are made, white through red, taken from the first five beltNames;
		// black gets none.
		for (int i = 0; i < 5; i++) beltEffects[i] = Effect(beltNames[i] + "BeltEffect");

		GameObject cam = Tagged(Make("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(CameraSetup)), "MainCamera");
		CameraSetup setup = cam.GetComponent<CameraSetup>();
		setup.bg = Make("bg", null, typeof(AudioSource)).audio;
		setup.transition = MakeTransition();
		setup.glow = Host.MakePrefab(Make("glow", null, typeof(SpriteRenderer)));
		setup.noTeamsGlow = new Material("noTeamsGlow");
		setup.team1Glow = new Material("team1Glow");
		setup.team2Glow = new Material("team2Glow");
		setup.clang = Clip("clang");
		setup.crunch = Clip("crunch");
		setup.respawn = Clip("respawn");
		setup.wuwuzela = Clip("wuwuzela");
		setup.crowd = new AudioClip("crowd", 120);
		setup.outOfViewSound = Clip("outOfView");
		setup.gong = Clips("gong", 3);
		setup.playerSounds = Clips("playerSound", 5);
		setup.swordSounds = Clips("sword", 4);
		setup.hitSounds = Clips("hit", 3);
		setup.deathSounds = Clips("death", 4);
		setup.batSounds = Clips("bat", 4);
		setup.jumpSounds = Clips("jump", 3);
		setup.trampolineSounds = Clips("trampoline", 2);
		// Six belt markers, white to black, are set in a row at y 12 and z 80, with x running -10,
		// -6, -2, 2, 6, 10.
		for (int i = 0; i < 6; i++) Set(setup, beltNames[i] + "BeltGm", At(Make(beltNames[i] + "BeltGm", null), -10 + 4 * i, 12, 80).transform);

		// The manager is tagged SpawnPointManager, without the s that its name has.
		Tagged(Make("SpawnPointsManager", null, typeof(SpawnPointsManager)), "SpawnPointManager").GetComponent<SpawnPointsManager>().prefab = spawnPoint;

		GameObject tutorial = Make("Tutorial", null, typeof(TutorialScr));
		// The tutorial refers to itself, and its four mode animations, duelAnimation to
		// kingAnimation, are its children.
		Set(tutorial.GetComponent<TutorialScr>(), "tutorial", tutorial);
		foreach (string mode in modes) Set(tutorial.GetComponent<TutorialScr>(), mode + "Animation", Make(mode + "Animation", tutorial.transform));

		// Corner buttons P1button..P4button: left-down, right-down, left-up, right-up; each holds the dark halves of its player.
		Vector3[] corners = { new Vector3(120, 120, 0), new Vector3(-120, 120, 0), new Vector3(120, -120, 0), new Vector3(-120, -120, 0) };
		for (int i = 1; i <= 4; i++) {
			GameObject button = Make("P" + i + "button", null, typeof(RectTransform), typeof(Image));
			button.transform.localPosition = corners[i - 1];
			foreach (string side in new string[] { "left", "right" }) {
				Image dark = Make(side + "Dark", button.transform, typeof(Image)).GetComponent<Image>();
				dark.enabled = false;
				// Each corner button holds leftDark and rightDark images, which start disabled and
				// fill setup's leftDarkP1..rightDarkP4.
				Set(setup, side + "DarkP" + i, dark);
			}
			// Every corner button starts inactive, along with the dark images inside it.
			button.SetActive(false);
			Set(setup, "P" + i + "button", button, "p" + i + "Spr", new Sprite("p" + i + "Button"));
		}
		for (int i = 0; i < 2; i++) {
			GameObject rotator = Make(i == 0 ? "leftRotator" : "rightRotator", null, typeof(AudioSource), typeof(ButtonRotator));
			ButtonRotator r = rotator.GetComponent<ButtonRotator>();
			r.leftButton = i == 0;
			// The left rotator turns P3's corner button and the right rotator turns P4's.
			r.rectTransform = (RectTransform)(i == 0 ? setup.P3button : setup.P4button).transform;
			Set(setup, i == 0 ? "leftRotator" : "rightRotator", rotator);
		}

		GameObject end = Make("EndScreen", null, typeof(AudioSource), typeof(SetupEnd));
		end.audio.clip = Clip("endSound");
		for (int i = 1; i <= 4; i++) {
			foreach (string outcome in new string[] { "wins", "loses" }) {
				GameObject panel = Make("P" + i + outcome, end.transform, typeof(RectTransform));
				panel.SetActive(false);
				// Eight panels, P1wins to P4loses, start inactive and fill SetupEnd's fields of
				// the same names.
				Set(end.GetComponent<SetupEnd>(), "P" + i + outcome, panel);
			}
		}
		GoTo back = Make("GoToMenu", end.transform, typeof(AudioSource), typeof(GoTo)).GetComponent<GoTo>();
		back.scene = "SetupMenu";
		// GoToMenu leads back to SetupMenu, and escMode is turned on for it.
		back.escMode = true;
		// The end screen starts inactive; CameraSetup receives it through setup.endScreen.
		end.SetActive(false);
		setup.endScreen = end;

		// The prefab in P3prefab is player 4 and the one in P4prefab is player 3: teams pair P1 with P3 and P2 with P4.
		int[] numbers = { 1, 2, 4, 3 };
		for (int i = 1; i <= 4; i++) {
			// slot names the object, its buttons and its colour, while number becomes
			// playerNumber. For slot 3 these differ: object P3 with buttons P3left and P3right is
			// player 4.
			GameObject player = Player(i, numbers[i - 1], rice, allyHit);
			Controls5_twoButtonTest c = player.GetComponent<Controls5_twoButtonTest>();
			c.markerPrefab = marker;
			c.spawnPointPrefab = spawnPoint;
			c.emptyPrefab = empty;
			c.particleEffectRespawnPrefab = respawn;
			Set(c, "whiteBeltEffectPrefab", beltEffects[0], "yellowBeltEffectPrefab", beltEffects[1], "greenBeltEffectPrefab", beltEffects[2],
				"blueBeltEffectPrefab", beltEffects[3], "redBeltEffectPrefab", beltEffects[4]);
			// Each player becomes a prefab only after all its fields are set, since MakePrefab
			// takes it out of the scene as it is.
			Set(setup, "P" + i + "prefab", Host.MakePrefab(player));
		}
		setup.candyPrefab = Host.MakePrefab(Candy(rice, allyHit, empty, respawn));
	}

	// The sword: a spinning trigger with the trail at its tip.
	static Weapon Sword(GameObject root, GameObject torso, string charType, GameObject rice, GameObject allyHit) {
		// The sword sits 1.2 to the side and 2 up from the feet ball. Its thin 0.3 by 2 by 0.3
		// trigger box has the trail 1 above its centre, at the tip.
		GameObject sword = At(Make("sword", root.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Weapon)), 1.2f, 2, 0);
		Trigger<BoxCollider>(sword).size = new Vector3(0.3f, 2, 0.3f);
		Weapon w = sword.GetComponent<Weapon>();
		w.torso = torso;
		w.footBall = root;
		w.charType = charType;
		w.riceEffect = rice;
		w.particleEffectAllyHitPrefab = allyHit;
		w.trailObject = At(Make("trail", sword.transform, typeof(TrailRenderer)), 0, 1, 0);
		return w;
	}

	// A fighter: root "P<slot>" (feetBall) > torso (slices, belt, model > SushiVisibility), and the sword.
	static GameObject Player(int slot, int number, GameObject rice, GameObject allyHit) {
		GameObject root = Tagged(Make("P" + slot, null, typeof(SphereCollider), typeof(Rigidbody), typeof(AudioSource), typeof(Controls5_twoButtonTest)), "feetBall");
		Controls5_twoButtonTest c = root.GetComponent<Controls5_twoButtonTest>();
		c.playerNumber = number;
		c.leftButton = "P" + slot + "left";
		c.rightButton = "P" + slot + "right";
		c.startColor = playerColors[slot - 1];
		// The marker's x grows with the slot, 0.5 per slot: 0.5 for P1 up to 2 for P4.
		c.markerX = 0.5f * slot;
		c.markerY = 0.5f;
		c.torqueTimeLimit = 20;
		c.jumpForce = 0.1f;
		// The torso centre is 2.25 above the root and its box is 4.5 high, so it spans from the
		// root up to 4.5 above it.
		GameObject torso = Tagged(At(Make("torso", root.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(Renderer)), 0, 2.25f, 0), "torso");
		torso.GetComponent<BoxCollider>().size = new Vector3(1.5f, 4.5f, 1.5f);
		c.torso = torso;
		for (int i = 0; i < 4; i++) {
			// This gives the centres of four equal quarters of the torso, from -1.6875 (i 0) to
			// 1.6875 (i 3). The left and right slices sit 0.6 to each side.
			float y = (i + 0.5f) * 1.125f - 2.25f;
			// Slices are written into arrays the component must already hold; no array is created
			// here.
			c.mainSlices[i] = At(Make("mainSlice" + i, torso.transform), 0, y, 0);
			c.leftSlices[i] = At(Make("leftSlice" + i, torso.transform), -0.6f, y, 0);
			c.rightSlices[i] = At(Make("rightSlice" + i, torso.transform), 0.6f, y, 0);
		}
		c.belt = Make("belt", torso.transform, typeof(Renderer)).renderer;
		// SushiVisibility sits under a model object that is itself a child of the torso.
		Make("SushiVisibility", Make("model", torso.transform).transform, typeof(SushiVisibility));
		Weapon w = Sword(root, torso, "player", rice, allyHit);
		c.sword = w.gameObject;
		// The player's trail renderer is the one at its sword's tip.
		c.trailRenderer = w.trailObject.GetComponent<TrailRenderer>();
		c.swordModel = Make("swordModel", c.sword.transform);
		c.stickModel = Make("stickModel", c.sword.transform);
		return root;
	}

	// The candy AI: root (AI_feetBall) > torso (AI_torso, four textured slices), its glow and its sword.
	static GameObject Candy(GameObject rice, GameObject allyHit, GameObject empty, GameObject respawn) {
		GameObject root = Tagged(Make("candy", null, typeof(SphereCollider), typeof(Rigidbody), typeof(AudioSource), typeof(controlsAI_2)), "AI_feetBall");
		controlsAI_2 ai = root.GetComponent<controlsAI_2>();
		// The candy torso is 3 high with its centre 1.5 up, and its four textured slices have
		// their centres from -1.125 to 1.125.
		GameObject torso = Tagged(At(Make("torso", root.transform, typeof(BoxCollider), typeof(Rigidbody)), 0, 1.5f, 0), "AI_torso");
		torso.GetComponent<BoxCollider>().size = new Vector3(1.2f, 3, 1.2f);
		ai.torso = torso;
		for (int i = 0; i < 4; i++) ai.mainSlices[i] = At(Make("mainSlice" + i, torso.transform, typeof(Renderer)), 0, (i + 0.5f) * 0.75f - 1.5f, 0);
		ai.glow = Make("glow", root.transform, typeof(SpriteRenderer));
		ai.emptyPrefab = empty;
		ai.particleEffectRespawnPrefab = respawn;
		ai.deathSound = Clip("candyDeath");
		ai.jumpSound = Clip("candyJump");
		ai.charSound = Clip("candySound");
		ai.textureArray = new Texture[] { new Texture("candy1"), new Texture("candy2"), new Texture("candy3") };
		// The candy's sword is built like a player's but with charType candy, and it adds the
		// sound for killing a player.
		Weapon w = Sword(root, torso, "candy", rice, allyHit);
		w.candyKilledPlayer = Clip("candyKilledPlayer");
		ai.sword = w.gameObject;
		ai.trailRenderer = w.trailObject.GetComponent<TrailRenderer>();
		return root;
	}
}
