/*
 * Drives one player's menu button, keeping its colour, a claimed screen corner and that corner's
 * indicator in step with the shared settings.selections state. Start rebuilds the look from that
 * state, and Toggle flips the player's selected flag, picks a sound, and claims or frees a corner.
 * A corner field holding 5 is free; otherwise it holds the number of the player who claimed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class toggleSushi : MonoBehaviour {
	
	/// <summary>
	/// Player slot, 1 to 4; picks which selected flag is used and is the value written into a
	/// claimed corner.
	/// </summary>
	public int number;
	public Color color;
	/// <summary>
	/// Indicators in order left-down, right-down, left-up, right-up, matching corner codes 1 to 4
	/// at indices 0 to 3.
	/// </summary>
	public GameObject[] screenCornerIndicators = new GameObject[4];
	/// <summary>
	/// Code of the corner this button claimed; the starting 10 matches no corner, so UnSelectCorner
	/// changes nothing until one is claimed.
	/// </summary>
	public int cornerSelected = 10;

	void Start () {
		
		// Indicators are siblings found by name under the parent, and must be filled before
		// RestoreCorner uses them.
		screenCornerIndicators[0] = transform.parent.FindChild("ScreenCornerIndicator1").gameObject;
		screenCornerIndicators[1] = transform.parent.FindChild("ScreenCornerIndicator2").gameObject;
		screenCornerIndicators[2] = transform.parent.FindChild("ScreenCornerIndicator3").gameObject;
		screenCornerIndicators[3] = transform.parent.FindChild("ScreenCornerIndicator4").gameObject;
		RestoreCorner();
		if (number == 1) {
			if (settings.selections.P1selected == true) {
				GetComponent<Image>().color = Color.white;
			} else {
				GetComponent<Image>().color = color;
			}
		}
		if (number == 2) {
			if (settings.selections.P2selected == true) {
				GetComponent<Image>().color = Color.white;
			} else {
				GetComponent<Image>().color = color;
			}
		}
		if (number == 3) {
			if (settings.selections.P3selected == true) {
				GetComponent<Image>().color = Color.white;
			} else {
				GetComponent<Image>().color = color;
			}
		}
		if (number == 4) {
			if (settings.selections.P4selected == true) {
				GetComponent<Image>().color = Color.white;
			} else {
				GetComponent<Image>().color = color;
			}
		}	
	
	
	}
	
	// Update is called once per frame
	void Update () {
		
	
	
	}	
	
	public void Toggle() {
		
		if (number == 1) {
			if (settings.selections.P1selected == true) {
				settings.selections.P1selected = false;
				GetComponent<Image>().color = color;
				UnSelectCorner();
				// Deselecting uses the click sound, selecting uses the player's own sound from the
				// main camera's MenuScreenSetup.
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().clickSound;
				
				// All four indicators are hidden, not only the claimed one.
				foreach (GameObject gobj in screenCornerIndicators) {
					gobj.SetActive(false);
				}
				
			} else {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().char1sound;
				settings.selections.P1selected = true;
				GetComponent<Image>().color = Color.white;
				SelectCorner();
			}
			
		}
		if (number == 2) {
			if (settings.selections.P2selected == true) {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().clickSound;
				settings.selections.P2selected = false;
				GetComponent<Image>().color = color;
				UnSelectCorner();
				foreach (GameObject gobj in screenCornerIndicators) {
					gobj.SetActive(false);
				}
			} else {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().char2sound;
				settings.selections.P2selected = true;
				GetComponent<Image>().color = Color.white;
				SelectCorner();
			}
			
		}
		if (number == 3) {
			if (settings.selections.P3selected == true) {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().clickSound;
				settings.selections.P3selected = false;
				GetComponent<Image>().color = color;
				UnSelectCorner();
				foreach (GameObject gobj in screenCornerIndicators) {
					gobj.SetActive(false);
				}
			} else {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().char3sound;
				settings.selections.P3selected = true;
				GetComponent<Image>().color = Color.white;
				SelectCorner();
			}
			
		}
		if (number == 4) {
			if (settings.selections.P4selected == true) {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().clickSound;
				settings.selections.P4selected = false;
				GetComponent<Image>().color = color;
				UnSelectCorner();
				foreach (GameObject gobj in screenCornerIndicators) {
					gobj.SetActive(false);
				}
				
			} else {
				audio.clip = Camera.main.GetComponent<MenuScreenSetup>().char4sound;
				settings.selections.P4selected = true;
				GetComponent<Image>().color = Color.white;
				SelectCorner();
			}
			
		}
		// Plays the clip chosen above; a number outside 1 to 4 replays the current clip.
		audio.Play();
	}
	
	/// <summary>
	/// Frees the claimed corner by writing 5 back to it.
	/// </summary>
	private void UnSelectCorner() {
		if (cornerSelected == 1) {
			settings.selections.leftDownCorner = 5;
		}
		if (cornerSelected == 2) {
			settings.selections.rightDownCorner = 5;
		}
		if (cornerSelected == 3) {
			settings.selections.leftUpCorner = 5;
		}
		if (cornerSelected == 4) {
			settings.selections.rightUpCorner = 5;
		}
	}
	
	
	/// <summary>
	/// Claims the first free corner in the order left-down, right-down, left-up, right-up. For
	/// example, if leftDownCorner already holds 2, player 3 sets rightDownCorner to 3, shows
	/// indicator 1 and sets cornerSelected to 2. Returns false and shows nothing when all four are
	/// taken.
	/// </summary>
	private bool SelectCorner() {
		if (settings.selections.leftDownCorner == 5) {
			settings.selections.leftDownCorner = number;
			screenCornerIndicators[0].SetActive(true);
			cornerSelected = 1;
			return true;
		}
		if (settings.selections.rightDownCorner == 5) {
			settings.selections.rightDownCorner = number;
			screenCornerIndicators[1].SetActive(true);
			cornerSelected = 2;
			return true;
		}
		if (settings.selections.leftUpCorner == 5) {
			settings.selections.leftUpCorner = number;
			screenCornerIndicators[2].SetActive(true);
			cornerSelected = 3;
			return true;
		}
		if (settings.selections.rightUpCorner == 5) {
			settings.selections.rightUpCorner = number;
			screenCornerIndicators[3].SetActive(true);
			cornerSelected = 4;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// If several corners hold this player's number, the last one checked sets cornerSelected.
	/// </summary>
	private void RestoreCorner() {
		if (settings.selections.leftDownCorner == number) {
			screenCornerIndicators[0].SetActive(true);
			cornerSelected = 1;
		}
		if (settings.selections.rightDownCorner == number) {
			screenCornerIndicators[1].SetActive(true);
			cornerSelected = 2;
		}
		if (settings.selections.leftUpCorner == number) {
			screenCornerIndicators[2].SetActive(true);
			cornerSelected = 3;
		}
		if (settings.selections.rightUpCorner == number) {
			screenCornerIndicators[3].SetActive(true);
			cornerSelected = 4;
		}
	
	}
	
}
