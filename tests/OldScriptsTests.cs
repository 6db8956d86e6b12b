/*
 * Tests scripts that have no scene and the older controllers by building small objects by hand
 * inside Host.Build, then advancing frames and checking forces, colours, positions and callbacks.
 * Fighter wires a Rig's parts into a controller through dynamic, so one builder serves both
 * Controls4 and Controls5_twoButtonTest_old. CutTwiceAndRespawn is the cut, kill and respawn
 * sequence both of them share. Each test starts from the fresh settings.selections its constructor
 * creates.
 */
using UnityEngine;
using Xunit;

// The scripts in no scene (start, GUIText_Color, landManager) and the older controllers.
public class OldScriptsTests : EngineTest {
	public OldScriptsTests() {
		// xUnit builds a new instance for each test, so every test gets its own empty selections.
		settings.selections = new settings.Selections();
	}

	// A fighter of Controls4 or Controls5_twoButtonTest_old: root, torso with four bands of slices, sword, belt.
	class Rig {
		public GameObject root, torso, sword, part, spawn;
		public Renderer belt;
		/// <summary>
		/// Band i has a main, a left and a right slice; the L/R/M names plus band index let tests
		/// find a slice by name.
		/// </summary>
		public GameObject[] main = new GameObject[4], left = new GameObject[4], right = new GameObject[4];
	}

	static GameObject Floor(string tag) {
		GameObject floor = new GameObject("floor");
		floor.tag = tag;
		// A flat box 20 wide and deep and 1 thick, carrying the tag the controller under test
		// checks.
		floor.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		return floor;
	}

	// The ground and the spawn point manager that the fighters' Start registers with.
	static void Arena() {
		Floor("ground");
		new GameObject("manager").AddComponent<SpawnPointsManager>().tag = "SpawnPointManager";
	}

	static GameObject Body(string name, Vector3 position) {
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.AddComponent<Rigidbody>();
		g.AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// The controller is dynamic, so its fields are bound by name at run time; a controller without
	/// one of them throws when Fighter runs.
	/// </summary>
	static Rig Fighter(dynamic c, float x) {
		Rig r = new Rig();
		r.root = ((Component)c).gameObject;
		r.root.transform.position = new Vector3(x, 1, 0);
		r.root.AddComponent<SphereCollider>();
		r.root.AddComponent<Rigidbody>();
		r.torso = Body("torso", new Vector3(x, 3, 0));
		r.torso.transform.parent = r.root.transform;
		// The torso's collider starts 3 deep; a Controls4 cut shrinks it and death restores it to
		// 3.
		r.torso.AddComponent<BoxCollider>().size = new Vector3(1, 1, 3);
		for (int i = 0; i < 4; i++) {
			r.main[i] = new GameObject("M" + i);
			r.left[i] = new GameObject("L" + i);
			r.right[i] = new GameObject("R" + i);
			r.main[i].transform.parent = r.left[i].transform.parent = r.right[i].transform.parent = r.torso.transform;
		}
		r.sword = Body("sword", new Vector3(x, 2, 0));
		r.belt = Body("belt", new Vector3(x, 1, 0)).renderer;
		// The part prefab is tagged "part" so the falling pieces made from it can be counted by
		// tag.
		r.part = Host.MakePrefab(new GameObject("part"));
		r.part.tag = "part";
		r.spawn = Host.MakePrefab(new GameObject("spawn"));
		c.torso = r.torso;
		c.sword = r.sword;
		c.belt = r.belt;
		c.mainSlices = r.main;
		c.leftSlices = r.left;
		c.rightSlices = r.right;
		c.emptyPrefab = r.part;
		c.spawnPointPrefab = r.spawn;
		return r;
	}

	static Rig Old5() {
		Rig r = null;
		Host.Build(() => {
			Arena();
			Controls5_twoButtonTest_old c = new GameObject("P1").AddComponent<Controls5_twoButtonTest_old>();
			r = Fighter(c, 0);
			c.glow = Host.MakePrefab(new GameObject("glow"));
			c.stickModel = new GameObject("stick");
			c.swordModel = new GameObject("swordModel");
		});
		// The tick after Build runs the fighter's Start, which registers with the spawn manager.
		Host.Tick();
		return r;
	}

	// A side cut at band 1 (hit on the right), then a cut on its left side kills: two falling parts, the
	// body parked out of view, and 3 s later it is whole again at its spawn point.
	static void CutTwiceAndRespawn(Rig r, System.Func<Vector3, bool> hit, dynamic c) {
		Vector3 at = r.root.transform.position;
		// A hit 1.5 above the root lands in band 1. hit returns false for a side cut that only
		// removes a slice and true for the cut that kills.
		Assert.False(hit(at + new Vector3(0.3f, 1.5f, 0)));
		Assert.False(r.right[1].activeSelf);
		Assert.True(c.rightSlicesDead[1]);
		Assert.NotNull(GameObject.Find("R1").GetComponent<DeleteGO>());
		Assert.True(hit(at + new Vector3(-0.3f, 1.5f, 0)));
		GameObject[] parts = GameObject.FindGameObjectsWithTag("part");
		Assert.Equal(2, parts.Length);
		Assert.Equal(3, parts[0].transform.childCount);
		// The two parts carry 3 and 6 children, taken in the order FindGameObjectsWithTag returns
		// them.
		Assert.Equal(6, parts[1].transform.childCount);
		Assert.True(r.root.rigidbody.isKinematic);
		Assert.Equal(at.x + 1000, r.root.transform.position.x);
		// The body stays parked 1000 to the right for 149 frames and is restored on the 150th.
		Host.Tick(149);
		Assert.Equal(at.x + 1000, r.root.transform.position.x);
		Host.Tick();
		Assert.Equal(at, r.root.transform.position);
		Assert.False(r.root.rigidbody.isKinematic);
		Assert.True(r.right[1].activeSelf);
		Assert.False(c.rightSlicesDead[1]);
	}

	[Fact]
	public void StartFitsTheCameraToItsAspectWithBars() {
		Camera square = null, wide = null;
		Host.SetScreen(1280, 720);
		Host.Build(() => {
			square = new GameObject("square").AddComponent<Camera>();
			square.gameObject.AddComponent<start>();
			wide = new GameObject("wide").AddComponent<Camera>();
			start s = wide.gameObject.AddComponent<start>();
			s.width = 32;
			s.height = 10;
		});
		Host.Tick();
		// On 1280x720 the default gives a square view, so width = 720/1280 = 0.5625 and x = (1 -
		// 0.5625)/2 = 0.21875. For 32:10, the height is (1280 * 10/32)/720 = 400/720 ≈ 0.5556 and
		// y ≈ 0.2222.
		Assert.Equal(0.5625f, square.rect.width, 4);
		Assert.Equal(0.21875f, square.rect.x, 4);
		Assert.Equal(1f, square.rect.height);
		Assert.Equal(1f, wide.rect.width);
		Assert.Equal(0.5556f, wide.rect.height, 4);
		Assert.Equal(0.2222f, wide.rect.y, 4);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeRight);
	}

	[Fact]
	public void GUITextColorSetsTheLabelColourAtAwake() {
		GameObject label = null;
		Host.Build(() => {
			label = new GameObject("label");
			label.AddComponent<GUIText_Color>().labelColor = Color.yellow;
		});
		// Checked right after Build with no tick, so the colour is already set during Awake.
		Assert.Equal(Color.yellow, label.guiText.material.color);
	}

	[Fact]
	public void LandManagerLaysTheGridItsCoinsOnGroundAndTheDelayedBatch() {
		landManager lm = null;
		Host.Build(() => {
			GameObject land = new GameObject("land");
			land.tag = "Ground";
			land.AddComponent<BoxCollider>();
			GameObject coin = new GameObject("coin");
			coin.tag = "coin";
			lm = new GameObject("manager").AddComponent<landManager>();
			lm.land = Host.MakePrefab(land);
			lm.coin = Host.MakePrefab(coin);
			lm.landWidth = 5;
			lm.landHeight = 4;
			lm.coins = 3;
		});
		Host.Tick();
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Ground");
		// A 5 by 4 grid gives 20 tiles, the last at (width-1, 0, height-1) = (4, 0, 3).
		Assert.Equal(20, tiles.Length);
		Assert.Equal(new Vector3(4, 0, 3), tiles[19].transform.position);
		GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
		Assert.Equal(3, coins.Length);
		foreach (GameObject c in coins) {
			Vector3 p = c.transform.position;
			// Coins stay off the grid's edge, at x 1 to 3 and z 1 to 2, flat at y 0 and turned 270
			// about z.
			Assert.True(p.x >= 1 && p.x <= 3 && p.z >= 1 && p.z <= 2 && p.y == 0, p.ToString());
			Assert.Equal(270f, c.transform.eulerAngles.z, 3);
		}
		lm.StartCoroutine(lm.GenerateItemDelayed(2, lm.coin, 1f));
		// The delayed batch of two coins has not appeared after 49 frames and has by frame 50.
		Host.Tick(49);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("coin").Length);
		Host.Tick();
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("coin").Length);
	}

	[Fact]
	public void ControlsSpaceSpinsInTheAirAndPushesOnCollisionGround() {
		Controls c = null;
		Host.Build(() => {
			Floor("ground");
			c = Body("body", new Vector3(0, 5, 0)).AddComponent<Controls>();
			c.gameObject.AddComponent<BoxCollider>();
		});
		Host.Press(KeyCode.Space);
		Host.Release(KeyCode.Space);
		Host.Tick(2);
		// In the air, space only spins the body (70 about z); once grounded, it also pushes 70
		// along z.
		Assert.Equal(70f, c.rigidbody.angularVelocity.z, 3);
		Assert.Equal(0f, c.rigidbody.velocity.z);
		c.transform.position = new Vector3(0, 0.8f, 0);
		Host.Tick();
		Assert.True(c.grounded);
		Host.Press(KeyCode.Space);
		Host.Release(KeyCode.Space);
		Host.Tick(2);
		Assert.Equal(70f, c.rigidbody.velocity.z, 3);
		Assert.Equal(70f, c.rigidbody.angularVelocity.z, 3);
		c.transform.position = new Vector3(0, 5, 0);
		Host.Tick();
		// Moving the body back up clears grounded, so grounded follows the contact both ways.
		Assert.False(c.grounded);
	}

	// Controls2, Controls3, ControlsSafeCopy: a body at y 1 over a floor, its torso, hand and sword.
	static dynamic Charger<T>(string floorTag, Color torsoColour) where T : MonoBehaviour {
		dynamic c = null;
		Host.Build(() => {
			Floor(floorTag);
			c = Body("body", new Vector3(0, 1, 0)).AddComponent<T>();
			c.torso = Body("torso", new Vector3(0, 3, 0));
			c.torso.renderer.material.color = torsoColour;
			c.leftHand = Body("hand", new Vector3(1, 2, 0));
			c.sword = Body("sword", new Vector3(1, 3, 0));
			c.hitMarker = new GameObject("marker");
			// Every charger reads the same "Fire1" button, which Host.Press drives by name.
			c.button = "Fire1";
		});
		return c;
	}

	[Fact]
	public void Controls2ChargesRedOnTaggedGroundThenJumpsAndSwipes() {
		dynamic c = Charger<Controls2>("Untagged", new Color(0.2f, 0.5f, 0.5f));
		Host.Tick();
		// On an untagged floor Controls2 is not grounded; tagging the floor "ground" grounds it,
		// and the hit marker sits at y 0.5.
		Assert.False(c.grounded);
		GameObject.Find("floor").tag = "ground";
		Host.Tick();
		Assert.True(c.grounded);
		Assert.Equal(new Vector3(0, 0.5f, 0), c.hitMarker.transform.position);
		Host.Press("Fire1");
		Host.Tick(12);
		Assert.Equal(18f, c.jumpForce, 3);
		// Charging raises red by 0.02 a frame: 0.2 + 12 * 0.02 = 0.44, while jumpForce reaches 18.
		Assert.Equal(0.44f, c.torso.renderer.material.color.r, 3);
		Host.Release("Fire1");
		Host.Tick(2);
		Assert.Equal(18f, c.rigidbody.velocity.y, 3);
		Assert.Equal(6f, c.leftHand.rigidbody.velocity.z, 3);
		// The release jumps at jumpForce, pushes the hand 6 along z and restores the torso colour.
		Assert.Equal(new Color(0.2f, 0.5f, 0.5f), c.torso.renderer.material.color);
	}

	[Fact]
	public void Controls3PressedChargesAndReleaseSpinsSwordAndJumpsOnAnyGround() {
		dynamic c = Charger<Controls3>("Untagged", new Color(0.2f, 0.5f, 0.5f));
		Host.Tick();
		Assert.True(c.grounded);
		// Controls3 is driven by the pressed and notpressed messages instead of by input, and it
		// counts as grounded on an untagged floor.
		c.gameObject.SendMessage("pressed");
		Host.Tick(12);
		Assert.Equal(0.44f, c.torso.renderer.material.color.r, 3);
		c.gameObject.SendMessage("notpressed");
		Host.Tick();
		Assert.Equal(3f, c.sword.rigidbody.velocity.z, 3);
		Assert.Equal(18f, c.rigidbody.velocity.y, 3);
		Assert.True(c.rigidbody.angularVelocity.z < -5000);
		Assert.Equal(50, c.spinForce);
	}

	[Fact]
	public void ControlsSafeCopyChargeRaisesRedAndKeepsGreenAndBlue() {
		dynamic c = Charger<ControlsSafeCopy>("ground", new Color(0.1f, 0.3f, 0.6f, 1f));
		Host.Press("Fire1");
		Host.Tick(5);
		Color charged = c.torso.renderer.material.color;
		// Five frames of charge raise red from 0.1 to 0.2, matching the same 0.02 a frame, while
		// green and blue stay unchanged.
		Assert.Equal(0.2f, charged.r, 4);
		Assert.Equal(0.3f, charged.g, 4);
		Assert.Equal(0.6f, charged.b, 4);
		Host.Release("Fire1");
		Host.Tick(2);
		Assert.Equal(new Color(0.1f, 0.3f, 0.6f, 1f), c.torso.renderer.material.color);
		Assert.Equal(4f, c.sword.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void ControlsAIRightsItsTiltEitherWay() {
		ControlsAI left = null, right = null;
		Host.Build(() => {
			left = Body("left", Vector3.zero).AddComponent<ControlsAI>();
			left.transform.eulerAngles = new Vector3(0, 0, 30);
			right = Body("right", new Vector3(5, 0, 0)).AddComponent<ControlsAI>();
			right.transform.eulerAngles = new Vector3(0, 0, 330);
		});
		Host.Tick();
		// A 30-degree tilt gives -0.6 and 330 degrees (-30) gives +0.6, so the correction is equal
		// and opposite.
		Assert.Equal(-0.6f, left.rigidbody.angularVelocity.z, 3);
		Assert.Equal(0.6f, right.rigidbody.angularVelocity.z, 3);
	}

	[Fact]
	public void Controls4KeyADrivesOnlyPlayerOne() {
		Rig one = null, two = null;
		Host.Build(() => {
			Arena();
			Controls4 c = new GameObject("P1").AddComponent<Controls4>();
			c.playerNumber = 1;
			one = Fighter(c, 0);
			two = Fighter(new GameObject("P2").AddComponent<Controls4>(), 5);
			two.root.GetComponent<Controls4>().playerNumber = 2;
		});
		Host.Press(KeyCode.A);
		// Key A held for 13 frames charges player 1 only; player 2's sword and body stay at rest.
		Host.Tick(13);
		Assert.Equal(18f, one.root.GetComponent<Controls4>().jumpForce, 3);
		Host.Release(KeyCode.A);
		Host.Tick(2);
		Assert.Equal(-3f, one.sword.rigidbody.velocity.z, 3);
		Assert.Equal(19.5f, one.root.rigidbody.velocity.y, 3);
		Assert.True(one.root.rigidbody.angularVelocity.z > 5000);
		Assert.Equal(Vector3.zero, two.sword.rigidbody.velocity);
		Assert.Equal(Vector3.zero, two.root.rigidbody.velocity);
	}

	[Fact]
	public void Controls4CutsAndDieRestoresTheBody() {
		Controls4 c = null;
		Rig r = null;
		Host.Build(() => {
			Arena();
			c = new GameObject("P1").AddComponent<Controls4>();
			r = Fighter(c, 0);
		});
		Host.Tick();
		// A hit 3.5 above the root is in band 3: it removes both side slices there, returns false
		// and shrinks the torso collider to 2.17 deep.
		Assert.False(c.DoDamage(r.root.transform.position + new Vector3(0, 3.5f, 0)));
		Assert.False(r.left[3].activeSelf || r.right[3].activeSelf);
		Assert.Equal(2.17f, r.torso.GetComponent<BoxCollider>().size.z, 3);
		CutTwiceAndRespawn(r, c.DoDamage, c);
		Assert.True(r.left[3].activeSelf && r.right[3].activeSelf);
		Assert.Equal(3f, r.torso.GetComponent<BoxCollider>().size.z);
	}

	[Fact]
	public void Controls4AdvanceRankStepsOneBeltUpToBlack() {
		Controls4 c = null;
		Host.Build(() => {
			Arena();
			c = new GameObject("P1").AddComponent<Controls4>();
			Fighter(c, 0);
		});
		Host.Tick();
		// Six advances from white: the last two both leave black, so the rank stops at black.
		Color[] belts = { Color.yellow, Color.green, Color.blue, Color.red, Color.black, Color.black };
		foreach (Color belt in belts) {
			c.AdvanceRank();
			Assert.Equal(belt, c.belt.material.color);
		}
	}

	[Fact]
	public void Controls5OldTwoButtonsChargeTurnAndPushTheSwordBothWays() {
		Rig r = Old5();
		Controls5_twoButtonTest_old c = r.root.GetComponent<Controls5_twoButtonTest_old>();
		c.pressed1();
		Host.Tick(13);
		Assert.Equal(26f, c.jumpForce);
		// Each charging frame squashes the root to 0.99 of its height, so after 13 frames y is
		// 0.99^13 ≈ 0.8775, and jumpForce is 26.
		Assert.Equal((float)System.Math.Pow(0.99, 13), r.root.transform.localScale.y, 4);
		Assert.True(r.root.rigidbody.angularVelocity.z > 5000);
		c.notpressed1();
		Host.Tick();
		// Button 1 swings the sword to -1 along z and spins one way; button 2 swings it to +1 and
		// spins the other way.
		Assert.Equal(-1f, r.sword.rigidbody.velocity.z, 3);
		Assert.Equal(26f, r.root.rigidbody.velocity.y, 3);
		Assert.Equal(Vector3.one, r.root.transform.localScale);
		r.sword.rigidbody.velocity = Vector3.zero;
		c.pressed2();
		Host.Tick(13);
		Assert.True(r.root.rigidbody.angularVelocity.z < -5000);
		c.notpressed2();
		Host.Tick();
		Assert.Equal(1f, r.sword.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void Controls5OldCutsKillAndRespawns() {
		Rig r = Old5();
		Controls5_twoButtonTest_old c = r.root.GetComponent<Controls5_twoButtonTest_old>();
		CutTwiceAndRespawn(r, c.DoDamage, c);
	}

	[Fact]
	public void Controls5OldAdvanceRankFromRedEndsTheMatch() {
		Rig r = Old5();
		CameraSetup cs = null;
		Host.Build(() => {
			GameObject level = new GameObject("level");
			// The level prefab holds spawn children P1spawn to P4spawn under the level root.
			for (int i = 1; i <= 4; i++) new GameObject("P" + i + "spawn").transform.parent = level.transform;
			settings.selections.level = Host.MakePrefab(level);
			GameObject cam = new GameObject("camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cs = cam.AddComponent<CameraSetup>();
			GameObject[] buttons = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				buttons[i] = new GameObject("button" + i);
				buttons[i].AddComponent<RectTransform>();
			}
			cs.P1button = buttons[0];
			cs.P2button = buttons[1];
			cs.P3button = buttons[2];
			cs.P4button = buttons[3];
			cs.endScreen = new GameObject("end");
			cs.endScreen.SetActive(false);
		});
		// P1 is assigned after Build so the camera setup ends on this fighter.
		cs.P1 = r.root;
		Controls5_twoButtonTest_old c = r.root.GetComponent<Controls5_twoButtonTest_old>();
		foreach (Color belt in new Color[] { Color.yellow, Color.green, Color.blue, Color.red }) {
			c.AdvanceRank();
			Assert.Equal(belt, r.belt.material.color);
		}
		Assert.False(cs.endScreen.activeSelf);
		c.AdvanceRank();
		// Four advances reach red without ending; the fifth shows the end screen, deactivates the
		// fighter and hides all four buttons.
		Assert.True(cs.endScreen.activeSelf);
		Assert.False(r.root.activeSelf);
		Assert.False(cs.P1button.activeSelf || cs.P2button.activeSelf || cs.P3button.activeSelf || cs.P4button.activeSelf);
	}
}
