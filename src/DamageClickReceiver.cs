/*
 * Start and FixedUpdate are both empty, so this component adds no behaviour.
 */
using UnityEngine;

public class DamageClickReceiver : MonoBehaviour {
	
	void Start () {
		
	}
	
	void FixedUpdate () {
		
	}
}
