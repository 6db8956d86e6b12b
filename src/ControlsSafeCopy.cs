using UnityEngine;

public class ControlsSafeCopy : MonoBehaviour {
	
	public bool grounded;
	public GameObject torso;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject sword;	
	
	public float negTorgue;
	public float posTorgue;
	public float jumpForce;
	public Color startColor;
	public GameObject hitMarker;
	public string button;
	public int buttonDownTime;
	
	bool buttonHeld;
	bool buttonHeldLastFrame;
	bool buttonReleased;
	
	public int spinForce;
	public int torqueTime;
	
	void Start () {
		startColor = torso.renderer.material.color;
	}
	
	void Update () {
		// The release is read once per frame here and acted on at the next physics step.
		if (Input.GetButtonUp (button)){
			buttonReleased = true;
		}
	}
	
	public void pressed () {
		buttonHeld = true;
		buttonHeldLastFrame = true;
	}
	public void notpressed () {
		buttonHeld = false;
		
	}
	
	
	void FixedUpdate () {
		
		// Release of the button: start 3 steps of counter-torque and add 200 to spinForce, up to a
		// cap that keeps it at or below 600.
		if (buttonHeldLastFrame == true){
			if (buttonHeld == false){
				buttonHeldLastFrame = false;				
				torqueTime = 3;
				rigidbody.angularDrag = 0;
				
				
				if (spinForce < 500){
					spinForce = spinForce + 200;
				}
				
				sword.rigidbody.AddForce(sword.transform.forward * spinForce);
			}
		}
		
		
		// spinForce decays by 100 per step, and angular drag climbs back by 1 or 2 per step up to
		// 5.
		if (spinForce > 0){
			spinForce -= 100;
			if (rigidbody.angularDrag < 5){
				rigidbody.angularDrag += 1;
			}
		}
		if (rigidbody.angularDrag < 5){
			rigidbody.angularDrag += 1;
		}
		
		// The GetButtonUp release read in Update repeats the release handling above, so one real
		// release can trigger the spin twice in the same step.
		if (buttonReleased){
			buttonReleased = false;
			
			
			torqueTime = 3;
			rigidbody.angularDrag = 0;
			
			
			if (spinForce < 500){
				spinForce = spinForce + 200;
			}
			
			sword.rigidbody.AddForce(sword.transform.forward * spinForce);
		}
		
		if (torqueTime > 0){
			torqueTime --;
			
			if (transform.eulerAngles.z < 180){
				rigidbody.AddTorque(new Vector3(0,0,-300000), ForceMode.Acceleration);	
			}
			else {
				rigidbody.AddTorque(new Vector3(0,0,300000), ForceMode.Acceleration);
			}
		}
		
		if (Input.GetButton (button)) {			
			buttonDownTime ++;			
			// The charge grows by 1.5 per step to 30 (20 steps), and a jump needs more than 15 (11
			// steps).
			if (jumpForce < 30){
				jumpForce += 1.5f;
				torso.renderer.material.color = new Color (torso.renderer.material.color.r + 0.02f, torso.renderer.material.color.g, torso.renderer.material.color.b, torso.renderer.material.color.a);
			}
		}
		else{
			if (grounded == true){
				if (jumpForce > 15){
					rigidbody.velocity = transform.up * jumpForce;
				}
			}
			jumpForce = 0;
			torso.renderer.material.color = startColor;
		}
		
		if (Input.GetButton (button)){
			if (transform.eulerAngles.z < 180){
				rigidbody.AddRelativeTorque(new Vector3(0,0,-1 * (transform.eulerAngles.z/3)));
			}
			else {
				rigidbody.AddRelativeTorque(new Vector3(0,0,(360-transform.eulerAngles.z)/3));
			}
		}
		
		RaycastHit hit;
		Ray ray = new Ray(transform.position, Vector3.up * -1);
		if (Physics.Raycast(ray, out hit, 1f))
		{//using the variables made, along with the ray made, and a float, do the following....
			// Only colliders tagged "ground" set grounded, and nothing else clears it while the
			// ray keeps hitting.
			if (hit.collider.tag == "ground") {//if an object called ground has been hit....
				grounded = true;//then this object is grounded... 
				torso.rigidbody.angularDrag = 2;
			}
		}
		else //otherwise.....
		{
			grounded = false;//this object is not grounded
			torso.rigidbody.angularDrag = 0;
		}
		
	}
}
