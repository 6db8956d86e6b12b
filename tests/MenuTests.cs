/*
 * Each test calls Menu to register the scenes and load SetupMenu, then presses toggles and buttons
 * directly and checks the shared static settings.selections, the main camera's rect and which
 * named objects are active. EngineTest's constructor resets the engine and clears the selections,
 * so the menu's start-up code builds them from scratch in every test. Some objects outlive a scene
 * load, such as the selections and the menu music player, and several tests reload a scene to
 * check that state carries over. Ticks move frame-driven behaviour forward: the splash timer,
 * transitions and the start button's colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The SetupMenu and LevelsMenu scenes of the example, driven as the engine and the UI would.
public class MenuTests : EngineTest {
	/// <summary>
	/// The single tick after loading lets the scene's objects run before the test reads them;
	/// assertions such as a non-null settings.selections depend on it.
	/// </summary>
	static void Menu() {
		Scenes.Register();
		Host.LoadScene("SetupMenu");
		Host.Tick();
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this throws on an inactive or missing name;
	/// tests that expect an object to be hidden check GameObject.Find for null instead.
	/// </summary>
	static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Each component is compared within 0.001. The expected values fit a 1.6 aspect: at 1024x768
	/// the ratio is about 1.333, so the height is 1.333/1.6 ≈ 0.8333 and y is (1 − 0.8333)/2 ≈
	/// 0.0833.
	/// </summary>
	static void AssertRect(float x, float y, float width, float height) {
		Rect r = Camera.main.rect;
		Assert.Equal(new float[] { x, y, width, height }, new float[] { r.x, r.y, r.width, r.height }, (a, b) => System.Math.Abs(a - b) < 0.001f);
	}

	/// <summary>
	/// The splash counts as hidden whether its object is gone or only its Image is disabled.
	/// </summary>
	static bool Splash() {
		GameObject g = GameObject.Find("SplashScreen");
		return g != null && g.GetComponent<Image>().enabled;
	}

	/// <summary>
	/// Assert.Same checks that the very same sprite objects are used, not just equal ones.
	/// </summary>
	static void AssertIcons(teamToggle t, Sprite one, Sprite two, Sprite three) {
		Assert.Same(one, t.teamSymbol1.GetComponent<Image>().sprite);
		Assert.Same(two, t.teamSymbol2.GetComponent<Image>().sprite);
		Assert.Same(three, t.teamSymbol3.GetComponent<Image>().sprite);
	}

	/// <summary>
	/// The splash shows for exactly 150 ticks: it is still visible after 149 and gone on the next
	/// one.
	/// </summary>
	[Fact]
	public void StartUpMakesSelectionsDefaultLevelOneMusicLetterboxAndTimedSplash() {
		Host.SetScreen(1024, 768);
		Menu();
		Assert.NotNull(settings.selections);
		Assert.Same(Resources.Load("duel_level_2"), settings.selections.level);
		Assert.Single(GameObject.FindGameObjectsWithTag("menuMusicPlayer"));
		AssertRect(0, 0.0833f, 1, 0.8333f);
		Assert.True(Splash());
		Host.Tick(149);
		Assert.True(Splash());
		Host.Tick();
		Assert.False(Splash());
	}

	// Reopening keeps the selections and the one music player, sets the new mode's level, fits a wide screen,
	// and skips the splash once the level screen was visited.
	[Fact]
	public void ReopenedMenuKeepsSelectionsAndMusicAndSkipsSplashAfterLevels() {
		Menu();
		settings.Selections s = settings.selections;
		GameObject music = GameObject.FindGameObjectWithTag("menuMusicPlayer");
		s.gameMode = "candy";
		Host.SetScreen(1920, 1080);
		Host.LoadScene("SetupMenu");
		Host.Tick();
		// Assert.Same shows the reload kept the same selections object rather than making a new
		// one.
		Assert.Same(s, settings.selections);
		Assert.Same(Resources.Load("candy_level_1"), s.level);
		// Assert.Single returns the only music player, and Assert.Same proves it is the one from
		// the first load, so the reload added no duplicate.
		Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("menuMusicPlayer")));
		AssertRect(0.05f, 0, 0.9f, 1);
		// The splash still shows here because LevelsMenu has not been visited yet; after that
		// visit the reload below skips it.
		Assert.True(Splash());
		Host.LoadScene("LevelsMenu");
		Host.Tick();
		Host.LoadScene("SetupMenu");
		Host.Tick();
		Assert.False(Splash());
	}

	[Fact]
	public void SushiPressSelectsClaimsCornerFreesAndReopenRestores() {
		Menu();
		MenuScreenSetup menu = Camera.main.GetComponent<MenuScreenSetup>();
		toggleSushi p1 = Get<toggleSushi>("P1sushi"), p2 = Get<toggleSushi>("P2sushi");
		Assert.Equal(p2.color, p2.GetComponent<Image>().color);
		// The first claim takes the left-down corner, so the selections store player 2 there; P1
		// then gets right-down.
		p2.Toggle();
		Assert.True(settings.selections.P2selected);
		Assert.Equal(Color.white, p2.GetComponent<Image>().color);
		Assert.Same(menu.char2sound, p2.audio.clip);
		Assert.True(p2.audio.isPlaying);
		Assert.Equal(2, settings.selections.leftDownCorner);
		Assert.True(p2.screenCornerIndicators[0].activeSelf);
		p1.Toggle();
		Assert.Equal(1, settings.selections.rightDownCorner);
		Assert.True(p1.screenCornerIndicators[1].activeSelf);
		p2.Toggle();
		Assert.False(settings.selections.P2selected);
		Assert.Equal(p2.color, p2.GetComponent<Image>().color);
		Assert.Same(menu.clickSound, p2.audio.clip);
		// Releasing a corner writes 5 into it, the value the tests use to mean it is free.
		Assert.Equal(5, settings.selections.leftDownCorner);
		Assert.False(p2.screenCornerIndicators[0].activeSelf);
		Host.LoadScene("SetupMenu");
		Host.Tick();
		p1 = Get<toggleSushi>("P1sushi");
		Assert.Equal(Color.white, p1.GetComponent<Image>().color);
		// cornerSelected counts from 1 in the order left-down, right-down, left-up, right-up, so 2
		// is right-down and matches indicator index 1.
		Assert.Equal(2, p1.cornerSelected);
		Assert.True(p1.screenCornerIndicators[1].activeSelf);
		Assert.False(p1.screenCornerIndicators[0].activeSelf);
		Assert.Equal(Get<toggleSushi>("P2sushi").color, Get<Image>("P2sushi").color);
	}

	// Corners go left-down, right-down, left-up, right-up; a freed corner is the first one claimed again.
	[Fact]
	public void CornersAreClaimedInOrderAndFreedOnesReclaimedFirst() {
		Menu();
		toggleSushi[] p = new toggleSushi[5];
		for (int i = 1; i <= 4; i++) {
			p[i] = Get<toggleSushi>("P" + i + "sushi");
			p[i].Toggle();
			// Claims run in corner order, so player i gets corner i.
			Assert.Equal(i, p[i].cornerSelected);
		}
		settings.Selections s = settings.selections;
		Assert.Equal(new int[] { 1, 2, 3, 4 }, new int[] { s.leftDownCorner, s.rightDownCorner, s.leftUpCorner, s.rightUpCorner });
		p[4].Toggle();
		p[1].Toggle();
		Assert.Equal(new int[] { 5, 5 }, new int[] { s.leftDownCorner, s.rightUpCorner });
		// P4 had right-up, but the first free corner in order is now left-down, so that is the one
		// it reclaims.
		p[4].Toggle();
		Assert.Equal(4, s.leftDownCorner);
		Assert.True(p[4].screenCornerIndicators[0].activeSelf);
		Assert.False(p[4].screenCornerIndicators[3].activeSelf);
	}

	[Fact]
	public void ModeToggleCyclesModesForcesTeamsInSoccerAndKingAndLabelFollows() {
		Menu();
		modeToggle duel = Get<modeToggle>("duel");
		Image teams = duel.teams.GetComponent<Image>(), button = duel.teams.transform.Find("Button").GetComponent<Image>();
		Assert.Null(GameObject.Find("soccer"));
		Assert.Equal("DUEL", Get<Text>("GameModeText").text);
		string[] modes = { "soccer", "candy", "king", "duel" };
		string[] labels = { "SOCCER", "AI CANDY", "KING OF THE HILL", "DUEL" };
		modeToggle current = duel;
		// The buttons cycle duel, soccer, candy, king and back to duel. Each press hides the
		// current button, and the next is found by mode name after the tick. Soccer and king (even
		// i) grey the teams control and force "teams".
		for (int i = 0; i < 4; i++) {
			current.Toggle();
			Host.Tick();
			Assert.Equal(modes[i], settings.selections.gameMode);
			Assert.False(current.gameObject.activeSelf);
			current = Get<modeToggle>(modes[i]);
			Assert.Equal(labels[i], Get<Text>("GameModeText").text);
			Color expected = i % 2 == 0 ? duel.teamsDisabled : Color.white;
			Assert.Equal(expected, teams.color);
			Assert.Equal(expected, button.color);
			if (i % 2 == 0) {
				Assert.Equal("teams", settings.selections.teams);
				Assert.True(duel.teams.activeSelf);
				Assert.False(duel.noTeams.activeSelf);
			}
		}
	}

	[Fact]
	public void TeamToggleFlipsIconsLabelAndGlowAndIsLockedWhileGreyed() {
		Menu();
		teamToggle noTeams = Get<teamToggle>("noTeams");
		teamToggle teams = noTeams.teams.GetComponent<teamToggle>();
		Image glow = Get<Image>("MainMenuGlows");
		AssertIcons(noTeams, noTeams.enemyIcon, noTeams.enemyIcon, noTeams.enemyIcon);
		Assert.False(glow.enabled);
		noTeams.Toggle();
		Host.Tick();
		Assert.Equal("teams", settings.selections.teams);
		Assert.True(teams.gameObject.activeSelf);
		Assert.False(noTeams.gameObject.activeSelf);
		AssertIcons(noTeams, noTeams.teamIcon, noTeams.enemyIcon, noTeams.teamIcon);
		Assert.Equal("TEAMS", Get<Text>("TeamModeText").text);
		Assert.True(glow.enabled);
		teams.Toggle();
		Host.Tick();
		Assert.Equal("noTeams", settings.selections.teams);
		Assert.True(noTeams.gameObject.activeSelf);
		AssertIcons(noTeams, noTeams.enemyIcon, noTeams.enemyIcon, noTeams.enemyIcon);
		Assert.Equal("NO TEAMS", Get<Text>("TeamModeText").text);
		Assert.False(glow.enabled);
		// Switching duel to soccer forces teams and greys the control, so the teams press that
		// follows is ignored and the mode stays "teams".
		Get<modeToggle>("duel").Toggle();
		teams.Toggle();
		Host.Tick();
		Assert.Equal("teams", settings.selections.teams);
		Assert.True(teams.gameObject.activeSelf);
		Assert.True(glow.enabled);
	}

	// Reopening in king with teams: only the king button, the teams button shown, greyed and locked, team icons.
	[Fact]
	public void ReopenedMenuInKingShowsKingAndLockedTeams() {
		Menu();
		// Changing the selections before the reload makes the menu rebuild from them: only the
		// king button and a locked teams button appear.
		settings.selections.gameMode = "king";
		settings.selections.teams = "teams";
		Host.LoadScene("SetupMenu");
		Host.Tick();
		Assert.Null(GameObject.Find("duel"));
		modeToggle king = Get<modeToggle>("king");
		Assert.Null(GameObject.Find("noTeams"));
		teamToggle teams = Get<teamToggle>("teams");
		Assert.Equal(king.teamsDisabled, teams.GetComponent<Image>().color);
		Assert.Equal(king.teamsDisabled, teams.transform.Find("Button").GetComponent<Image>().color);
		AssertIcons(teams, teams.teamIcon, teams.enemyIcon, teams.teamIcon);
		teams.Toggle();
		Assert.Equal("teams", settings.selections.teams);
	}

	[Fact]
	public void BeltPressesFromWhiteGiveGoalLimitsThreeFourFive() {
		Menu();
		scoreToggle white = Get<scoreToggle>("white");
		Assert.False(white.green.activeSelf);
		// Each press advances the belt and hides the pressed button: white gives goal limit 3 from
		// green, green gives 4 from yellow, and yellow gives 5, bringing back white as the start
		// belt.
		white.Toggle();
		Assert.Equal(3, settings.selections.goalLimit);
		Assert.Equal(Color.green, settings.selections.startBelt);
		Assert.True(white.green.activeSelf);
		Assert.False(white.gameObject.activeSelf);
		white.green.GetComponent<scoreToggle>().Toggle();
		Assert.Equal(4, settings.selections.goalLimit);
		Assert.Equal(Color.yellow, settings.selections.startBelt);
		white.yellow.GetComponent<scoreToggle>().Toggle();
		Assert.Equal(5, settings.selections.goalLimit);
		Assert.Equal("white", settings.selections.startBeltStr);
		Assert.True(white.gameObject.activeSelf);
	}

	[Fact]
	public void StartWhiteWithTwoPlayersPlaysTransitionToLevelsMenuThatDropsMusicWhenLeft() {
		Menu();
		startButton start = Get<startButton>("startButton");
		Image image = start.GetComponent<Image>();
		Transition transition = start.transition.GetComponent<Transition>();
		GameObject music = GameObject.FindGameObjectWithTag("menuMusicPlayer");
		Assert.Equal(start.disabledColor, image.color);
		// With no players selected the button stays in its disabled colour and the press triggers
		// no transition.
		start.Pressed();
		Assert.False(transition.triggered);
		Get<toggleSushi>("P1sushi").Toggle();
		Get<toggleSushi>("P2sushi").Toggle();
		// The tick is needed for the button to turn white after both players are selected.
		Host.Tick();
		Assert.Equal(Color.white, image.color);
		start.Pressed();
		Assert.True(transition.triggered);
		Assert.True(transition.renderer.enabled);
		Assert.Equal(-15, transition.transform.position.z);
		Assert.True(transition.audio.isPlaying);
		Host.Tick(40);
		Assert.Equal(0, Application.loadedLevel);
		// After the transition starts, LevelsMenu (scene index 1) is expected to load within 1 to
		// 20 more ticks.
		Assert.InRange(Program.TickUntil(1), 1, 20);
		Assert.True(music);
		GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>().GoToScene("s1");
		Program.TickUntil(2);
		// The music player, kept alive through the menus, is destroyed once the match scene loads.
		Assert.False(music);
	}

	// One player is enough for candy; duel, soccer and king need two, and not both of one team under teams.
	[Fact]
	public void StartButtonCountsPlayersAndTeams() {
		Menu();
		Image image = Get<Image>("startButton");
		settings.Selections s = settings.selections;
		// Each case gives mode, team setting, selected player digits and whether the button should
		// be enabled. Under teams P1 with P3 and P2 with P4 are mates, so "13" and "24" fail while
		// "12" and "134" pass; candy needs only one player.
		object[][] cases = {
			new object[] { "candy", "noTeams", "", false }, new object[] { "candy", "noTeams", "1", true },
			new object[] { "king", "noTeams", "1", false }, new object[] { "duel", "noTeams", "13", true },
			new object[] { "duel", "teams", "13", false }, new object[] { "soccer", "teams", "24", false },
			new object[] { "king", "teams", "12", true }, new object[] { "king", "teams", "134", true },
		};
		foreach (object[] c in cases) {
			s.gameMode = (string)c[0];
			s.teams = (string)c[1];
			string players = (string)c[2];
			s.P1selected = players.Contains("1");
			s.P2selected = players.Contains("2");
			s.P3selected = players.Contains("3");
			s.P4selected = players.Contains("4");
			// The tick lets the start button recompute its colour from the changed selections.
			Host.Tick();
			Assert.True((bool)c[3] == (image.color == Color.white), string.Join(" ", c));
		}
	}

	[Fact]
	public void FullScreenFlipsEachPressAndCreditsShowOnDownHideOnUp() {
		Menu();
		GameObject full = GameObject.Find("FullScreenButton");
		// Every ButtonUp flips full screen, so two presses return to windowed.
		full.SendMessage("ButtonUp");
		Assert.True(Screen.fullScreen);
		full.SendMessage("ButtonUp");
		Assert.False(Screen.fullScreen);
		CreditsLogic credits = Get<CreditsLogic>("CreditsButton");
		credits.gameObject.SendMessage("Down");
		Assert.True(credits.credits.enabled && credits.creditTexts.enabled);
		credits.gameObject.SendMessage("Up");
		Assert.False(credits.credits.enabled || credits.creditTexts.enabled);
	}

	[Fact]
	public void LevelsMenuShowsModesLevelsStoresPressedLevelAndGoesBack() {
		Menu();
		settings.selections.gameMode = "king";
		Host.LoadScene("LevelsMenu");
		Host.Tick(2);
		Assert.True(settings.selections.visitedLevelSelection);
		Assert.NotNull(GameObject.Find("kingLevels"));
		Assert.Null(GameObject.Find("duelLevels") ?? GameObject.Find("soccerLevels") ?? GameObject.Find("candyLevels"));
		Get<SelectLevel>("kingLevelButton").Pressed();
		Assert.Same(Resources.Load("king_level_1"), settings.selections.level);
		// Pressing an active level button stores its prefab and starts a transition that loads the
		// match scene (index 2) within 40 to 60 ticks.
		Assert.InRange(Program.TickUntil(2), 40, 60);
		Host.LoadScene("LevelsMenu");
		Host.Tick();
		Get<BackButton>("BackButton").Pressed();
		Host.Tick();
		Assert.Equal(0, Application.loadedLevel);
	}

	// Duel, soccer and candy each show only their group; a greyed level button stores its level but stays.
	[Fact]
	public void LevelGroupsFollowModeAndGreyButtonOnlyStoresLevel() {
		Menu();
		string[] modes = { "duel", "soccer", "candy" };
		foreach (string mode in modes) {
			settings.selections.gameMode = mode;
			Host.LoadScene("LevelsMenu");
			Host.Tick();
			// Only the level group for the selected mode exists; the other three are absent.
			foreach (string other in new string[] { "duel", "soccer", "candy", "king" }) Assert.Equal(other == mode, GameObject.Find(other + "Levels") != null);
		}
		// Clearing the level first shows that the greyed button's press is what stores candy's
		// prefab.
		settings.selections.level = null;
		SelectLevel candy = Get<SelectLevel>("candyLevelButton");
		candy.GetComponent<Image>().color = Color.grey;
		candy.Pressed();
		Assert.Same(candy.levelPrefab, settings.selections.level);
		Assert.False(candy.transition.GetComponent<Transition>().triggered);
		Host.Tick(60);
		// Sixty ticks after the press the scene is still LevelsMenu, so the greyed button starts
		// no load.
		Assert.Equal(1, Application.loadedLevel);
	}
}
