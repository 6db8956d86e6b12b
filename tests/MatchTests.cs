using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The match (s1).
public class MatchTests : EngineTest {
	static readonly Vector3 chest = new Vector3(0, 1.6f, 0);
	static readonly Vector3 feet = new Vector3(0, -1.2f, 0);

	public MatchTests() {
		Scenes.Register();
	}

	// Loads s1, the players claiming corners in that order as toggleSushi would.
	static CameraSetup Open(string mode, string teams, params int[] players) {
		settings.Selections s = settings.selections = new settings.Selections();
		s.gameMode = mode;
		s.teams = teams;
		s.level = Resources.Load(mode + (mode == "duel" ? "_level_2" : "_level_1")) as GameObject;
		string[] corners = { "leftDown", "rightDown", "leftUp", "rightUp" };
		for (int i = 0; i < players.Length; i++) {
			s.GetType().GetField("P" + players[i] + "selected").SetValue(s, true);
			s.GetType().GetField(corners[i] + "Corner").SetValue(s, players[i]);
		}
		Host.LoadScene("s1");
		Host.Tick();
		return Camera.main.GetComponent<CameraSetup>();
	}

	static void Close(KeyCode key = KeyCode.Space) {
		Host.Press(key);
		Host.Tick();
		Host.Release(key);
		Host.Tick();
	}

	static CameraSetup Play(string mode, string teams, params int[] players) {
		CameraSetup setup = Open(mode, teams, players);
		Close();
		return setup;
	}

	static Controls5_twoButtonTest C(GameObject player) {
		return player.GetComponent<Controls5_twoButtonTest>();
	}

	static bool Near(Vector3 a, Vector3 b) {
		return (a - b).magnitude < 0.01f;
	}

	// The spinning sword enters a trigger at the point, then is back at rest: one new hit.
	static void Hit(GameObject sword, Vector3 at, float spin = 10) {
		Vector3 rest = sword.transform.localPosition;
		sword.rigidbody.angularVelocity = new Vector3(0, 0, spin);
		sword.transform.position = at;
		Host.Tick();
		sword.transform.localPosition = rest;
		sword.rigidbody.angularVelocity = Vector3.zero;
		Host.Tick();
	}

	static string Fit(CameraSetup setup) {
		Rect r = setup.GetComponent<Camera>().rect;
		return string.Format(CultureInfo.InvariantCulture, "{0:F3} {1:F3} {2:F3} {3:F3}", r.x, r.y, r.width, r.height);
	}

	// Untagged objects so named: effects, and cut parts ("empty") until they are flying pieces.
	static int Count(string name) {
		return new List<GameObject>(GameObject.FindGameObjectsWithTag("Untagged")).FindAll(g => g.name == name).Count;
	}

	static Vector3 Marker(Controls5_twoButtonTest c, Transform beltGm) {
		return beltGm.position + new Vector3(c.markerX, c.markerY, 0);
	}

	// The level, its spawn points and the camera fitted at load; a key closes the tutorial and spawns the players.
	[Fact]
	public void AKeyClosesTheTutorialAndSpawnsThePlayersOnTheirCorners() {
		Host.SetScreen(1600, 800);
		CameraSetup setup = Open("duel", "noTeams", 1, 2, 3, 4);
		Assert.Equal(new Vector3(0, 0, 90), GameObject.Find("duel_level_2").transform.position);
		List<GameObject> points = GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().spawnPoints;
		Assert.Equal(new[] { "P1spawn", "P2spawn", "P3spawn", "P4spawn" }, points.ConvertAll(p => p.name));
		Assert.Equal("0.100 0.000 0.800 1.000", Fit(setup));
		Assert.True(GameObject.Find("duelAnimation"));
		Assert.Null(GameObject.Find("soccerAnimation"));
		Assert.Null(setup.P1);
		Close();
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.False(Screen.showCursor);
		GameObject[] players = { setup.P1, setup.P2, setup.P3, setup.P4 };
		Assert.Equal(players, new[] { setup.leftDownCorner, setup.rightDownCorner, setup.leftUpCorner, setup.rightUpCorner });
		List<Vector3> free = points.ConvertAll(p => p.transform.position);
		foreach (GameObject p in players) Assert.True(free.Remove(p.transform.position));
		Assert.True(setup.P3button.activeSelf);
		Assert.Equal(setup.p3Spr, setup.P3button.GetComponent<UnityEngine.UI.Image>().sprite);
		Assert.StartsWith("gong", setup.audio.clip.name);
		Assert.True(setup.audio.isPlaying);
		Assert.False(setup.bg.isPlaying);
		Assert.False(setup.leftRotator.activeSelf);
	}

	// Soccer and king: their tutorial, fixed points, crowd and wuwuzela; soccer frees its ball. Letterboxed.
	[Fact]
	public void SoccerAndKingSpawnOnFixedPointsToTheCrowd() {
		Host.SetScreen(1000, 1000);
		foreach (string mode in new[] { "soccer", "king" }) {
			CameraSetup setup = Open(mode, "teams", 2, 1);
			Assert.Equal("0.000 0.188 1.000 0.625", Fit(setup));
			Assert.True(GameObject.Find(mode + "Animation"));
			Assert.Null(GameObject.Find("duelAnimation"));
			Assert.Equal("crowd", setup.bg.clip.name);
			Assert.True(setup.bg.isPlaying);
			Close();
			Assert.Equal(setup.spawnPoints[0].transform.position, setup.P1.transform.position);
			Assert.Equal(setup.spawnPoints[1].transform.position, setup.P2.transform.position);
			Assert.Equal("wuwuzela", setup.audio.clip.name);
			GameObject ball = GameObject.FindGameObjectWithTag("Ball");
			Assert.Equal(mode == "soccer", ball && !ball.rigidbody.isKinematic);
		}
	}

	// Candy: two candy AIs at the AI spawners (the second 1 along x).
	[Fact]
	public void CandySpawnsTwoCandyAIs() {
		Open("candy", "noTeams", 1, 2);
		Assert.True(GameObject.Find("candyAnimation"));
		Close();
		GameObject[] ais = GameObject.FindGameObjectsWithTag("AI_feetBall");
		Assert.Equal(2, ais.Length);
		Assert.Equal(6, Mathf.Abs(ais[0].transform.position.x));
		Assert.Equal(6, Mathf.Abs(ais[1].transform.position.x - 1));
	}

	[Fact]
	public void OpenedDirectlyTheMatchDefaultsToTheDuelLevel() {
		Host.LoadScene("s1");
		Host.Tick();
		Assert.True(GameObject.Find("duel_level_2"));
	}

	// A key tap dashes and pushes the sword; P2's corner (left-down) button held squashes and turns, let go jumps.
	[Fact]
	public void KeysAndCornerButtonsDashChargeAndJump() {
		CameraSetup setup = Play("duel", "noTeams", 2, 1);
		Controls5_twoButtonTest p1 = C(setup.P1), p2 = C(setup.P2);
		Host.Press("P1left");
		Host.Tick(2);
		Host.Release("P1left");
		Host.Tick(2);
		Assert.Equal(-10, p1.rigidbody.velocity.x, 3);
		Assert.Equal(7, p1.sword.rigidbody.velocity.magnitude, 3);
		setup.P1_2pressed();
		Assert.True(setup.leftDarkP2.enabled);
		Host.Tick(12);
		Assert.True(p2.transform.localScale.y < 0.9f);
		Assert.True(p2.rigidbody.angularVelocity.z < 0);
		setup.P1_2notpressed();
		Assert.False(setup.leftDarkP2.enabled);
		Host.Tick();
		Assert.True(p2.rigidbody.velocity.y > 15);
		Assert.Equal(0, p2.rigidbody.velocity.x);
		Assert.Equal(1, p2.transform.localScale.y);
	}

	// Each torqueTimeLimit steps on the ground a tilted fighter is pushed back upright, either way.
	[Fact]
	public void UprightTorqueTurnsATiltedFighterBack() {
		CameraSetup setup = Play("duel", "noTeams", 1);
		Controls5_twoButtonTest p1 = C(setup.P1);
		foreach (float tilt in new float[] { 30, 330 }) {
			p1.transform.eulerAngles = new Vector3(0, 180, tilt);
			setup.P1_1pressed();
			p1.torqueTime = 0;
			Host.Tick();
			Assert.Equal(tilt < 180, p1.rigidbody.angularVelocity.z > 0);
			Assert.Equal(20, p1.torqueTime);
			setup.P1_1notpressed();
			Host.Tick();
		}
	}

	// The ground ray reaches 1.4 down; in the air a tap pushes the sword without a dash and a charged release no jump.
	[Fact]
	public void TheGroundCheckGatesTheDashAndTheJump() {
		CameraSetup setup = Play("duel", "noTeams", 1);
		Controls5_twoButtonTest p1 = C(setup.P1);
		p1.transform.position += Vector3.up * 0.35f;
		Host.Tick();
		Assert.True(p1.grounded);
		Assert.Equal(8, p1.torso.rigidbody.angularDrag);
		p1.transform.position += Vector3.up * 0.1f;
		Host.Tick();
		Assert.False(p1.grounded);
		Assert.Equal(0, p1.torso.rigidbody.angularDrag);
		setup.P1_1pressed();
		Host.Tick();
		setup.P1_1notpressed();
		Host.Tick();
		Assert.Equal(7, p1.sword.rigidbody.velocity.magnitude, 3);
		setup.P1_2pressed();
		Host.Tick(12);
		setup.P1_2notpressed();
		Host.Tick();
		Assert.Equal(Vector3.zero, p1.rigidbody.velocity);
	}

	// In duel a sword on another torso knocks it back, cuts it and ranks its owner up.
	[Fact]
	public void ASwordOnATorsoInDuelCutsAndRanksUp() {
		CameraSetup setup = Play("duel", "noTeams", 1, 2);
		GameObject p1 = setup.P1, p2 = setup.P2;
		p1.transform.position = new Vector3(-9, 1, 90);
		p2.transform.position = new Vector3(0, 1, 90);
		Hit(C(p1).sword, p2.transform.position + chest);
		Assert.True(p2.rigidbody.isKinematic);
		Assert.Equal(1000, p2.transform.position.x);
		Assert.True(C(p2).torso.rigidbody.velocity.x > 0);
		Assert.True(GameObject.Find("riceEffect"));
		Assert.Equal(Color.yellow, C(p1).belt.material.color);
	}

	// Teams pair P1 with the P3 slot, P2 with P4: a mate gets the ally effect only, on torso or feet; foes are cut.
	[Fact]
	public void UnderTeamsASwordSparesTheTeammate() {
		CameraSetup setup = Play("duel", "teams", 1, 2, 3, 4);
		GameObject[] p = { setup.P1, setup.P2, setup.P3, setup.P4 };
		int[] mate = { 2, 3, 0, 1 };
		int[] foe = { 1, 0, 3, 2 };
		Vector3 spot = new Vector3(0, 1, 90);
		for (int i = 0; i < 4; i++) {
			GameObject target = p[mate[i]];
			Vector3 home = target.transform.position;
			target.transform.position = spot;
			Hit(C(p[i]).sword, spot + (i % 2 == 0 ? chest : feet));
			Assert.False(target.rigidbody.isKinematic);
			target.transform.position = home;
		}
		Assert.True(GameObject.Find("allyHitEffect"));
		Assert.Null(GameObject.Find("riceEffect"));
		Assert.Equal(Color.white, C(p[0]).belt.material.color);
		for (int i = 0; i < 4; i++) {
			p[foe[i]].transform.position = spot;
			Hit(C(p[i]).sword, spot + (i % 2 == 1 ? chest : feet));
			Assert.True(p[foe[i]].rigidbody.isKinematic);
		}
		foreach (GameObject g in p) Assert.Equal(Color.green, C(g).belt.material.color);
	}

	// Soccer: torso, feet and ball knocked back, nothing cut, every bat sound played (the pick skipped the last); hit face.
	[Fact]
	public void InSoccerHitsKnockBackWithEveryBatSound() {
		CameraSetup setup = Play("soccer", "teams", 1, 2);
		GameObject p2 = setup.P2, sword = C(setup.P1).sword;
		GameObject ball = GameObject.FindGameObjectWithTag("Ball");
		Rigidbody[] bodies = { C(p2).torso.rigidbody, p2.rigidbody, ball.rigidbody };
		Vector3[] spots = { p2.transform.position + chest, p2.transform.position + feet, ball.transform.position };
		for (int t = 0; t < 3; t++) {
			Vector3 before = bodies[t].velocity;
			HashSet<string> played = new HashSet<string>();
			for (int i = 0; i < 40; i++) {
				Hit(sword, spots[t]);
				played.Add(sword.audio.clip.name);
			}
			Assert.Equal(setup.batSounds.Length, played.Count);
			Assert.NotEqual(before, bodies[t].velocity);
		}
		Assert.False(p2.rigidbody.isKinematic);
		Renderer face = ball.GetComponent<RestoreBall>().ballFace;
		Host.Tick(50);
		Hit(sword, spots[2]);
		Assert.Equal("ballHitFace", face.material.mainTexture.name);
		Host.Tick(51);
		Assert.Equal("ballNormalFace", face.material.mainTexture.name);
	}

	// A player cuts candy AIs (torso, feet) and ranks up; a candy that cuts a player plays its kill sound.
	[Fact]
	public void SwordHitsOnCandyAIs() {
		CameraSetup setup = Play("candy", "noTeams", 1);
		GameObject p1 = setup.P1;
		p1.transform.position = new Vector3(0, 1, 90);
		GameObject[] ais = GameObject.FindGameObjectsWithTag("AI_feetBall");
		Hit(C(p1).sword, ais[0].transform.position + new Vector3(0, 1.8f, 0));
		Assert.True(ais[0].rigidbody.isKinematic);
		Hit(C(p1).sword, ais[1].transform.position + feet);
		Assert.True(ais[1].rigidbody.isKinematic);
		Assert.Equal(Color.green, C(p1).belt.material.color);
		GameObject candySword = ais[0].GetComponent<controlsAI_2>().sword;
		Hit(candySword, p1.transform.position + chest);
		Assert.True(p1.rigidbody.isKinematic);
		Assert.Equal("candyKilledPlayer", candySword.audio.clip.name);
	}

	// Tupperware (clang), hanging ball (crunch) knocked back, flying piece destroyed; a slow sword does nothing.
	[Fact]
	public void SwordHitsOnLevelObjects() {
		CameraSetup setup = Play("candy", "noTeams", 1);
		GameObject sword = C(setup.P1).sword;
		GameObject tupperware = GameObject.FindGameObjectWithTag("Tupperware");
		GameObject strawberry = GameObject.FindGameObjectWithTag("hangingBall");
		GameObject piece = new GameObject("piece");
		piece.tag = "flyingPiece";
		piece.AddComponent<BoxCollider>();
		piece.transform.position = new Vector3(20, 20, 90);
		Hit(sword, piece.transform.position, 6);
		Assert.True(piece);
		Hit(sword, tupperware.transform.position);
		Assert.Equal("clang", sword.audio.clip.name);
		Assert.NotEqual(Vector3.zero, tupperware.rigidbody.velocity);
		Hit(sword, strawberry.transform.position);
		Assert.Equal("crunch", sword.audio.clip.name);
		Assert.NotEqual(Vector3.zero, strawberry.rigidbody.velocity);
		Hit(sword, piece.transform.position);
		Assert.False(piece);
	}

	// A kill drops two parts, flying pieces at 60 steps, gone at 120; 3 s on, back at the point farthest off.
	[Fact]
	public void AKillRespawnsThreeSecondsLaterAtTheFarthestPoint() {
		CameraSetup setup = Play("duel", "noTeams", 1, 2);
		Controls5_twoButtonTest p2 = C(setup.P2);
		setup.P1.transform.position = new Vector3(-9, 1, 90);
		Vector3 at = p2.transform.position;
		Assert.True(p2.DoDamage(at + new Vector3(0, 2.6f, 0)));
		Assert.Equal(2, Count("empty"));
		Assert.True(p2.rigidbody.isKinematic);
		Assert.Equal(at.x + 1000, p2.transform.position.x);
		Assert.False(p2.trailRenderer.enabled);
		Host.Tick(59);
		Assert.Equal(2, Count("empty"));
		Host.Tick();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("flyingPiece").Length);
		Host.Tick(60);
		Assert.Empty(GameObject.FindGameObjectsWithTag("flyingPiece"));
		Host.Tick(28);
		Assert.True(p2.rigidbody.isKinematic);
		Host.Tick(4);
		Assert.False(p2.rigidbody.isKinematic);
		Assert.True(p2.trailRenderer.enabled);
		Assert.Equal(new Vector3(9, 1, 90), p2.transform.position);
		Assert.Equal("respawn", p2.audio.clip.name);
		Assert.True(GameObject.Find("respawnEffect"));
	}

	// Bands of 1.125: 4.5 out of reach; band 3 cuts the legs once (collider reshaped); 0 kills in one part, 2 in two.
	[Fact]
	public void DoDamageBands() {
		CameraSetup setup = Play("duel", "noTeams", 1);
		Controls5_twoButtonTest p1 = C(setup.P1);
		BoxCollider box = p1.torso.GetComponent<BoxCollider>();
		Vector3 size = box.size;
		Assert.False(p1.DoDamage(p1.transform.position + new Vector3(0, 4.6f, 0)));
		Assert.Equal(0, Count("empty"));
		for (int i = 0; i < 2; i++) {
			p1.audio.clip = null;
			Assert.False(p1.DoDamage(p1.transform.position + new Vector3(0, 3.5f, 0)));
			Assert.Equal(1, Count("leftSlice3"));
		}
		Assert.Null(p1.audio.clip);
		Assert.False(p1.leftSlices[3].activeSelf || p1.rightSlices[3].activeSelf);
		Assert.Equal(new Vector3(0, 0, 0.26f), box.center);
		Assert.Equal(new Vector3(size.x, size.y, 2.17f), box.size);
		Assert.False(p1.rigidbody.isKinematic);
		foreach (float d in new float[] { 0.5f, 2.6f }) {
			int before = Count("empty");
			Assert.True(p1.DoDamage(p1.transform.position + new Vector3(0, d, 0)));
			Assert.Equal(d < 1.125f ? 1 : 2, Count("empty") - before);
			p1.Die();
		}
		Assert.True(p1.leftSlices[3].activeSelf);
		Assert.Equal(size, box.size);
	}

	// In soccer OutOfView and DeactiveForRespawn (out of play first) bring the player back to its start 3 s later.
	[Fact]
	public void OutOfViewInSoccerRespawnsAtTheStartPoint() {
		CameraSetup setup = Play("soccer", "teams", 1, 2);
		Controls5_twoButtonTest p1 = C(setup.P1);
		Vector3 start = p1.transform.position;
		p1.transform.position = new Vector3(3, 5, 90);
		p1.OutOfView();
		Assert.Equal("outOfView", p1.audio.clip.name);
		Host.Tick(152);
		Assert.Equal(start, p1.transform.position);
		p1.transform.position = new Vector3(3, 5, 90);
		p1.DeactiveForRespawn();
		Assert.True(p1.rigidbody.isKinematic);
		Assert.Equal(1003, p1.transform.position.x);
		Assert.Equal("outOfView", p1.audio.clip.name);
		Host.Tick(152);
		Assert.Equal(start, p1.transform.position);
		Assert.False(p1.rigidbody.isKinematic);
	}

	// The marker starts on the start belt's column; a kill at red turns black and ends the match: players and buttons hidden, win and lose panels.
	[Fact]
	public void AKillAtRedEndsTheMatch() {
		CameraSetup setup = Open("duel", "noTeams", 1, 2);
		settings.selections.startBelt = Color.green;
		Close();
		GameObject p1 = setup.P1, p2 = setup.P2;
		Assert.True(Near(Marker(C(p1), setup.greenBeltGm), C(p1).marker.transform.position));
		C(p1).belt.material.color = Color.red;
		p1.transform.position = new Vector3(-9, 1, 90);
		p2.transform.position = new Vector3(0, 1, 90);
		Hit(C(p1).sword, p2.transform.position + chest);
		Assert.Equal(Color.black, C(p1).belt.material.color);
		Assert.True(Near(Marker(C(p1), setup.blackBeltGm), C(p1).marker.transform.position));
		Assert.True(setup.endScreen.activeSelf);
		Assert.False(p1.activeSelf || p2.activeSelf || setup.P1button.activeSelf || setup.P2button.activeSelf);
		Assert.True(GameObject.Find("P1wins") && GameObject.Find("P2loses"));
		Assert.False(GameObject.Find("P1loses") || GameObject.Find("P2wins"));
		Assert.True(Screen.showCursor);
	}

	// One belt up or down with marker and effect, the mate (P3 slot) along; the mate's black ends it, panels apart.
	[Fact]
	public void RanksStepOneBeltWithTheTeammate() {
		CameraSetup setup = Play("duel", "teams", 1, 2, 3, 4);
		Controls5_twoButtonTest p1 = C(setup.P1), p3 = C(setup.P3);
		Transform[] gms = { setup.whiteBeltGm, setup.yellowBeltGm, setup.greenBeltGm, setup.blueBeltGm, setup.redBeltGm };
		Color[] colors = { Color.white, Color.yellow, Color.green, Color.blue, Color.red };
		string[] names = { "white", "yellow", "green", "blue", "red" };
		for (int step = 1; step < 9; step++) {
			int i = step < 5 ? step : 8 - step;
			if (step < 5) p1.AdvanceRank();
			else p3.DemoteRank();
			foreach (Controls5_twoButtonTest c in new[] { p1, p3 }) {
				Assert.Equal(colors[i], c.belt.material.color);
				Assert.True(Near(Marker(c, gms[i]), c.marker.transform.position));
			}
			Assert.Equal(2, Count(names[i] + "BeltEffect"));
			Host.Tick(40);
		}
		p3.DemoteRank();
		Assert.Equal(Color.white, p1.belt.material.color);
		Assert.Null(GameObject.Find("whiteBeltEffect"));
		Assert.Equal(Color.white, C(setup.P2).belt.material.color);
		p1.belt.material.color = p3.belt.material.color = Color.red;
		p3.AdvanceRank();
		Assert.Equal(Color.black, p1.belt.material.color);
		Assert.True(setup.endScreen.activeSelf);
		SetupEnd end = setup.endScreen.GetComponent<SetupEnd>();
		Assert.True(end.P1wins.activeSelf && end.P3wins.activeSelf && end.P2loses.activeSelf && end.P4loses.activeSelf);
		Assert.Equal(2 * (Screen.width / 340), end.P1wins.transform.position.x - end.P3wins.transform.position.x);
	}

	// BulletTime slows to 0.4 and comes back; EndBulletTime ends the match after its time, or at once in a slow motion, and time then stays normal.
	[Fact]
	public void BulletTimeSlowsToFourTenthsAndComesBack() {
		CameraSetup setup = Play("duel", "noTeams", 1, 2);
		setup.BulletTime(1);
		Host.Tick(40);
		Assert.Equal(0.4, Time.timeScale, 0.021);
		Host.Tick(50);
		Assert.Equal(1, Time.timeScale, 0.021);
		Assert.Equal("", setup.bulletTimePhase);
		setup.EndBulletTime(0.5f);
		Host.Tick(20);
		Assert.True(Time.timeScale < 0.7f);
		Assert.False(setup.endScreen.activeSelf);
		Host.Tick(6);
		Assert.True(setup.endScreen.activeSelf);
		Assert.Equal(1, Time.timeScale);
		setup = Play("duel", "noTeams", 1, 2);
		setup.BulletTime(1);
		setup.EndBulletTime(5);
		Assert.True(setup.endScreen.activeSelf);
		Host.Tick(40);
		Assert.Equal(1, Time.timeScale);
	}

	// The rotators step through four angles and save the layout; the next match restores it.
	[Fact]
	public void RotatorsStepThroughFourAnglesAndTheLayoutIsRestored() {
		CameraSetup setup = Open("duel", "noTeams", 1, 2, 3, 4);
		settings.Selections s = settings.selections;
		Assert.Equal(setup.P3button.transform.localPosition, s.buttonLeftOriginalPos);
		float[] angles = { 315, 270, 0, 335 };
		float[] drops = { -20, -40, 0, 0 };
		for (int side = 0; side < 2; side++) {
			ButtonRotator r = (side == 0 ? setup.leftRotator : setup.rightRotator).GetComponent<ButtonRotator>();
			Vector3 origin = side == 0 ? s.buttonLeftOriginalPos : s.buttonRightOriginalPos;
			for (int i = 0; i < 4; i++) {
				if (side == 0) r.RotateLeft();
				else r.RotateRight();
				float angle = side == 0 ? angles[i] : (360 - angles[i]) % 360;
				Assert.Equal(angle, r.rectTransform.eulerAngles.z, 0.01);
				Vector3 shift = new Vector3(i == 1 ? (side == 0 ? -15 : 15) : 0, drops[i], 0);
				Assert.Equal(origin + shift, r.rectTransform.anchoredPosition3D);
				Assert.Equal(origin + shift, side == 0 ? s.buttonLeftCurrentPos : s.buttonRightCurrentPos);
			}
		}
		s.buttonLeftCurrentPos = new Vector3(100, -100, 0);
		Host.LoadScene("s1");
		Host.Tick();
		setup = Camera.main.GetComponent<CameraSetup>();
		Assert.Equal(new Vector3(100, -100, 0), setup.P3button.transform.localPosition);
		Assert.Equal(335, setup.P3button.transform.eulerAngles.z, 0.01);
		Assert.Equal(25, setup.P4button.transform.eulerAngles.z, 0.01);
	}

	// Escape on the end screen shows the cursor, resets the time scale, goes to SetupMenu by the transition.
	[Fact]
	public void EscapeOnTheEndScreenGoesBackToTheMenu() {
		CameraSetup setup = Play("duel", "noTeams", 1, 2);
		setup.EndMatch();
		Screen.showCursor = false;
		Time.timeScale = 0.4f;
		Close(KeyCode.Escape);
		Assert.True(Screen.showCursor);
		Assert.Equal(1, Time.timeScale);
		Assert.True(setup.transition.GetComponent<Transition>().triggered);
		Host.Tick(55);
		Assert.Equal(0, Application.loadedLevel);
	}

	// A GoTo without escMode ignores Escape; a press goes to its scene.
	[Fact]
	public void AGoToWithoutEscModeGoesOnlyWhenPressed() {
		CameraSetup setup = Play("duel", "noTeams", 1);
		GoTo go = new GameObject("GoToLevels").AddComponent<GoTo>();
		go.gameObject.AddComponent<AudioSource>();
		go.scene = "LevelsMenu";
		Close(KeyCode.Escape);
		Host.Tick(60);
		Assert.False(setup.transition.GetComponent<Transition>().triggered);
		go.Go();
		Host.Tick(55);
		Assert.Equal(1, Application.loadedLevel);
	}
}
