/*
 * Drives a thrown object's trail and its hits on fighters. Its mass grows with its scale at start,
 * and its trail lengthens with speed on each physics step. Any trigger contact faster than 15
 * units per second pushes the struck fighter, spawns the hit effect and applies damage, with
 * player and AI fighters handled through different controllers.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    public GameObject trailObject;
    public float trailLength;
    public GameObject riceEffect;

    // Use this for initialization
    void Start () {
        // Mass is multiplied by the length of the scale vector, so a scale of (1,1,1) multiplies
        // it by about 1.73.
        rigidbody.mass = transform.localScale.magnitude * rigidbody.mass;
    }
    
    void FixedUpdate () {
        // Above speed 12 the trail time is (speed - 5) / 2, so speed 20 gives 7.5 seconds; at or
        // below 12 the trail time is zero.
        if ( rigidbody.velocity.magnitude > 12 ) {
            trailLength = rigidbody.velocity.magnitude - 5;
            trailObject.GetComponent<TrailRenderer>().time = trailLength/2;
            
        } else {
            trailObject.GetComponent<TrailRenderer>().time = 0;
        }
    }

    void  OnTriggerEnter (Collider collision) {

        if ( rigidbody.velocity.magnitude > 15 ) {
            if (collision.gameObject.tag == "feetBall"){
                Vector3 relativePos = collision.gameObject.transform.position - transform.position;

                // The push points from the projectile to the target and scales with spin, not
                // linear speed: an angular speed of 3 gives a force of 300.
                collision.gameObject.rigidbody.AddForce( relativePos.normalized * ( rigidbody.angularVelocity.magnitude * 100 ) );

                bool  taked = false;

                                Instantiate ( riceEffect, trailObject.transform.position, Quaternion.identity );

                                // Foot hits report damage one unit above the foot's position.
                                taked = collision.gameObject.GetComponent<Controls5_twoButtonTest>().DoDamage( collision.gameObject.transform.position + Vector3.up );

                                // Rank is lost only in duel mode, and only when DoDamage returns
                                // true.
                                if ( taked && settings.selections.gameMode == "duel" )
                                    collision.gameObject.GetComponent<Controls5_twoButtonTest>().DemoteRank();     


            }

                        if (collision.gameObject.tag == "torso"){

                                Vector3 relativePos = collision.gameObject.transform.position - transform.position;

                                // Torso hits push and damage the parent object, which holds the
                                // rigidbody and the controller.
                                collision.gameObject.transform.parent.rigidbody.AddForce( relativePos.normalized * ( rigidbody.angularVelocity.magnitude * 100 ) );

                                bool  taked = false;

                                Instantiate ( riceEffect, trailObject.transform.position, Quaternion.identity );

                                taked = collision.gameObject.transform.parent.gameObject.GetComponent<Controls5_twoButtonTest>().DoDamage( collision.gameObject.transform.position );

                                if ( taked && settings.selections.gameMode == "duel" )
                                    collision.gameObject.transform.parent.gameObject.GetComponent<Controls5_twoButtonTest>().DemoteRank();     

            
                        }
            
            if (collision.gameObject.tag == "AI_feetBall"){
                Vector3 relativePos = collision.gameObject.transform.position - transform.position;

                collision.gameObject.rigidbody.AddForce( relativePos.normalized * ( rigidbody.angularVelocity.magnitude * 100 ) );

                                Instantiate ( riceEffect, trailObject.transform.position, Quaternion.identity );

                                // AI fighters go through controlsAI_2, whose result is ignored and
                                // which gets no rank demotion.
                                collision.gameObject.GetComponent<controlsAI_2>().DoDamage( collision.gameObject.transform.position + Vector3.up );


            }
            
                        if (collision.gameObject.tag == "AI_torso"){

                                Vector3 relativePos = collision.gameObject.transform.position - transform.position;

                                collision.gameObject.transform.parent.rigidbody.AddForce( relativePos.normalized * ( rigidbody.angularVelocity.magnitude * 100 ) );

                                Instantiate ( riceEffect, trailObject.transform.position, Quaternion.identity );

                                collision.gameObject.transform.parent.gameObject.GetComponent<controlsAI_2>().DoDamage( collision.gameObject.transform.position );

            
                        }
    }
    }
}
