/*
 * On trigger contact with a torso or foot collider, damages that fighter at the contact point,
 * spawns the hit effect, and demotes its rank when DoDamage returns true.
 */
using UnityEngine;

public class Blade : MonoBehaviour {

	public GameObject riceEffect;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		
	}
	
	void  OnTriggerEnter ( Collider other ) {

		if (other.tag == "torso"){

			bool  taked = false;

			// Torso colliders reach the controller through their parent, while foot colliders
			// carry it themselves.
			taked = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage( other.transform.position );

			Instantiate ( riceEffect, other.transform.position, Quaternion.identity );

			if ( taked )
				other.transform.parent.GetComponent<Controls5_twoButtonTest>().DemoteRank();	
			
		}
		

		if (other.tag == "feetBall"){

			bool  taked = false;

			taked = other.GetComponent<Controls5_twoButtonTest>().DoDamage( other.transform.position );

			Instantiate ( riceEffect, other.transform.position, Quaternion.identity );

			if ( taked )
				other.GetComponent<Controls5_twoButtonTest>().DemoteRank();					
			
		}
	}
}
