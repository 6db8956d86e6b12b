/*
 * Removes a fallen body: once this object drops below y = -20, its great-grandparent is frozen,
 * moved out of view and told it is out of view.
 */
using UnityEngine;

public class SushiVisibility : MonoBehaviour {
    private bool applicationQuiting = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (transform.position.y < -20)
        {
            if (transform.parent.parent != null)
            {
                // The body is handled only while both ancestors still simulate physics. Making it
                // kinematic below therefore stops this from repeating on later frames.
                if (!transform.parent.parent.rigidbody.isKinematic && !transform.parent.parent.parent.rigidbody.isKinematic)
                {
                    
                    transform.parent.parent.parent.rigidbody.velocity = new Vector3(0, 0, 0);
                    transform.parent.parent.parent.rigidbody.isKinematic = true;
                    // The body is shifted 1000 units along x to take it off-screen.
                    transform.parent.parent.parent.transform.position += new Vector3(1000, 0, 0);
                    transform.parent.parent.parent.GetComponent<Controls5_twoButtonTest>().OutOfView();
                }
                
            }
        }
	}

    void OnApplicationQuit()
    {
        applicationQuiting = true;
    }
}
