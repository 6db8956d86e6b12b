using UnityEngine;

public class TeamModeTextScr : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        // Any teams value other than "teams" or "noTeams" leaves the text unchanged.
        switch (settings.selections.teams)
        {
            case "teams":
                GetComponent<UnityEngine.UI.Text>().text = "TEAMS";
                break;
            case "noTeams":
                GetComponent<UnityEngine.UI.Text>().text = "NO TEAMS";
                break;
        }
	}
}
