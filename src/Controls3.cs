/*
 * Works like the one-button control but takes input from pressed and notpressed messages instead
 * of reading an input axis. A release gives the sword a push of growing strength, followed by five
 * steps of strong torque back towards upright. Holding charges a jump and rights the body, and a
 * ray of 1.3 units sets grounded for any collider.
 */
using UnityEngine;

public class Controls3 : MonoBehaviour {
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
	public int buttonDownTime;
	bool buttonHeld;
	bool buttonHeldLastFrame;
	public int spinForce;
	public int torqueTime;
	// Use this for initialization
	void Start () {
		startColor = torso.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void pressed(){
		buttonHeld = true;
		buttonHeldLastFrame = true;
	}
	
	public void notpressed(){
		buttonHeld = false;
	}
	
	void FixedUpdate(){		
		//SWIPE ATTACK
		if(buttonHeldLastFrame && !buttonHeld){
			buttonHeldLastFrame = false;
			torqueTime = 5;
			rigidbody.angularDrag = 0;
			// spinForce gains 150 up to the 500 cap and loses 100 each step. From 0, a single
			// release pushes with 150, leaves 50, and reaches -50 on the next step. Quick repeated
			// releases build a stronger push.
			if(spinForce < 500){
				spinForce = spinForce + 150;
			}
			sword.rigidbody.AddForce(sword.transform.forward * spinForce);
		}
		
		if(spinForce > 0){
			spinForce -= 100;
			if(rigidbody.angularDrag < 5){
				rigidbody.angularDrag += 1;
			}
		}
		// Angular drag was zeroed on release and climbs back to 5 here, by up to 2 per step while
		// spinForce is positive.
		if(rigidbody.angularDrag < 5){
			rigidbody.angularDrag += 1;
		}
			
		if(torqueTime > 0){
			torqueTime--;
			if( transform.eulerAngles.z < 180f){
				rigidbody.AddTorque(new Vector3(0,0,-300000), ForceMode.Acceleration);
			} else {
				rigidbody.AddTorque(new Vector3(0,0,300000), ForceMode.Acceleration);
			}
		}
		//JUMP CHARGE
		if(buttonHeld){
			buttonDownTime++;
			if (jumpForce < 30f) {
				jumpForce += 1.5f;
				torso.renderer.material.color = new Color(torso.renderer.material.color.r + 0.02f ,torso.renderer.material.color.g ,torso.renderer.material.color.b ,torso.renderer.material.color.a );
			}
		} else {
			if(grounded){
				// The charge grows by 1.5 per held step, so a jump needs 11 held steps to pass 15.
				// It caps at 30 after 20 steps.
				if(jumpForce > 15f){
					rigidbody.velocity = transform.up * jumpForce;
					//JUMP UP
				}
			}
				jumpForce = 0;
				torso.renderer.material.color = startColor;
		}
		
		//UPRIGHT
		if(buttonHeld){
			if(transform.eulerAngles.z < 180f){
				rigidbody.AddRelativeTorque(new Vector3(0,0,-1f*(transform.eulerAngles.z/2.5f)));
			} else {
				rigidbody.AddRelativeTorque(new Vector3(0,0,(360f - transform.eulerAngles.z)/2.5f));
			}
		}
		
		
		RaycastHit hit;
		Ray ray = new Ray( transform.position, Vector3.up*-1 );
		// Any collider within 1.3 units below counts as ground here; no tag is checked.
		if (Physics.Raycast(ray, out hit, 1.3f)) {
			grounded = true;
			torso.rigidbody.angularDrag = 2f;
		} else {
			grounded = false;
			torso.rigidbody.angularDrag = 0f;
		}
	}

}
