/*
 * Down shows and Up hides the credits image and its text together.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsLogic : MonoBehaviour {

	public Image credits;
	public Text creditTexts;
	
	public int timer;
	public bool pressed = true;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void Down () {
		credits.enabled = true;
		creditTexts.enabled = true;
	}
	
	void Up () {
		credits.enabled = false;
		creditTexts.enabled = false;
	}
}
