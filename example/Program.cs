// The host's part: loads SetupMenu and plays one session as a user would, a line per step.
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static int Main() {
		// The invariant culture makes the Vector3 and float text in the printed lines use a dot as
		// the decimal separator on any machine, so the output reads the same everywhere.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		// Reset comes first so no scenes or prefabs from an earlier run remain. Register then adds
		// the scenes in order: SetupMenu is index 0, LevelsMenu 1 and s1 2, the numbers that
		// TickUntil waits for.
		Host.Reset();
		Scenes.Register();
		Host.LoadScene("SetupMenu");
		// Loading builds and awakes the scene, but Start only runs in the first frame. One tick is
		// needed before anything the scripts set in Start can be read.
		Host.Tick();
		Say("SetupMenu: " + Label("GameModeText") + ", " + Label("TeamModeText") + ", belt " + settings.selections.startBeltStr
			+ ", start button " + StartColor() + ", splash " + Shown("SplashScreen") + ", menu music " + Music());

		foreach (int p in new int[] { 1, 2 }) {
			toggleSushi sushi = GameObject.Find("P" + p + "sushi").GetComponent<toggleSushi>();
			sushi.Toggle();
			Say("Pressed P" + p + "'s sushi: selected, image " + ColorName(sushi.GetComponent<Image>().color) + ", sound " + sushi.audio.clip.name
				+ ", claims corner " + sushi.cornerSelected + ", its indicator " + (sushi.screenCornerIndicators[sushi.cornerSelected - 1].activeSelf ? "shown" : "hidden"));
		}
		GameObject.Find("white").GetComponent<scoreToggle>().Toggle();
		Say("Pressed the belt: " + settings.selections.startBeltStr + " (goal limit " + settings.selections.goalLimit + "), green button " + Shown("green") + ", white " + Shown("white"));
		// One frame lets the scripts' Update react to the two selected players and the belt before
		// the start button's colour is read again.
		Host.Tick();
		Say("Mode left at " + settings.selections.gameMode + ": start button " + StartColor());

		GameObject.Find("startButton").GetComponent<startButton>().Pressed();
		// The load runs at the end of a frame, so TickUntil returns right after it. The extra tick
		// then gives the new scene's behaviours their Start.
		int frames = TickUntil(1);
		Host.Tick();
		string groups = "";
		// GameObject.Find sees only active objects, so this lists just the level groups the menu
		// left showing.
		foreach (string g in new string[] { "duelLevels", "soccerLevels", "candyLevels", "kingLevels" }) if (GameObject.Find(g)) groups += (groups == "" ? "" : " ") + g;
		Say("Pressed start: transition played, LevelsMenu after " + frames + " frames; level groups shown: " + groups + "; menu music " + Music());

		GameObject.Find("duelLevelButton").GetComponent<SelectLevel>().Pressed();
		frames = TickUntil(2);
		Host.Tick();
		Say("Picked " + settings.selections.level.name + ": s1 after " + frames + " frames, level at " + GameObject.Find("duel_level_2").transform.position
			+ "; menu music " + Music() + "; tutorial " + Shown("Tutorial") + ", duel animation " + Shown("duelAnimation") + ", soccer animation " + Shown("soccerAnimation"));

		// A key counts as pressed down only in the frame after Press, and as released only in the
		// frame after Release, hence a tick after each.
		Host.Press(KeyCode.Space);
		Host.Tick();
		Host.Release(KeyCode.Space);
		Host.Tick();
		CameraSetup setup = Camera.main.GetComponent<CameraSetup>();
		Controls5_twoButtonTest p1 = setup.P1.GetComponent<Controls5_twoButtonTest>();
		Controls5_twoButtonTest p2 = setup.P2.GetComponent<Controls5_twoButtonTest>();
		Say("Pressed a key: tutorial " + Shown("Tutorial") + ", cursor " + (Screen.showCursor ? "shown" : "hidden") + "; P1 at " + p1.transform.position
			+ ", P2 at " + p2.transform.position + "; P1button " + Shown("P1button") + ", P2button " + Shown("P2button")
			+ "; belts P1 " + ColorName(p1.belt.material.color) + ", P2 " + ColorName(p2.belt.material.color));

		Host.Press("P1left");
		Host.Tick(2);
		Host.Release("P1left");
		Host.Tick(2);
		Say("P1 taps left: grounded " + p1.grounded + ", dash velocity " + p1.rigidbody.velocity);
		Host.Press("P2right");
		Host.Tick(12);
		// The squash is read while the button is still held, because letting go releases the jump
		// and restores the scale.
		float squash = p2.transform.localScale.y;
		Host.Release("P2right");
		Host.Tick(2);
		Say("P2 holds right 12 frames: squashed to " + squash.ToString("F2") + ", lets go: jump velocity " + p2.rigidbody.velocity + ", scale back " + p2.transform.localScale.y.ToString("F2"));

		// Each pass puts P2 beside P1 and drives P1's spinning sword through P2's torso. The loop
		// stops once the end screen is on, and the run fails with exit code 1 if three hits have
		// not ended the match.
		for (int hit = 1; !setup.endScreen.activeSelf; hit++) {
			if (hit > 3) {
				Say("The match did not end after three kills.");
				return 1;
			}
			if (p2.rigidbody.isKinematic) {
				// 160 frames of 0.02 s are 3.2 s, just past the 3 s that P2 stays out after a hit,
				// so P2 has respawned before it is moved again.
				Host.Tick(160);
				Say("P2 respawns at " + p2.transform.position + " (kinematic " + p2.rigidbody.isKinematic + ")");
			}
			// P2 goes to the same spot, 3 units to P1's right, on every pass, so each hit has the
			// same geometry.
			p2.transform.position = p1.transform.position + new Vector3(3, 0, 0);
			Host.Tick();
			Rigidbody sword = p1.sword.rigidbody;
			Vector3 rest = sword.transform.localPosition;
			sword.angularVelocity = new Vector3(0, 0, 10);
			// Over P2's torso, clear of its feet ball: the trail at the tip is 2.6 from P2's root, a killing band.
			sword.transform.position = p2.transform.position + new Vector3(0, 1.6f, 0);
			Host.Tick();
			Say("Hit " + hit + ": P1's spinning sword hits P2's torso: P2 " + (p2.rigidbody.isKinematic ? "cut in two and out for 3 s" : "untouched")
				+ ", P1's belt " + ColorName(p1.belt.material.color) + (setup.endScreen.activeSelf ? ", match over" : ""));
			// Putting the sword back and stopping its spin keeps one pass from carrying into the
			// next.
			sword.transform.localPosition = rest;
			sword.angularVelocity = Vector3.zero;
		}

		string panels = "";
		foreach (string panel in new string[] { "P1wins", "P1loses", "P2wins", "P2loses" }) if (GameObject.Find(panel)) panels += panel + " ";
		// The players count as "still in play" if either player object is still active.
		Say("End screen: " + panels + "shown; P1 and P2 " + (setup.P1.activeSelf || setup.P2.activeSelf ? "still in play" : "hidden") + ", cursor " + (Screen.showCursor ? "shown" : "hidden"));

		Host.Press(KeyCode.Escape);
		Host.Tick();
		Host.Release(KeyCode.Escape);
		// Escape goes through the end screen's GoToMenu back to SetupMenu. The tick after
		// TickUntil again gives the reloaded menu its Start.
		frames = TickUntil(0);
		Host.Tick();
		Say("Pressed Escape: SetupMenu after " + frames + " frames; P1 " + ColorName(GameObject.Find("P1sushi").GetComponent<Image>().color)
			+ ", P2 " + ColorName(GameObject.Find("P2sushi").GetComponent<Image>().color) + " (selected), green belt button " + Shown("green")
			+ ", splash " + Shown("SplashScreen") + ", menu music " + Music());
		return 0;
	}

	static void Say(string line) {
		System.Console.WriteLine(line);
	}

	// Ticks until the scene of that index is loaded; the number of frames it took.
	public static int TickUntil(int level) {
		int frames = 0;
		// The 1000-frame cap (20 s of game time) stops a scene that never loads from hanging the
		// run. In that case the result is 1000 and loadedLevel is still not the level asked for.
		while (Application.loadedLevel != level && frames < 1000) {
			Host.Tick();
			frames++;
		}
		return frames;
	}

	static string Label(string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static string Shown(string name) {
		// Find gives null for a missing or inactive object, which the implicit bool conversion
		// turns into "hidden".
		return GameObject.Find(name) ? "shown" : "hidden";
	}

	static string Music() {
		// Music counts as playing while any active object is tagged menuMusicPlayer, whatever its
		// AudioSource is doing.
		return GameObject.FindGameObjectWithTag("menuMusicPlayer") ? "playing" : "stopped";
	}

	static string StartColor() {
		// Only an exact match with Color.white counts as white. The disabled grey and any other
		// tint both print as grey.
		return GameObject.Find("startButton").GetComponent<Image>().color == Color.white ? "white" : "grey";
	}

	static string ColorName(Color c) {
		Color[] colors = { Color.white, Color.yellow, Color.green, Color.blue, Color.red, Color.black };
		string[] names = { "white", "yellow", "green", "blue", "red", "black" };
		// Matches are exact. A player colour such as (1, 0.4, 0.4), or any faded tint, matches
		// none of the six and prints as "coloured".
		for (int i = 0; i < colors.Length; i++) if (c == colors[i]) return names[i];
		return "coloured";
	}
}
