/*
 * Cycles the game mode through duel, soccer, candy and king and back, using one button object per
 * mode named after it. On start, only the button whose name matches settings.selections.gameMode
 * stays active. Toggle on that button writes the next mode into the shared settings, hides itself
 * and shows the next button. Soccer and king force teams on and grey the teams button with
 * teamsDisabled, which stops teamToggle from switching teams off; candy and duel restore it to
 * white.
 */
using UnityEngine;

public class modeToggle : MonoBehaviour {
	public GameObject duel;
	public GameObject soccer;
	public GameObject candy;
	public GameObject king;
	public GameObject teams;
	public GameObject noTeams;
	
	public GameObject teamSymbol1;
	public GameObject teamSymbol2;
	public GameObject teamSymbol3;
	
	public Sprite teamIcon;
	public Sprite enemyIcon;
	
	public Color teamsDisabled;
	public AudioClip clickSound;
	
	void Start () {
		if(this.name != settings.selections.gameMode) gameObject.SetActive(false);
		if(settings.selections.gameMode == "soccer" || settings.selections.gameMode == "king") {
			teams.GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
			teams.transform.Find("Button").GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
		}
	}
	
	void Update () {
	}
	
	/// <summary>
	/// The checks test this.name one after another, and each branch writes a mode whose check comes
	/// earlier, so only the branch for the current name takes effect.
	/// </summary>
	public void Toggle() {
		transform.parent.audio.clip = clickSound;
		transform.parent.audio.Play();
		
		// Leaving duel for soccer sets the team/enemy/team icons and forces teams on before
		// greying that button.
		if(this.name == "duel") {
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			
			settings.selections.gameMode = "soccer";
			gameObject.SetActive(false);
			soccer.SetActive(true);
			
			settings.selections.teams = "teams";
			noTeams.SetActive(false);
			teams.SetActive(true);
			
			
			teams.GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
			teams.transform.Find("Button").GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
		}
		
		if(this.name == "soccer") {
			settings.selections.gameMode = "candy";
			gameObject.SetActive(false);
			candy.SetActive(true);
			
			teams.GetComponent<UnityEngine.UI.Image>().color = Color.white;
			teams.transform.Find("Button").GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
		
		// Leaving candy for king repeats the soccer setup: team icons, teams forced on, button
		// greyed.
		if(this.name == "candy") {
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			
			settings.selections.gameMode = "king";
			gameObject.SetActive(false);
			king.SetActive(true);
			
			settings.selections.teams = "teams";
			noTeams.SetActive(false);
			teams.SetActive(true);			
			
			teams.GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
			teams.transform.Find("Button").GetComponent<UnityEngine.UI.Image>().color = teamsDisabled;
		}
		
		if(this.name == "king") {
			settings.selections.gameMode = "duel";
			gameObject.SetActive(false);
			duel.SetActive(true);
			
			teams.GetComponent<UnityEngine.UI.Image>().color = Color.white;
			teams.transform.Find("Button").GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
	}
}
