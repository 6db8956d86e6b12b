using UnityEngine;

public class SplashScreenLogic : MonoBehaviour {
    int timer = 0;
	// Use this for initialization
	void Start () {
        // Skipped once the level screen has been visited.
        if (settings.selections.visitedLevelSelection){
            Deactivate();
        }else{
            GetComponent<UnityEngine.UI.Image>().enabled = true;

        }
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        timer++;
        // Hides the splash after 150 physics steps, 3 seconds at a 0.02 s step.
        if (timer > 150){
            Deactivate(); 
        }
	}


    void Deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
