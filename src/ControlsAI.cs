/*
 * Each physics step applies a relative z torque equal to minus the tilt, so z 30 gives -30 and z
 * 330 gives +30, pushing the body back toward zero.
 */
using UnityEngine;

public class ControlsAI : MonoBehaviour {
	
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
	
	void Start () {
	}
	
	void Update () {
		
	}
	
	void FixedUpdate () {
		
		if (transform.eulerAngles.z < 180){
			rigidbody.AddRelativeTorque(new Vector3(0,0,-1 * (transform.eulerAngles.z/1)));
		}
		else {
			rigidbody.AddRelativeTorque(new Vector3(0,0,(360-transform.eulerAngles.z)/1));
		}
		
	}
}
