/*
 * Drives one player's body from two hold inputs, set through pressed1/notpressed1 and
 * pressed2/notpressed2. Holding charges a jump while squashing the body, and holding past a dozen
 * steps also spins it. Releasing swings the sword and, if the body is grounded with enough charge,
 * launches it. DoDamage maps a hit point to one of four slice bands: a first side cut on bands 0
 * to 2 is survivable, but a hit on a band that already lost a side splits the body into flying
 * copies and moves it far away. Die, run directly or after DelayedRespawn's delay, restores every
 * slice and places the body at a spawn point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controls5_twoButtonTest_old : MonoBehaviour {
	
	public int playerNumber;
	
	public GameObject spawnPointPrefab;
	public GameObject emptyPrefab;
	GameObject spawnPointManager;
	Vector3 startPos;
	
	public bool grounded;
	public GameObject torso;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject sword;
	public GameObject glow;
	
	public GameObject stickModel;
	public GameObject swordModel;
	
	GameObject spawnPoint1;
	GameObject spawnPoint2;
	GameObject spawnPoint3;
	GameObject spawnPoint4;
	
	public float jumpForce;
	public Color startColor;
	public GameObject hitMarker;
	public string button;
	public int buttonDownTime;
	
	bool buttonHeld;
	bool buttonHeldLastFrame;
	
	/// <summary>
	/// Each pair is a live held flag and a latch set on press; FixedUpdate treats latch true with
	/// held false as a release and clears the latch, so each release is handled once.
	/// </summary>
	bool buttonHeld1;
	bool buttonHeldLastFrame1;
	bool buttonHeld2;
	bool buttonHeldLastFrame2;
	/// <summary>
	/// Counts physics steps held, rising by two per step when both buttons are held; it is reset
	/// only when neither is held.
	/// </summary>
	int buttonHeldTime;
	float buttonHeldRotation;
	
	/// <summary>
	/// DoDamage indexes all five arrays by band 0 to 3, and ResurrectCharacter and Die clear
	/// exactly four flags, so each array needs at least four entries.
	/// </summary>
	public GameObject[] mainSlices = new GameObject[4];
	public GameObject[] leftSlices = new GameObject[4];
	public GameObject[] rightSlices = new GameObject[4];
	public bool[] leftSlicesDead = new bool[4];
	public bool[] rightSlicesDead = new bool[4];
	
	string lastHeldSide = "left";
	
	public int spinForce;
	public int torqueTime;
	
	/// <summary>
	/// Start divides this by the slice count to get the band height DoDamage uses; 4.0 with four
	/// slices gives 1.0 per band.
	/// </summary>
	public float charHeight = 4.0f;
	
	/// <summary>
	/// Starts below whirlingCounterMin, so it doesn't count down until a jump sets it to 0; the
	/// ground check then reads its sign to pick torso drag.
	/// </summary>
	int whirlingCounter = -250;
	int whirlingCounterMin = -150;
	int whirlingCounterMax = 250;
	
	public Vector3 torsoColliderCenter;
	public Vector3 torsoColliderSize;
	
	public Vector3 startScale;
	
	public Renderer belt;
	
	float segmentHeight;
	float sidesHeight;
	
	
	void Start () {
		startPos = transform.position;
		// Replaces the prefab reference with the spawned instance, which FixedUpdate moves every
		// step.
		glow = (GameObject)Instantiate(glow, transform.position, Quaternion.identity);
		startScale = transform.localScale;
		belt.material.color = settings.selections.startBelt;
		
		segmentHeight = charHeight / mainSlices.Length;
		sidesHeight = charHeight / leftSlices.Length;
		
		GameObject newSP = (GameObject)Instantiate(spawnPointPrefab, transform.position, Quaternion.identity);
		// Registers a spawn point at the starting position and this player with the manager, whose
		// GetSpawnPoint Die uses outside soccer.
		GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().spawnPoints.Add(newSP);
		GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().players.Add(this.gameObject);
		
		// Cached so Die can undo the collider shrink that a band 3 cut applies.
		torsoColliderCenter = torso.GetComponent<BoxCollider>().center;
		torsoColliderSize = torso.GetComponent<BoxCollider>().size;
		
		if (settings.selections.gameMode == "soccer"){
			swordModel.SetActive(false);
			stickModel.SetActive(true);
		}
		else {
			swordModel.SetActive(true);
			stickModel.SetActive(false);
		}
		
		ResurrectCharacter();
	}
	
	/// <summary>
	/// Clears only the dead flags; Die also reactivates the slices and restores the collider.
	/// </summary>
	void ResurrectCharacter(){
		leftSlicesDead[0] = false;
		leftSlicesDead[1] = false;
		leftSlicesDead[2] = false;
		leftSlicesDead[3] = false;
		
		rightSlicesDead[0] = false;
		rightSlicesDead[1] = false;
		rightSlicesDead[2] = false;
		rightSlicesDead[3] = false;

	}
	
	public void pressed () {
		buttonHeld = true;
		buttonHeldLastFrame = true;
	}
	public void notpressed () {
		buttonHeld = false;
		
	}
	
	/// <summary>
	/// notpressed1 clears only the held flag, leaving the latch for FixedUpdate to consume as a
	/// release.
	/// </summary>
	public void pressed1 () {
		buttonHeld1 = true;
		buttonHeldLastFrame1 = true;
	}
	public void notpressed1 () {
		buttonHeld1 = false;
		
	}
	
	public void pressed2 () {
		buttonHeld2 = true;
		buttonHeldLastFrame2 = true;
	}
	public void notpressed2 () {
		buttonHeld2 = false;
		
	}
	
	void Update () {
		
		if (playerNumber == 1){
			if (Input.GetKeyDown(KeyCode.A)){
				pressed();
			}
			if (Input.GetKeyUp(KeyCode.A)){
				notpressed();
			}
		}
		
	}
	
	/// <summary>
	/// Waits the given seconds, then runs Die, which respawns the body.
	/// </summary>
	public IEnumerator DelayedRespawn (float time){
		
		yield return new WaitForSeconds (time);
		
		Die();
		
	}
	
	public void OutOfView (){
		// Coroutines can't run on an inactive object, so the delayed respawn is started only while
		// this one is active.
		if (this.gameObject.activeSelf) StartCoroutine(DelayedRespawn (3.0f));
	}
	
	void FixedUpdate () {
		
		// Keeps the glow 0.5 units in front of the torso and spins it 0.5 degrees per step.
		glow.transform.position = torso.transform.position + 0.5f * torso.transform.forward;
		glow.transform.Rotate(0, 0, 0.5f);
		
		
		
		if (grounded){				
							
			if (transform.eulerAngles.z < 180){
				rigidbody.AddTorque(new Vector3(0, 0, 3000), ForceMode.Acceleration);
			}
			else {
				rigidbody.AddTorque(new Vector3(0, 0, -3000), ForceMode.Acceleration);

			}
							
		}
			
		
		
		// Counts only after a jump resets it to 0, falling 0, -5, and so on down to -150 in 30
		// steps.
		if (whirlingCounter > whirlingCounterMin){
			whirlingCounter -= 5;
		}
		
		// Releasing button 1 pushes the sword backward along its forward axis and releasing button
		// 2 pushes it forward, only while the sword moves slower than 19.
		if (buttonHeldLastFrame1 == true){
			if (buttonHeld1 == false){
				buttonHeldLastFrame1 = false;
				lastHeldSide = "left";
				if (sword.rigidbody.velocity.magnitude < 19) sword.rigidbody.AddForce(sword.transform.forward * -50);
			}
		}
		if (buttonHeldLastFrame2 == true){
			if (buttonHeld2 == false){
				buttonHeldLastFrame2 = false;
				lastHeldSide = "right";
				if (sword.rigidbody.velocity.magnitude < 19) sword.rigidbody.AddForce(sword.transform.forward * 50);
			}
		}
		
		// Charging adds 2 per step while under 32.5, going 0, 2 … 32, 34, so it tops out at 34
		// after 17 steps. Each of those steps squashes y scale by 1% (about 0.84 at full) and
		// raises the sphere collider by 0.01.
		if ((buttonHeld1 == true) || (buttonHeld2 == true)) {			
			buttonDownTime ++;						
			if (jumpForce < 32.5f){
				jumpForce += 2;
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y*0.99f, transform.localScale.z);
				
				GetComponent<SphereCollider>().center = new Vector3(GetComponent<SphereCollider>().center.x, GetComponent<SphereCollider>().center.y+0.01f, GetComponent<SphereCollider>().center.z);
			}
		}
		else{
			// A grounded body jumps only if the charge passed 15, which takes at least 8 held
			// steps (16); a shorter tap is discarded.
			if (grounded == true){
				if (jumpForce > 15f) {
					rigidbody.velocity = transform.up * jumpForce;
					rigidbody.angularVelocity = new Vector3(0,0,0);
					torqueTime = 0;
					// Setting the counter to 0 makes the ground check pick drag 2 for this step
					// only; from the next step it is negative again.
					whirlingCounter = 0;
					
					//Stop any screwing
					transform.eulerAngles = new Vector3(0, -180, transform.eulerAngles.z);
					torso.transform.localRotation = Quaternion.Euler(270, torso.transform.localRotation.eulerAngles.y, torso.transform.localRotation.eulerAngles.z);
				}
			}
			// Runs every step with no button held, so charge never carries over between holds.
			jumpForce = 0;
			
			// Spin is cancelled every step no button is held. This is skipped while the body is
			// kinematic, which DoDamage sets after a kill until Die clears it.
			if (rigidbody.isKinematic == false){
				rigidbody.angularVelocity = new Vector3(0,0,0);
			}
			
			torso.renderer.material.color = startColor;
			// Undoes the charging squash and collider shift in one step.
			transform.localScale = startScale;
			GetComponent<SphereCollider>().center = new Vector3(0,0,0);
		}
		
		
		// Holding button 1 for more than 12 steps spins the body one way and button 2 the other;
		// with both held, the count doubles and the torques cancel.
		if (buttonHeld1 == true){
			buttonHeldTime ++;
			if (buttonHeldTime > 12){
				
				rigidbody.AddTorque(new Vector3(0, 0, 300000), ForceMode.Acceleration);
			}
		}
		
		if (buttonHeld2 == true){
			buttonHeldTime ++;
			if (buttonHeldTime > 12){
				rigidbody.AddTorque(new Vector3(0, 0, -300000), ForceMode.Acceleration);
			}
		}
		if (buttonHeldLastFrame1 == false && buttonHeld1 == true){
			buttonHeldRotation = transform.eulerAngles.z;
		}
		if (buttonHeldLastFrame2 == false && buttonHeld2 == true){
			buttonHeldRotation = transform.eulerAngles.z;
		}
		if ((buttonHeld1 == false)&&(buttonHeld2 == false)){
			buttonHeldTime = 0;
		}
		
		RaycastHit hit;
		// Casts 1.3 units straight down from the body's origin; hitting this object or its torso
		// doesn't count as ground.
		Ray ray = new Ray(transform.position, Vector3.up * -1);
		if (Physics.Raycast(ray, out hit, 1.3f))
		{//using the variables made, along with the ray made, and a float, do the following....
			if (hit.collider.gameObject != gameObject){
				if (hit.collider.gameObject != torso){
					grounded = true;
				}
				else grounded = false;
			}
			else grounded = false;
			
			// On any ray hit the torso gets drag 8 while the counter is negative and 2 otherwise;
			// in the air it gets none.
			if (whirlingCounter < 0){
				torso.rigidbody.angularDrag = 8;
			}
			else {
				torso.rigidbody.angularDrag = 2;
			}
		}
		else //otherwise.....
		{
			grounded = false;//this object is not grounded
			torso.rigidbody.angularDrag = 0;
		}
		
	}
	
	/// <summary>
	/// Undoes what DoDamage changes (dead flags, torso collider, hidden slices, kinematic state and
	/// the 1000 unit offset), then sets the body upright facing y -180.
	/// </summary>
	public void Die () {
		
		leftSlicesDead[0] = false;
		leftSlicesDead[1] = false;
		leftSlicesDead[2] = false;
		leftSlicesDead[3] = false;
		
		rightSlicesDead[0] = false;
		rightSlicesDead[1] = false;
		rightSlicesDead[2] = false;
		rightSlicesDead[3] = false;
		
		torso.GetComponent<BoxCollider>().center = torsoColliderCenter;
		torso.GetComponent<BoxCollider>().size = torsoColliderSize;

		
		foreach (GameObject ms in mainSlices){
			ms.SetActive(true);
		}
		foreach (GameObject ms in leftSlices){
			ms.SetActive(true);
		}
		foreach (GameObject ms in rightSlices){
			ms.SetActive(true);
		}
		
		// Soccer returns each player to its own start position; other modes ask the manager for a
		// spawn point.
		if (settings.selections.gameMode == "soccer"){
			transform.position = startPos;
		}
		else transform.position = GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().GetSpawnPoint().position;
		transform.rotation = Quaternion.identity;
		transform.eulerAngles = new Vector3 (0, -180, 0);
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3 (0, 0, 0);
	}
	
	public void AdvanceRank () {
		
		
		// This is checked before the upgrades, so reaching red doesn't end the match. The next
		// call while red hides the player buttons and players and shows the end screen.
		if (belt.material.color == Color.red){
			
			Camera.main.GetComponent<CameraSetup>().P1button.SetActive(false);
			Camera.main.GetComponent<CameraSetup>().P2button.SetActive(false);
			Camera.main.GetComponent<CameraSetup>().P3button.SetActive(false);
			Camera.main.GetComponent<CameraSetup>().P4button.SetActive(false);
			
			if (Camera.main.GetComponent<CameraSetup>().P1 != null) Camera.main.GetComponent<CameraSetup>().P1.SetActive(false);
			if (Camera.main.GetComponent<CameraSetup>().P2 != null) Camera.main.GetComponent<CameraSetup>().P2.SetActive(false);
			if (Camera.main.GetComponent<CameraSetup>().P3 != null) Camera.main.GetComponent<CameraSetup>().P3.SetActive(false);
			if (Camera.main.GetComponent<CameraSetup>().P4 != null) Camera.main.GetComponent<CameraSetup>().P4.SetActive(false);
			
			Camera.main.GetComponent<CameraSetup>().endScreen.SetActive(true);
			
		}
		
		// Ranks are tested from highest down, so a belt changed by one line can't match a later
		// one; in ascending order a white belt would climb to red in one call.
		if (belt.material.color == Color.blue) belt.material.color= Color.red;
		if (belt.material.color == Color.green) belt.material.color= Color.blue;
		if (belt.material.color == Color.yellow) belt.material.color= Color.green;
		if (belt.material.color == Color.white) belt.material.color= Color.yellow;
		
	}
	
	/// <summary>
	/// Returns true only on a kill. The band is the distance from the body's origin to the hit
	/// point, in any direction, divided by band height: with height 1.0, a hit 2.7 away gives band
	/// 2, and 4.0 or more away does nothing.
	/// </summary>
	public bool DoDamage (Vector3 hitPoint) {
		
		float differnceZ = Vector3.Distance(transform.position, hitPoint);
		float cutPart = Mathf.Floor(differnceZ/sidesHeight);
		
		if (cutPart >=0 && cutPart < 4){
			// Band 3 throws off a copy of its left slice, hides both side slices and shrinks the
			// torso collider's depth; it sets no dead flag and never kills, and once hidden,
			// further hits there do nothing.
			if (cutPart == 3){
				if (leftSlices[(int)cutPart].activeSelf){
					GameObject cut = (GameObject)Instantiate(leftSlices[(int)cutPart], leftSlices[(int)cutPart].transform.position, leftSlices[(int)cutPart].transform.rotation);
					cut.transform.localScale = transform.localScale;
					cut.AddComponent<DeleteGO>();
					cut.AddComponent<Rigidbody>();
					cut.AddComponent<BoxCollider>();
					cut.rigidbody.AddExplosionForce(1300, transform.position + new Vector3(Random.Range(-.25f, .25f), 0, -1), 15);

					leftSlices[(int)cutPart].SetActive(false);
					rightSlices[(int)cutPart].SetActive(false);
					
					Vector3 tempCenter = torso.GetComponent<BoxCollider>().center;
					torso.GetComponent<BoxCollider>().center = new Vector3(tempCenter.x, tempCenter.y, 0.26f);
					
					Vector3 tempSize = torso.GetComponent<BoxCollider>().size;
					torso.GetComponent<BoxCollider>().size = new Vector3(tempSize.x, tempSize.y, 2.17f);
				}
				


				return false;
			}
			else {
				// A band that already lost either side is a kill: the body splits at this band,
				// and the band itself is dropped.
				if (leftSlicesDead[(int)cutPart] || rightSlicesDead[(int)cutPart]){
					//game over, delete leg
					
					if ((int)cutPart > 0) {
						GameObject deadLeg = (GameObject)Instantiate(emptyPrefab, transform.position, Quaternion.identity);
						for (int k = 0; k < (int)cutPart; k++){
													
							GameObject mainSliceC = (GameObject)Instantiate(mainSlices[k], mainSlices[k].transform.position, mainSlices[k].transform.rotation);
							mainSliceC.transform.parent = deadLeg.transform;
							
							// Side slices already cut off are left out of the copies.
							if (leftSlicesDead[k] == false){
								GameObject leftSliceC = (GameObject)Instantiate(leftSlices[k], leftSlices[k].transform.position, leftSlices[k].transform.rotation);
								leftSliceC.transform.parent = deadLeg.transform;
							}
							if (rightSlicesDead[k] == false){
								GameObject rightSliceC = (GameObject)Instantiate(rightSlices[k], rightSlices[k].transform.position, rightSlices[k].transform.rotation);
								rightSliceC.transform.parent = deadLeg.transform;
							}
						}
						
						deadLeg.transform.localScale = transform.localScale;
						

						deadLeg.AddComponent<DeleteGO>();
						deadLeg.AddComponent<BoxCollider>();
						
						deadLeg.AddComponent<Rigidbody>();
						deadLeg.rigidbody.AddExplosionForce(1400, transform.position + new Vector3(Random.Range(0f, .2f), -0.5f, 0), 30);
					}
					
					// Bands above the cut, counted down from 3, form the other piece: a cut in
					// band 1 gives bands 3 and 2.
					if ((int)cutPart <= 3) {
						GameObject remaindeLeg = (GameObject)Instantiate(emptyPrefab, transform.position, Quaternion.identity);
						for (int k = 3; k > (int)cutPart; k--){
													
							GameObject mainSliceC = (GameObject)Instantiate(mainSlices[k], mainSlices[k].transform.position, mainSlices[k].transform.rotation);
							mainSliceC.transform.parent = remaindeLeg.transform;
							
							if (leftSlicesDead[k] == false){
								GameObject leftSliceC = (GameObject)Instantiate(leftSlices[k], leftSlices[k].transform.position, leftSlices[k].transform.rotation);
								leftSliceC.transform.parent = remaindeLeg.transform;
							}
							if (rightSlicesDead[k] == false){
								GameObject rightSliceC = (GameObject)Instantiate(rightSlices[k], rightSlices[k].transform.position, rightSlices[k].transform.rotation);
								rightSliceC.transform.parent = remaindeLeg.transform;
							}
						}
						remaindeLeg.transform.localScale = transform.localScale;
						remaindeLeg.AddComponent<DeleteGO>();
						remaindeLeg.AddComponent<BoxCollider>();
						
						
						remaindeLeg.AddComponent<Rigidbody>();
						remaindeLeg.rigidbody.AddExplosionForce(1400, transform.position + new Vector3(Random.Range(0f, -.2f), -0.5f, 0), 30);
					}
					
					// Freezes the body and moves it 1000 units along x; Die, run after the 3
					// second delay, undoes both.
					rigidbody.velocity = new Vector3 (0,0,0);
					rigidbody.isKinematic = true;
					transform.position = transform.position + new Vector3 (1000,0,0);
					
					if (this.gameObject.activeSelf) StartCoroutine(DelayedRespawn (3.0f));
					
					return true;
				}
				else {
					
					// The hit point's local x picks the side: positive cuts the right slice, and
					// zero or negative cuts the left.
					if (transform.InverseTransformPoint(hitPoint).x > 0){
						
						GameObject deadSlice = (GameObject)Instantiate(rightSlices[(int)cutPart], rightSlices[(int)cutPart].transform.position, rightSlices[(int)cutPart].transform.rotation);
						deadSlice.transform.localScale = transform.localScale;
						
						deadSlice.AddComponent<Rigidbody>();
						deadSlice.AddComponent<BoxCollider>();
						deadSlice.AddComponent<DeleteGO>();
						deadSlice.rigidbody.AddExplosionForce(1300, transform.position + new Vector3(Random.Range(-.25f, .25f), -0.25f, 0), 30);
						rightSlices[(int)cutPart].SetActive(false);
						// Marking the side dead makes the next hit on this band a kill.
						rightSlicesDead[(int)cutPart] = true;
						return false;
					}
					else {
						GameObject deadSlice = (GameObject)Instantiate(leftSlices[(int)cutPart], leftSlices[(int)cutPart].transform.position, leftSlices[(int)cutPart].transform.rotation);
						deadSlice.transform.localScale = transform.localScale;
						
						deadSlice.AddComponent<Rigidbody>();
						deadSlice.AddComponent<BoxCollider>();
						deadSlice.AddComponent<DeleteGO>();
						deadSlice.rigidbody.AddExplosionForce(1300, transform.position + new Vector3(Random.Range(-.25f, .25f), -0.25f, 0), 30);
						leftSlices[(int)cutPart].SetActive(false);
						leftSlicesDead[(int)cutPart] = true;
						return false;
					}
				}
			}
		}
		
		return false;
	}
}
