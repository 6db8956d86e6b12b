using UnityEngine;

public class SelectLevel : MonoBehaviour {
    public GameObject levelPrefab;
    public GameObject transition;
	// Use this for initialization
	void Start () {
        // Needs an object tagged Transition in the scene.
        transition = GameObject.FindGameObjectWithTag("Transition");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Pressed(){
        // The level is stored even when the button is not white. Only a white image starts the
        // switch to scene "s1".
        settings.selections.level = levelPrefab;

        if(GetComponent<UnityEngine.UI.Image>().color == Color.white){
            transition.GetComponent<Transition>().GoToScene("s1");
        }
    }
}
