/*
 * Go shows the cursor, plays the attached sound and restores normal time before handing the named
 * scene to the camera's transition; Escape calls it when escMode is on.
 */
using UnityEngine;

public class GoTo : MonoBehaviour {
	
	public string scene;
	public bool escMode;
	
	void Start () {
		
	}
	
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape) && escMode == true){
			Go ();
		}
	}
	
	public void Go () {
		Screen.showCursor = true;
		audio.Play ();
		Time.timeScale = 1;
		Camera.main.GetComponent<CameraSetup>().transition.GetComponent<Transition>().GoToScene(scene);
	}
}
