using UnityEngine;
using Xunit;

// Job 5: the belt toggle cycles green, yellow, white with goal limits 3, 4, 5.
public class MenuTests : EngineTest {
	public MenuTests() {
		settings.selections = new settings.Selections();
	}

	[Fact]
	public void BeltTogglePressesGiveGoalLimitsThreeFourFive() {
		scoreToggle white = null;
		Host.Build(() => {
			GameObject parent = new GameObject("belt");
			parent.AddComponent<AudioSource>();
			scoreToggle[] toggles = new scoreToggle[3];
			string[] names = { "green", "yellow", "white" };
			for (int i = 0; i < 3; i++) {
				GameObject g = new GameObject(names[i]);
				g.transform.parent = parent.transform;
				toggles[i] = g.AddComponent<scoreToggle>();
			}
			foreach (scoreToggle t in toggles) {
				t.green = toggles[0].gameObject;
				t.yellow = toggles[1].gameObject;
				t.white = toggles[2].gameObject;
			}
			white = toggles[2];
		});
		Host.Tick();
		Assert.False(white.green.activeSelf);
		white.Toggle();
		Assert.Equal(3, settings.selections.goalLimit);
		Assert.Equal(Color.green, settings.selections.startBelt);
		Assert.True(white.green.activeSelf);
		white.green.GetComponent<scoreToggle>().Toggle();
		Assert.Equal(4, settings.selections.goalLimit);
		white.yellow.GetComponent<scoreToggle>().Toggle();
		Assert.Equal(5, settings.selections.goalLimit);
		Assert.Equal("white", settings.selections.startBeltStr);
	}
}
