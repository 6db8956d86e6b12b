using UnityEngine;

/// <summary>
/// Space applies a spin while airborne, or a push while grounded. The grounded flag relies on
/// collisions with objects tagged "ground".
/// </summary>
public class Controls : MonoBehaviour {
	public bool grounded = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	void FixedUpdate(){
		if(Input.GetKeyUp(KeyCode.Space)){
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
