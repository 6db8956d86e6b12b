/*
 * Drives a one-button character through physics. Holding the named input charges jumpForce,
 * reddens the torso and pushes the body upright. Releasing it swings the left hand. A short
 * downward ray decides grounded, which gates the jump and sets the torso's angular drag.
 */
using UnityEngine;

public class Controls2 : MonoBehaviour {
	public bool grounded = false;
	public GameObject torso;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject sword;
	public float negTorgue = 0;
	public float posTorgue = 0;
	public float jumpForce = 0;
	public Color startColor;
	
	public GameObject hitMarker;
	public string button;
	bool buttonReleased = false;
	// Use this for initialization
	void Start () {
		startColor = torso.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () {
		// The release is read once per frame here and acted on at the next physics step.
		if(Input.GetButtonUp(button)){
			buttonReleased = true;
		}
	}
	void FixedUpdate(){
		//SWIPE ATTACK
		if(buttonReleased){
			buttonReleased = false;
			if (grounded) {
				leftHand.rigidbody.AddForce(torso.transform.forward * 50f);
			}
			// The sword swing applies only within 30 degrees of upright; eulerAngles.z wraps at
			// 360, hence the two tests.
			if( transform.eulerAngles.z < 30f || transform.eulerAngles.z > 330f ){
				leftHand.rigidbody.AddForce(sword.transform.forward * 250f);
			}
		}
		
		//JUMP CHARGE
		if(Input.GetButton(button)){
			// The charge grows by 1.5 each step up to 30. The jump needs more than 15, which takes
			// 11 held steps. A release while airborne discards the charge.
			if (jumpForce < 30f) {
				jumpForce += 1.5f;
				torso.renderer.material.color = new Color(torso.renderer.material.color.r + 0.02f ,torso.renderer.material.color.g ,torso.renderer.material.color.b ,torso.renderer.material.color.a );
			}
		} else {
			if(grounded){
				if(jumpForce > 15f){
					rigidbody.velocity = transform.up * jumpForce;
				}
			}
			jumpForce = 0;
			torso.renderer.material.color = startColor;
		}
		
		//UPRIGHT
		if(Input.GetButton(button)){
			if(transform.eulerAngles.z < 180f){
				rigidbody.AddRelativeTorque(new Vector3(0,0,-1f*(transform.eulerAngles.z/1f)));
			} else {
				rigidbody.AddRelativeTorque(new Vector3(0,0,(360f - transform.eulerAngles.z)/1f));
			}
		}
		
		RaycastHit hit;
		Ray ray = new Ray( transform.position, Vector3.up*-1 );
		// A hit on an object not tagged ground moves the marker but leaves grounded as it was.
		if (Physics.Raycast(ray, out hit, 1f)) {
			hitMarker.transform.position = hit.point;
			if( hit.collider.tag == "ground"){
				grounded = true;
				torso.rigidbody.angularDrag = 2f;
			}
		} else {
			grounded = false;
			torso.rigidbody.angularDrag = 0f;
		}
	}

}
