/*
 * Fades out a detached piece over 120 physics steps: it shrinks 2% per step, is retagged
 * flyingPiece halfway, and is destroyed at zero or once below y -30.
 */
using UnityEngine;

public class DeleteGO : MonoBehaviour {
	
	Vector3 rotatePoint;
	int timer = 120;
	
	void Start () {
	}
	
	void FixedUpdate () {
		timer -- ;
		transform.localScale *= 0.98f;
		
		if (timer == 60){
			tag = "flyingPiece";
		}
		
		if (transform.position.y < -30 || timer == 0){
			Destroy(gameObject);
		}
			
			
		transform.RotateAround(rotatePoint + transform.position, Vector3.left, 20 * Time.deltaTime);
	}
}
