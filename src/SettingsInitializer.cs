/*
 * Prepares shared settings before the scene runs: it caps the frame rate, creates the selections
 * object if none exists yet, and picks a default level for duel, soccer and candy modes.
 */
using UnityEngine;

public class SettingsInitializer : MonoBehaviour {

	// Use this for initialization
    void Awake() {
        Application.targetFrameRate = 60;
        // An existing selections object is kept, so choices survive scene reloads.
        if (settings.selections == null){
            settings.selections = new settings.Selections();
        }

        // King mode and unknown modes get no default level here.
        if (settings.selections.gameMode == "duel"){
            
            settings.selections.level = Resources.Load("duel_level_2") as GameObject;
        }

        if (settings.selections.gameMode == "soccer"){
            settings.selections.level = Resources.Load("soccer_level_1") as GameObject;
        }

        if (settings.selections.gameMode == "candy"){
            settings.selections.level = Resources.Load("candy_level_1") as GameObject;
        }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
