/*
 * Sets up matches and hand-placed situations, then advances whole frames through Host and checks
 * soccer scoring, king knock-outs, the candy AI and the level pieces by their visible results.
 * Match is the entry point for every test. It replaces the static settings.selections, loads scene
 * s1 and closes the tutorial, so the helpers that find the ball, goals or players by name or tag
 * only work after a Match call. Belts and Lit turn the state into short strings, such as "YW--" or
 * "10000", so each assertion reads as one value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Soccer (Goal, RestoreBall), king (SushiVisibility, OutOfView), the candy AI and the level pieces.
public class ModeTests : EngineTest {
	/// <summary>
	/// The i-th picked player claims corners[i], so Match("king", ..., 2, 3) gives player 2
	/// leftDownCorner and player 3 rightDownCorner. More than four players would index past this
	/// array.
	/// </summary>
	static readonly string[] corners = { "leftDownCorner", "rightDownCorner", "leftUpCorner", "rightUpCorner" };

	// s1 with the mode's level, the players picked in order (claiming corners as toggleSushi does), the tutorial closed.
	static CameraSetup Match(string mode, Color belt, params int[] players) {
		// The Host reset and a brand new Selections come before anything else, so no field set by
		// an earlier test carries into this match.
		Host.Reset();
		Scenes.Register();
		settings.Selections s = settings.selections = new settings.Selections();
		s.gameMode = mode;
		s.teams = mode == "soccer" || mode == "king" ? "teams" : "noTeams";
		s.startBelt = belt;
		// Duel loads its second level and every other mode its first, so soccer resolves to
		// "soccer_level_1".
		s.level = Resources.Load(mode + (mode == "duel" ? "_level_2" : "_level_1")) as GameObject;
		for (int i = 0; i < players.Length; i++) {
			// The field name is built from the player number, so player 2 sets P2selected. A
			// number with no such field makes GetField return null and SetValue throw.
			typeof(settings.Selections).GetField("P" + players[i] + "selected").SetValue(s, true);
			typeof(settings.Selections).GetField(corners[i]).SetValue(s, players[i]);
		}
		Host.LoadScene("s1");
		// Space is pressed and released on separate frames, so both the key-down and the key-up
		// are seen before the test starts.
		Host.Tick();
		Host.Press(KeyCode.Space);
		Host.Tick();
		Host.Release(KeyCode.Space);
		Host.Tick();
		return Camera.main.GetComponent<CameraSetup>();
	}

	static CameraSetup Soccer(params int[] players) {
		return Match("soccer", Color.white, players);
	}

	static Goal Goal(string name) {
		return GameObject.Find(name).GetComponent<Goal>();
	}

	static GameObject Ball() {
		return GameObject.FindGameObjectWithTag("Ball");
	}

	// The ball falls fast into the goal; the second frame lets it leave the goal's trigger.
	static void Score(string goal) {
		// The downward speed of 30 is given before the ball is moved onto the goal's centre.
		Ball().rigidbody.velocity = new Vector3(0, -30, 0);
		Ball().transform.position = GameObject.Find(goal).transform.position;
		Host.Tick(2);
	}

	static string Lit(Goal g) {
		string lit = "";
		// One character per goal image, in array order, with white meaning lit; "11000" means the
		// first two markers are on.
		foreach (GameObject m in g.goalImages) lit += m.GetComponent<SpriteRenderer>().color == Color.white ? "1" : "0";
		return lit;
	}

	// P1..P4's belts: White, Yellow, Green, ... or - for an absent player.
	static string Belts(CameraSetup s) {
		Color[] colors = { Color.white, Color.yellow, Color.green, Color.blue, Color.red, Color.black };
		string belts = "";
		foreach (GameObject p in new GameObject[] { s.P1, s.P2, s.P3, s.P4 }) {
			// A belt colour's index in colors picks its letter, so green is index 2 and gives 'G'.
			// A colour missing from the list gives index -1 and throws.
			belts += p == null ? "-" : "WYGBRK"[System.Array.IndexOf(colors, p.GetComponent<Controls5_twoButtonTest>().belt.material.color)].ToString();
		}
		return belts;
	}

	static void Fall(GameObject p) {
		p.rigidbody.velocity = new Vector3(0, -10, 0);
		// y -25 puts the player below the -20 drop line in the king test's name; z stays at 90,
		// where the players move.
		p.transform.position = new Vector3(p.transform.position.x, -25, 90);
		Host.Tick();
	}

	[Fact]
	public void ABallInGoalRightLightsTheNextMarkerRestoresTheBallRespawnsAllAndAdvancesP1() {
		CameraSetup s = Soccer(1, 2);
		// Spawn positions are taken before the players are moved, so the respawn back to them can
		// be compared exactly.
		Vector3 start = Ball().transform.position, p1 = s.P1.transform.position, p2 = s.P2.transform.position;
		s.P1.transform.position = new Vector3(5, 1, 90);
		s.P2.transform.position = new Vector3(-5, 1, 90);
		Score("Goal_right");
		Assert.Equal("10000", Lit(Goal("Goal_right")));
		Assert.Equal("00000", Lit(Goal("Goal_left")));
		Assert.Equal(start, Ball().transform.position);
		// The restored ball is not left at rest; it keeps a small speed between 0.0001 and 2.3.
		Assert.InRange(Ball().rigidbody.velocity.magnitude, 0.0001f, 2.3f);
		Assert.Equal(p1, s.P1.transform.position);
		Assert.Equal(p2, s.P2.transform.position);
		// After one goal on the right, P1 goes from white to yellow and P2 stays white.
		Assert.Equal("YW--", Belts(s));
		Score("Goal_right");
		Assert.Equal("11000", Lit(Goal("Goal_right")));
		Assert.Equal("GW--", Belts(s));
	}

	[Fact]
	public void GoalRightCreditsP1OrElseP3AndTheOtherGoalP2OrElseP4() {
		// With P1 absent, the right goal credits P3 and the left goal credits P2, giving "-YY-";
		// with P2 and P3 absent, the credits go to P1 and P4, giving "Y--Y".
		CameraSetup s = Soccer(2, 3);
		Score("Goal_right");
		Score("Goal_left");
		Assert.Equal("-YY-", Belts(s));
		s = Soccer(1, 4);
		Score("Goal_right");
		Score("Goal_left");
		Assert.Equal("Y--Y", Belts(s));
	}

	[Fact]
	public void APlayerEnteringAGoalIsSentToRespawnWithoutScoring() {
		CameraSetup s = Soccer(1, 2);
		Vector3 start = s.P1.transform.position;
		s.P1.transform.position = GameObject.Find("Goal_left").transform.position;
		Host.Tick();
		Assert.True(s.P1.rigidbody.isKinematic);
		// The player is parked at x 984 while kinematic, and it counts as no goal.
		Assert.Equal(984, s.P1.transform.position.x);
		// One tick here plus 151 more brings the player back to its start, no longer kinematic.
		Host.Tick(151);
		Assert.False(s.P1.rigidbody.isKinematic);
		Assert.Equal(start, s.P1.transform.position);
		Assert.Equal("00000", Lit(Goal("Goal_left")));
		Assert.Equal("WW--", Belts(s));
	}

	[Fact]
	public void AFallenBallIsRestoredAndASwordHitShowsTheHitFaceForOneSecond() {
		CameraSetup s = Soccer(1, 2);
		RestoreBall ball = Ball().GetComponent<RestoreBall>();
		Vector3 start = ball.transform.position;
		// At y -19 the ball is left alone; at -21 it is restored, so the drop line lies between
		// the two.
		ball.transform.position = new Vector3(0, -19, 90);
		Host.Tick();
		Assert.Equal(-19, ball.transform.position.y);
		ball.transform.position = new Vector3(0, -21, 90);
		ball.rigidbody.velocity = new Vector3(0, -30, 0);
		Host.Tick();
		Assert.Equal(start, ball.transform.position);
		Assert.InRange(ball.rigidbody.velocity.magnitude, 0.0001f, 2.3f);

		GameObject sword = s.P1.GetComponent<Controls5_twoButtonTest>().sword;
		sword.rigidbody.angularVelocity = new Vector3(0, 0, 10);
		sword.transform.position = start;
		// A spinning sword placed on the ball switches it to the hit face.
		Host.Tick();
		Assert.Same(ball.ballHitFace, ball.ballFace.material.mainTexture);
		Host.Tick(48);
		// The hit face still shows 49 frames after the hit and is back to the normal face two
		// frames later.
		Assert.Same(ball.ballHitFace, ball.ballFace.material.mainTexture);
		Host.Tick(2);
		Assert.Equal("ballNormalFace", ball.ballFace.material.mainTexture.name);
	}

	[Fact]
	public void AKingPlayerFallenBelowMinus20IsTakenOutOnceAndTheOtherSideAdvances() {
		CameraSetup s = Match("king", Color.white, 1, 2);
		Fall(s.P2);
		Assert.True(s.P2.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, s.P2.rigidbody.velocity);
		// The fallen king player is frozen with zero velocity and parked at x 1009.
		Assert.Equal(1009, s.P2.transform.position.x);
		Assert.Equal("YW--", Belts(s));
		// Three more frames change neither the position nor the belts, so the fall is credited
		// only once.
		Host.Tick(3);
		Assert.Equal(1009, s.P2.transform.position.x);
		Assert.Equal("YW--", Belts(s));
	}

	// P3prefab is player 4 and P4prefab player 3: players 2 and 3 credit P1 or else P3, players 1 and 4 P2 or else P4.
	[Fact]
	public void OutOfViewCreditsTheFirstPresentPlayerOfTheOtherSide() {
		CameraSetup s = Match("king", Color.white, 2, 3);
		// With players 2 and 3: P2 falling credits P3 ("-WY-"), then P3 falling credits P2
		// ("-YY-"). With players 1 and 4: P1 falling credits P4, then P4 falling credits P1.
		Fall(s.P2);
		Assert.Equal("-WY-", Belts(s));
		Fall(s.P3);
		Assert.Equal("-YY-", Belts(s));
		s = Match("king", Color.white, 1, 4);
		Fall(s.P1);
		Assert.Equal("W--Y", Belts(s));
		Fall(s.P4);
		Assert.Equal("Y--Y", Belts(s));
	}

	// A candy AI at x, away from the players unless they come near, kept standing.
	static controlsAI_2 Candy(float x) {
		Match("candy", Color.white, 1);
		controlsAI_2 ai = GameObject.FindGameObjectWithTag("AI_feetBall").GetComponent<controlsAI_2>();
		ai.transform.position = new Vector3(x, 1, 90);
		// A standTime of 1000 keeps the AI in its stand state through the test's setup frames.
		ai.standTime = 1000;
		Host.Tick();
		return ai;
	}

	// One AI step now.
	static void Think(controlsAI_2 ai) {
		ai.tick = 1;
		Host.Tick();
	}

	[Fact]
	public void ASwordHitCutsTheCandyInTwoAndItIsBackTwoSecondsLaterAtAnAISpawnPoint() {
		controlsAI_2 ai = Candy(0);
		Rigidbody sword = Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().sword.rigidbody;
		sword.angularVelocity = new Vector3(0, 0, 10);
		// The sword spins at 10 about z and is placed just right of and above the candy's root, so
		// it touches the candy.
		sword.transform.position = ai.transform.position + new Vector3(0.7f, 0.5f, 0);
		Host.Tick();
		// The spin is stopped right after the cut so the sword does not hit the respawned candy.
		sword.angularVelocity = Vector3.zero;
		Assert.True(ai.rigidbody.isKinematic);
		// The cut candy is frozen, parked at x 1000 and its trail is switched off.
		Assert.Equal(1000, ai.transform.position.x);
		Assert.False(ai.trailRenderer.enabled);
		Host.Tick(60);
		GameObject[] pieces = GameObject.FindGameObjectsWithTag("flyingPiece");
		Assert.Equal(2, pieces.Length);
		// 61 frames after the cut there are two flying pieces, with three child objects between
		// them.
		Assert.Equal(3, pieces[0].transform.childCount + pieces[1].transform.childCount);
		Host.Tick(38);
		Assert.True(ai.rigidbody.isKinematic);
		// The candy is still kinematic 99 frames after the cut and free again by frame 102, with
		// its trail back on.
		Host.Tick(3);
		Assert.False(ai.rigidbody.isKinematic);
		Assert.True(ai.trailRenderer.enabled);
		List<Vector3> spawns = new List<Vector3>();
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("AI_spawner1")) spawns.Add(g.transform.position);
		// It comes back at the position of one of the AI_spawner1 objects.
		Assert.Contains(ai.transform.position, spawns);
	}

	[Fact]
	public void TheCandyStandsUntilItsTimeIsUpOnTheGroundThenCrouchesAndJumps() {
		controlsAI_2 ai = Candy(-15);
		// Lifted to y 5 so it is not grounded: the step with standTime 0 keeps it in Stand, with a
		// fresh standTime from 45 to 134 and a targetAngle from 0 to 0.15.
		ai.transform.position = new Vector3(-25, 5, 90);
		Host.Tick();
		ai.standTime = 0;
		Think(ai);
		Assert.Equal("Stand", ai.AImode);
		Assert.InRange(ai.standTime, 45, 134);
		Assert.InRange(ai.targetAngle, 0f, 0.15f);
		// Back on the ground, the same step switches it to Jump.
		ai.transform.position = new Vector3(-15, 1, 90);
		Host.Tick();
		ai.standTime = 0;
		Think(ai);
		Assert.Equal("Jump", ai.AImode);
		Host.Tick(8);
		// During the jump wind-up the candy crouches, so its y scale is below 0.99 after 8 frames.
		Assert.True(ai.transform.localScale.y < 0.99f);
		// Waits up to 200 frames for the jump to end, then expects full scale and a straight-up
		// speed of 10 to 15.
		for (int i = 0; i < 200 && ai.AImode == "Jump"; i++) Host.Tick();
		Assert.Equal("Stand", ai.AImode);
		Assert.Equal(1, ai.transform.localScale.y);
		Assert.Equal(0, ai.rigidbody.velocity.x);
		Assert.InRange(ai.rigidbody.velocity.y, 10, 15);
		// Something close ahead makes the jump diagonal, away from the right edge past x 20.
		ai.transform.position = new Vector3(22, 1, 90);
		ai.AImode = "Jump";
		ai.jumpTicks = 100;
		ai.hitUpdist = 5;
		Think(ai);
		Assert.InRange(ai.rigidbody.velocity.y, 10, 15);
		// The diagonal jump has x speed equal to minus its y speed, so it leaves at 45 degrees
		// toward smaller x.
		Assert.Equal(-ai.rigidbody.velocity.y, ai.rigidbody.velocity.x);
	}

	[Fact]
	public void TheCandyTurnsItsTorsoBackTowardItsTarget() {
		controlsAI_2 ai = Candy(-15);
		ai.targetAngle = 0.1f;
		foreach (float lean in new float[] { 0.75f, -0.75f }) {
			// The torso leans 0.75 right or left of the body; the angular velocity's z sign must
			// follow the lean.
			ai.torso.transform.position = ai.transform.position + new Vector3(lean, 1.5f, 0);
			ai.rigidbody.angularVelocity = Vector3.zero;
			Think(ai);
			Assert.Equal(lean > 0, ai.rigidbody.angularVelocity.z > 0);
		}
	}

	[Fact]
	public void TheCandySpinsItsSwordOnlyWhileAPlayerIsWithinFive() {
		controlsAI_2 ai = Candy(-15);
		CameraSetup s = Camera.main.GetComponent<CameraSetup>();
		// The player at 4.5 away is within 5, so spin turns on; after the move to 5.5 away it
		// turns off.
		s.P1.transform.position = ai.transform.position + new Vector3(4.5f, 0, 0);
		Think(ai);
		Assert.True(ai.spin);
		// The sword's velocity is cleared so that only the spin over the next 12 frames can move
		// it; the AI's clip must be one of the camera's swordSounds.
		ai.sword.rigidbody.velocity = Vector3.zero;
		Host.Tick(12);
		Assert.NotEqual(Vector3.zero, ai.sword.rigidbody.velocity);
		Assert.Contains(ai.audio.clip, s.swordSounds);
		s.P1.transform.position += new Vector3(1, 0, 0);
		Think(ai);
		Assert.False(ai.spin);
	}

	[Fact]
	public void TheDuelSawTurnsAndCutsAndDemotesAPlayerByTorsoOrFeetLeavingARiceEffect() {
		CameraSetup s = Match("duel", Color.green, 1, 2);
		Transform saw = GameObject.Find("saw").transform;
		float z = saw.eulerAngles.z;
		s.P1.transform.position = new Vector3(0, 11, 90);
		Host.Tick();
		// One frame turns the saw by 10 degrees, compared to 2 decimals.
		Assert.Equal(z + 10, saw.eulerAngles.z, 2);
		Assert.True(s.P1.rigidbody.isKinematic);
		// Both players start green; each cut demotes one to yellow and freezes it.
		Assert.Equal("YG--", Belts(s));
		Assert.True(GameObject.Find("riceEffect"));
		s.P2.transform.position = new Vector3(0, 14.9f, 90);
		Host.Tick();
		Assert.True(s.P2.rigidbody.isKinematic);
		Assert.Equal("YY--", Belts(s));
		Host.Tick(29);
		Assert.True(GameObject.Find("riceEffect"));
		// The rice effect is still there 30 frames after the second cut and gone by frame 32.
		Host.Tick(2);
		Assert.False(GameObject.Find("riceEffect"));
	}

	static void Throw(Projectile p, GameObject target, float speed) {
		p.rigidbody.velocity = new Vector3(speed, 0, 0);
		p.rigidbody.angularVelocity = new Vector3(0, 0, 3);
		// The projectile is placed 3.5 above the target, moving along x at the given speed and
		// spinning at 3.
		p.transform.position = target.transform.position + new Vector3(0, 3.5f, 0);
		Host.Tick();
	}

	[Fact]
	public void AProjectileCutsAndDemotesOnlyFasterThan15AndTrailsFasterThan12() {
		CameraSetup s = Match("duel", Color.green, 1, 2);
		Projectile p = GameObject.Find("projectile").GetComponent<Projectile>();
		Assert.Equal((float)System.Math.Sqrt(3), p.rigidbody.mass, 4);
		Throw(p, s.P1, 15);
		// At exactly 15 there is no cut, but the trail time is already 5. At 20 the cut demotes P2
		// and the trail time is 7.5; at 12 it drops to 0.
		Assert.False(s.P1.rigidbody.isKinematic);
		Assert.Equal(5, p.trailObject.GetComponent<TrailRenderer>().time, 4);
		Throw(p, s.P2, 20);
		Assert.True(s.P2.rigidbody.isKinematic);
		Assert.Equal("GY--", Belts(s));
		Assert.Equal(7.5f, p.trailObject.GetComponent<TrailRenderer>().time, 4);
		p.rigidbody.velocity = new Vector3(12, 0, 0);
		Host.Tick();
		Assert.Equal(0, p.trailObject.GetComponent<TrailRenderer>().time);
	}

	[Fact]
	public void TheHeadPusherPushesFeetAndTorsosAwayOnlyWhileItsTorsoMovesFasterThan4() {
		CameraSetup s = Match("king", Color.white, 1, 2);
		Rigidbody pusher = GameObject.Find("pusher").rigidbody;
		pusher.velocity = new Vector3(5, 0, 0);
		pusher.angularVelocity = new Vector3(0, 0, 2);
		s.P1.transform.position = new Vector3(20, 2.9f, 90);
		s.P2.transform.position = new Vector3(20, -1, 90);
		Host.Tick();
		// At a pusher speed of 5, the player placed above gets +7.6 in y on its root, and the one
		// below gets -7.6 on its torso.
		Assert.Equal(7.6f, s.P1.rigidbody.velocity.y, 3);
		Assert.Equal(-7.6f, s.P2.GetComponent<Controls5_twoButtonTest>().torso.rigidbody.velocity.y, 3);
		s.P1.transform.position = new Vector3(0, 1, 90);
		// P1 is moved off and a frame passes so the contact ends before the slower check.
		Host.Tick();
		pusher.velocity = new Vector3(4, 0, 0);
		s.P1.rigidbody.velocity = Vector3.zero;
		s.P1.transform.position = new Vector3(20, 2.9f, 90);
		Host.Tick();
		// At exactly 4 nothing is pushed, so the limit is strictly greater than 4.
		Assert.Equal(Vector3.zero, s.P1.rigidbody.velocity);
	}

	[Fact]
	public void TheTrampolinePushesFeetAndBallUpPulsesAndPlaysBothSounds() {
		CameraSetup s = Match("soccer", Color.white, 1, 2);
		Trampoline pad = GameObject.Find("trampoline").GetComponent<Trampoline>();
		s.P1.transform.position = new Vector3(-25, 1.2f, 90);
		Ball().transform.position = new Vector3(-23, 1.2f, 90);
		Ball().rigidbody.velocity = Vector3.zero;
		HashSet<AudioClip> played = new HashSet<AudioClip>();
		float biggest = 0;
		for (int i = 0; i < 40; i++) {
			Host.Tick();
			// Collects every clip the pad plays over 40 frames; the set must match
			// trampolineSounds exactly.
			if (pad.audio.clip != null) played.Add(pad.audio.clip);
			biggest = Mathf.Max(biggest, pad.transform.localScale.x);
			// After five frames the pad's x scale has grown to 1.0303; over the full pulse it
			// peaks between 1.1 and 1.111.
			if (i == 4) Assert.Equal(1.0303f, biggest, 4);
		}
		Assert.True(played.SetEquals(s.trampolineSounds));
		Assert.True(s.P1.rigidbody.velocity.y > 10);
		Assert.True(Ball().rigidbody.velocity.y > 10);
		Assert.InRange(biggest, 1.1f, 1.111f);
		s.P1.transform.position = Ball().transform.position = new Vector3(0, 20, 90);
		// With both bodies lifted away, 12 frames later the pulse is off and the scale is back to
		// one.
		Host.Tick(12);
		Assert.False(pad.pulse);
		Assert.Equal(Vector3.one, pad.transform.localScale);
	}

	[Fact]
	public void EachTupperwareTakesItsOwnRandomYawAtStart() {
		Match("candy", Color.white, 1);
		GameObject tub = GameObject.FindGameObjectWithTag("Tupperware");
		HashSet<float> yaws = new HashSet<float>();
		List<GameObject> copies = new List<GameObject>();
		// Three copies are placed apart at x 30, 33 and 36, high at y 20. After their Start each
		// stays upright, with up within 0.001 of world up, and at least two yaws differ.
		for (int i = 0; i < 3; i++) copies.Add((GameObject)Object.Instantiate(tub, new Vector3(30 + 3 * i, 20, 90), Quaternion.identity));
		Host.Tick();
		foreach (GameObject c in copies) {
			Assert.True(Vector3.Distance(Vector3.up, c.transform.up) < 0.001f);
			yaws.Add(c.transform.eulerAngles.y);
		}
		Assert.True(yaws.Count > 1);
	}

	[Fact]
	public void TheKingSunTurnsItsRotationSpeedEachStep() {
		Match("king", Color.white, 1, 2);
		RotateImage sun = GameObject.Find("sun").GetComponent<RotateImage>();
		sun.rotationSpeed = 4;
		float z = sun.transform.eulerAngles.z;
		Host.Tick(5);
		// A rotationSpeed of 4 per frame over 5 frames turns the sun by 20 degrees.
		Assert.Equal(z + 20, sun.transform.eulerAngles.z, 2);
	}
}
