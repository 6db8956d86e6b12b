using UnityEngine;

public class MainMenuGlows : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Shows the glow only while the team setting is "teams", and rechecks it every physics
        // step.
        if (settings.selections.teams == "teams"){
            GetComponent<UnityEngine.UI.Image>().enabled = true;
        }else{
            GetComponent<UnityEngine.UI.Image>().enabled = false;
        }

	}
}
