/*
 * Flips between full-screen and windowed mode whenever ButtonUp is called.
 */
using UnityEngine;

public class ToggleFullScreen : MonoBehaviour {

  void Start () 
  {
  }
  
  public void ButtonUp () 
  {
		if (Screen.fullScreen) 
		{
			Screen.fullScreen = false;
		}
		else
		{
			Screen.fullScreen = true;
		}
	}
}
