/*
 * Each physics step sets the attached Text to a display title for the selected game mode; an
 * unlisted mode leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeTextScr : MonoBehaviour {
	
	void Start () {
		
	}
	
	void FixedUpdate () {
		switch (settings.selections.gameMode)
		{
		case "soccer":
			GetComponent<Text>().text = "SOCCER";
			break;
		case "duel":
			GetComponent<Text>().text = "DUEL";
			break;
		case "candy":
			GetComponent<Text>().text = "AI CANDY";
			break;
		case "king":
			GetComponent<Text>().text = "KING OF THE HILL";
			break;
		}
	}
}
