/*
 * Destroys its object on the 31st physics step when lifeTime is the default 30.
 */
using UnityEngine;

public class particleEffectDestroyer : MonoBehaviour {
	public int lifeTime = 30;
	
	void Start () {
	}
	
	void FixedUpdate () {
		lifeTime--;
		
		if(lifeTime < 0) {
			Destroy(gameObject);
		}
	}
}
