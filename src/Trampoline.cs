/*
 * Launches anything tagged as a character part, ball or Tupperware that stays inside this trigger,
 * using an explosion force from below, plays a random trampoline sound and pulses the pad's scale.
 * OnTriggerStay sets pulse, and FixedUpdate grows the scale until it passes the reset limit.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour {
	public bool pulse;
	public Vector3 startScale;
	
	public AudioClip[] trampolineSounds;
	
	// Use this for initialization
	void Start () {
		// Recorded before any pulse so FixedUpdate has a size to snap back to.
		startScale = transform.localScale;
		trampolineSounds = Camera.main.GetComponent<CameraSetup>().trampolineSounds;
		gameObject.AddComponent<AudioSource>();
	}
	
	void FixedUpdate () 
	{
		// pulse code
		if(pulse)
		{
			transform.localScale = transform.localScale*1.01f;
		}
		// Resets once 0.9 times the scale outgrows the start size, which is past about 1.11 times
		// the start. At 1% per step that takes 11 steps (1.01^11 ≈ 1.116). A body that stays in
		// the trigger sets pulse again on each physics step.
		if((transform.localScale*.9f).magnitude > startScale.magnitude)
		{
			pulse = false;
			transform.localScale = startScale;
		}
	}
	
	void OnTriggerStay( Collider other ) 
	{
		if(other.tag == "torso")
		{
			// A torso pushes its parent's rigidbody. Force grows with speed: a body moving at 5
			// gets (10+5)*10 = 150, from a point 5 units below it with radius 15.
			other.transform.parent.rigidbody.AddExplosionForce((10 + other.transform.parent.rigidbody.velocity.magnitude)*10, other.transform.position - new Vector3(0,5,0), 15);
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		}
		if(other.tag == "feetBall")
		{
			other.rigidbody.AddExplosionForce((10 + other.rigidbody.velocity.magnitude)*10, other.transform.position - new Vector3(0,5,0), 15);
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		}
		if(other.tag == "Ball")
		{
			other.rigidbody.AddExplosionForce((50 + other.rigidbody.velocity.magnitude)*3, transform.position - new Vector3(0,5,0), 20);
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		}
		if(other.tag == "Tupperware")
		{
			other.rigidbody.AddExplosionForce((50 + other.rigidbody.velocity.magnitude)*3, transform.position - new Vector3(0,5,0), 20);
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		}
		if(other.tag == "AI_torso")
		{
			other.transform.parent.rigidbody.AddExplosionForce((50 + other.transform.parent.rigidbody.velocity.magnitude)*3, transform.position - new Vector3(0,5,0), 20);
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		}
		if(other.tag == "AI_feetBall")
		{
			other.rigidbody.AddExplosionForce( (50 + other.rigidbody.velocity.magnitude) * 3, transform.position - new Vector3( 0, 5, 0 ), 20 );
			print ( (50 + other.rigidbody.velocity.magnitude) * 58 );
			pulse = true;
			audio.clip = trampolineSounds[Random.Range(0, trampolineSounds.Length)];
			audio.Play();
		} 
	}
}
