/*
 * Greys the start button on every physics step unless the player selection is valid, and opens the
 * level menu only when it is pressed while white. Every mode needs at least one player. Duel, king
 * and soccer need two, and with teams on, a pair of exactly P1 and P3 or P2 and P4 is rejected.
 */
using UnityEngine;

public class startButton : MonoBehaviour {
	public Color disabledColor;
	public GameObject transition;
	
	void Start () {
	}
	
	void FixedUpdate () {
		if(NroOfPlayers() == 0) {
			ToggleDisabled(true);
		} else {
			ToggleDisabled(false);
		}

		// Later calls in the same step overwrite earlier ones, so the two-player check replaces
		// the one-player result and the pair checks replace both.
		if(settings.selections.gameMode == "duel" || settings.selections.gameMode == "king" || settings.selections.gameMode == "soccer") { // Check if TWO teams
			if(NroOfPlayers() < 2) {
				ToggleDisabled(true);
			} else {
				ToggleDisabled(false);
			}
			if(NroOfPlayers() == 2 && settings.selections.P1selected && settings.selections.P3selected && settings.selections.teams == "teams") { // If both on same team
				ToggleDisabled(true);
			}
			if(NroOfPlayers() == 2 && settings.selections.P2selected && settings.selections.P4selected && settings.selections.teams == "teams") {
				ToggleDisabled(true);
			}
		}
	}
	
	public void ToggleDisabled(bool disabled) {
		if(disabled) {
			gameObject.GetComponent<UnityEngine.UI.Image>().color = disabledColor;
		} else {
			gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
	}
	
	public void Pressed() {
		audio.Play();
		// The colour written by FixedUpdate is the only enable flag, so an exact match with white
		// is required.
		if(GetComponent<UnityEngine.UI.Image>().color == Color.white) { // Don't do stuff if button is pressed and it's SUPPOSED to be disabled...
			transition.GetComponent<Transition>().GoToScene("LevelsMenu");
		}
	}
	
	private int NroOfPlayers() {
		int nro = 0;
		if(settings.selections.P1selected) nro++;
		if(settings.selections.P2selected) nro++;
		if(settings.selections.P3selected) nro++;
		if(settings.selections.P4selected) nro++;
		return nro;
	}
}
