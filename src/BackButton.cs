using UnityEngine;

public class BackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Pressed()
    {
        audio.Play();
        // The scene name must match a scene included in the build settings.
        Application.LoadLevel ("SetupMenu");
    }
}
