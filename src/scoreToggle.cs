/*
 * Cycles the starting belt through green, yellow and white and back, with goal limits 3, 4 and 5.
 * On start, only the button named after settings.selections.startBeltStr stays active. Toggle
 * writes the next belt's name, colour and goal limit into the shared settings, then swaps which
 * button is visible.
 */
using UnityEngine;

public class scoreToggle : MonoBehaviour {
	public GameObject green;
	public GameObject yellow;
	public GameObject white;
	
	public AudioClip clickSound;
	
	void Start () {
		if(this.transform.name != settings.selections.startBeltStr) gameObject.SetActive(false);
	}
	
	void Update () {
	}
	
	public void Toggle() {
		transform.parent.audio.clip = clickSound;
		transform.parent.audio.Play();
		
		if(this.name == "green") {
			settings.selections.startBeltStr = "yellow";
			settings.selections.startBelt = Color.yellow;
			settings.selections.goalLimit = 4;
			
			green.SetActive(false);
			yellow.SetActive(true);
		}
		
		if(this.name == "yellow") {
			settings.selections.startBeltStr = "white";
			settings.selections.startBelt = Color.white;
			settings.selections.goalLimit = 5;
			
			yellow.SetActive(false);
			white.SetActive(true);
		}
		
		if(this.name == "white") {
			settings.selections.startBeltStr = "green";
			settings.selections.startBelt = Color.green;
			settings.selections.goalLimit = 3;
			
			white.SetActive(false);
			green.SetActive(true);
		}
	}
}
