/*
 * Switches between team play and free-for-all, using one button per state named teams or noTeams.
 * On start, only the button matching settings.selections.teams stays active. The three symbols
 * show team, enemy, team for teams and enemy on all three for noTeams. Toggle writes the other
 * value and swaps both the buttons and the icons.
 */
using UnityEngine;

public class teamToggle : MonoBehaviour {
	public GameObject teams;
	public GameObject noTeams;
	
	public GameObject teamSymbol1;
	public GameObject teamSymbol2;
	public GameObject teamSymbol3;
	
	public Sprite teamIcon;
	public Sprite enemyIcon;
	
	public AudioClip clickSound;
	
	void Start () {
		if(transform.name != settings.selections.teams) gameObject.SetActive(false);

		if(this.name == "teams" && settings.selections.teams == "teams") {
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
		}
		
		if(this.name == "noTeams" && settings.selections.teams == "noTeams") {
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
		}
	}
	
	void Update () {
	}
	
	public void Toggle() {
		transform.parent.audio.clip = clickSound;
		transform.parent.audio.Play();
		
		// Turning teams off requires a white button; modeToggle greys it for soccer and king, so
		// those modes keep teams on.
		if(this.name == "teams" && GetComponent<UnityEngine.UI.Image>().color == Color.white) {
			settings.selections.teams = "noTeams";
			noTeams.SetActive(true);
			teams.SetActive(false);
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
		}
		
		// Switching back to teams has no colour check.
		if(this.name == "noTeams") {
			settings.selections.teams = "teams";
			noTeams.SetActive(false);
			teams.SetActive(true);
			teamSymbol1.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
			teamSymbol2.GetComponent<UnityEngine.UI.Image>().sprite = enemyIcon;
			teamSymbol3.GetComponent<UnityEngine.UI.Image>().sprite = teamIcon;
		}
	}
}
