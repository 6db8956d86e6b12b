using UnityEngine;

/// <summary>
/// Space applies a spin while airborne, or a push while grounded. The grounded flag relies on
/// collisions with objects tagged "ground".
/// </summary>
public class Controls : MonoBehaviour {
	public bool grounded = false;
	bool spaceReleased = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The release is read once per frame here and acted on at the next physics step.
		if(Input.GetKeyUp(KeyCode.Space)){
			spaceReleased = true;
		}
	}
	void FixedUpdate(){
		if(spaceReleased){
			spaceReleased = false;
			if (!grounded) {
				rigidbody.AddRelativeTorque(new Vector3(0,0,3500));
			} else {
				rigidbody.AddRelativeForce( new Vector3(0,0,3500));
			}
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "ground"){
			grounded = true;
		}
	}
	void OnCollisionExit(Collision collision){
		if(collision.gameObject.tag == "ground"){
			grounded = false;
		}
	}
}
