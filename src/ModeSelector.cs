/*
 * Shows only the level group that matches the chosen game mode by deactivating the other three,
 * and records that the level selection screen has been visited.
 */
using UnityEngine;

public class ModeSelector : MonoBehaviour {
    public GameObject duelLevels;
    public GameObject soccerLevels;
    public GameObject candyLevels;
    public GameObject kingLevels;

    // Use this for initialization
    void Start () {
        // The splash screen logic reads this flag and hides itself at once when it is set.
        settings.selections.visitedLevelSelection = true;
        // The groups that match the mode are left in whatever active state the scene gave them. An
        // unrecognised mode hides nothing.
        if (settings.selections.gameMode == "duel"){
            soccerLevels.SetActive(false);
            candyLevels.SetActive(false);
            kingLevels.SetActive(false);
        }

        if (settings.selections.gameMode == "soccer"){
            duelLevels.SetActive(false);
            candyLevels.SetActive(false);
            kingLevels.SetActive(false);
        }

        if (settings.selections.gameMode == "candy"){
            soccerLevels.SetActive(false);
            duelLevels.SetActive(false);
            kingLevels.SetActive(false);
        }

        if (settings.selections.gameMode == "king"){
            soccerLevels.SetActive(false);
            duelLevels.SetActive(false);
            candyLevels.SetActive(false);
            // The king branch is the only one that also explicitly activates its own group.
            kingLevels.SetActive(true);
        }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Pressed(){

    }
}
