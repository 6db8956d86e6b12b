/*
 * Shows the tutorial animation for the selected game mode and closes it on a key press. Closing
 * hides the cursor and asks the main camera's CameraSetup to spawn the characters.
 */
using UnityEngine;

public class TutorialScr : MonoBehaviour {
	public GameObject tutorial;
	public GameObject duelAnimation;
	public GameObject soccerAnimation;
	public GameObject candyAnimation;
	public GameObject kingAnimation;
	// Use this for initialization
	void Start () {
		// Each mode hides the other three animations; a mode string that matches none leaves all
		// four active.
		if(settings.selections.gameMode=="duel")
		{
			soccerAnimation.SetActive(false);
			candyAnimation.SetActive(false);
			kingAnimation.SetActive(false);
		}
		if(settings.selections.gameMode=="soccer")
		{
			duelAnimation.SetActive(false);
			candyAnimation.SetActive(false);
			kingAnimation.SetActive(false);
		}
		if(settings.selections.gameMode=="candy")
		{
			soccerAnimation.SetActive(false);
			duelAnimation.SetActive(false);
			kingAnimation.SetActive(false);
		}
		if(settings.selections.gameMode=="king")
		{
			soccerAnimation.SetActive(false);
			duelAnimation.SetActive(false);
			candyAnimation.SetActive(false);
		}
	}
		
	// Update is called once per frame
	void Update () {
		if(Input.anyKey)
		{
			ShutTutorial();
		}
	}
	
	void ShutTutorial()
	{
		Screen.showCursor = false;
		tutorial.SetActive(false);
		// Spawning waits until the tutorial is dismissed.
		Camera.main.GetComponent<CameraSetup>().SpawnCharacters();
	}
}
