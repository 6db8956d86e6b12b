using UnityEngine;

public class RotateImage : MonoBehaviour {
    public float rotationSpeed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Turns rotationSpeed degrees per physics step, so the speed follows the fixed timestep,
        // not the frame rate.
        GetComponent<RectTransform>().Rotate(0, 0, rotationSpeed);
	}
}
