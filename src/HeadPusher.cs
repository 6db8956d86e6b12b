/*
 * Lets a spinning body knock others away: when another torso or feet ball touches this trigger
 * while its own torso moves faster than 4, it is pushed directly away from here.
 */
using UnityEngine;

public class HeadPusher : MonoBehaviour {
    public GameObject torso;
    public AudioClip[] batSounds;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "torso" || other.tag == "feetBall")
        {
            if (other.gameObject != torso)
            {
                if (torso.rigidbody.velocity.magnitude > 4)
                {
                    Vector3 direction =  other.transform.position - transform.position;
                    // The force scales with the torso's spin rather than its speed: an angular
                    // velocity of 2 gives a push of 380.
                    other.rigidbody.AddForce(direction.normalized * (torso.rigidbody.angularVelocity.magnitude * 190));
                }
            }
        }
    }
}
