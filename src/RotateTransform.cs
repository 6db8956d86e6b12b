using UnityEngine;

public class RotateTransform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Turns 10 degrees about z each physics step. At a 0.02 s step that is 500 degrees per
        // second.
        GetComponent<Transform>().Rotate(0, 0, 10);
	}
}
