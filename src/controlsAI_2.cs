/*
 * Drives a computer-controlled fighter on the physics step. FixedUpdate places the glow and the
 * indicator object, checks for ground with a short downward ray, and every ticktime steps runs
 * AItick, AngleSetter and CheckPlayerDistances in that order. AItick moves between a Stand state,
 * which waits a random time and picks a lean target, and a Jump state, which squashes the body and
 * then launches it. DoDamage cuts the body into two falling pieces at the hit height and hides and
 * freezes the fighter. Two seconds later Die moves it to a spawn point and reenables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class controlsAI_2 : MonoBehaviour {
	public GameObject sword;
	public GameObject torso;
	public float spinForce = 1;
	public TrailRenderer trailRenderer;
	public GameObject particleEffectRespawnPrefab;
	/// <summary>
	/// AItick handles only these two strings; any other value skips both states but still runs the
	/// spin code.
	/// </summary>
	public string AImode = "Stand"; //Stand, Jump
	public GameObject glow;
	public GameObject candyAngleIndicator;
	public bool spin = false;
	public bool grounded = false;
	public float jumpTicks = 0; //How many ticks have passed while in the Jump state
	private Vector3 startScale;
	public float targetAngle;
	public SpawnPointsManager spawnPointsManager;
	public CameraSetup cameraSetup;
	public GameObject emptyPrefab;
	
	/// <summary>
	/// Counts down once per FixedUpdate; at 0 the AI methods run and it resets to ticktime, so with
	/// 4 they run on every fourth physics step.
	/// </summary>
	public int tick = 1;
	public int ticktime = 4; //Every how many ticks do we run AI
	
	public int desiredJumpTicks = 15; //Random range(15, 30)
	
	public int standTime = 10; //Random Range(45, 135)
	
	/// <summary>
	/// DoDamage uses indices 0 to 3 directly, and segmentHeight divides charHeight by the array
	/// length.
	/// </summary>
	public GameObject[] mainSlices = new GameObject[4];
	private float segmentHeight;
	
	/// <summary>
	/// Set by GetJumpForce; AItick reads it before the next launch and picks a diagonal jump when
	/// it is below 9, so it starts at 10.
	/// </summary>
	public float hitUpdist = 10;
	
	/// <summary>
	/// With 3 and four slices, segmentHeight is 0.75.
	/// </summary>
	public float charHeight = 3;
	private float sidesHeight;
	/// <summary>
	/// Recorded in Start and written back in Die, so a respawn restores the torso box collider.
	/// </summary>
	public Vector3 torsoColliderCenter;
	public Vector3 torsoColliderSize;
	
	private AudioClip[] swordSounds;
	public AudioClip deathSound;
	public AudioClip jumpSound;
	public AudioClip charSound;
	public Texture[] textureArray = new Texture[3];
    
	void Start () {
		swordSounds = Camera.main.GetComponent<CameraSetup>().swordSounds;
		spawnPointsManager = GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>();
		// The indicator comes from emptyPrefab and is placed each step by FixedUpdate.
		candyAngleIndicator = (GameObject) Instantiate(emptyPrefab, transform.position, Quaternion.identity);
		cameraSetup = Camera.main.GetComponent<CameraSetup>();
		
		// DoDamage divides by this, so it must be set before any hit arrives.
		segmentHeight = charHeight/mainSlices.Length;
		torsoColliderCenter = torso.GetComponent<BoxCollider>().center;
		torsoColliderSize = torso.GetComponent<BoxCollider>().size;
		
		startScale = transform.localScale;
		// Integer Random.Range excludes the upper bound, so the index runs from 0 to Length-1 and
		// every slice gets the same texture.
		int textureInt = Random.Range(0, textureArray.Length);
		foreach( GameObject slice in mainSlices) {
			slice.renderer.material.mainTexture = textureArray[textureInt];
		}
		
		// Random push of up to 350 on each of x and y; Die repeats it on respawn.
		transform.rigidbody.AddForce(new Vector3(Random.Range(-350f, 350f), Random.Range(-350f, 350f), 0));
	}
	
	void FixedUpdate () {
		glow.transform.position = torso.transform.position + 0.5f * torso.transform.forward + new Vector3(0, 0, -0.3f);

		// Kept 2 units above the body origin; AngleSetter compares its x with the torso x.
		candyAngleIndicator.transform.position = transform.position + Vector3.up*2;
		
		tick--;
		if(tick == 0) {
			AItick();
			AngleSetter();
			CheckPlayerDistances();
			tick = ticktime;
		} 
		
		RaycastHit hit;
		// A 1.3-long ray down from the origin sets grounded, which AItick needs before a jump. On
		// the ground the torso gets angular drag 2 to damp its spin; in the air it gets 0.
		Ray ray = new Ray(transform.position, Vector3.up*-1);
		if (Physics.Raycast(ray, out hit, 1.3f)) {		
			grounded = true;
			torso.rigidbody.angularDrag = 2f;
		} else {
			grounded = false;
			torso.rigidbody.angularDrag = 0f;
		}
	}

	/// <summary>
	/// Casts a ray 100 units along torso forward from 3 units ahead of the body, stores the hit
	/// distance in hitUpdist and returns twice that distance plus a random 10 to 15, capped at 45.
	/// Example: distance 12 gives 34 to 39, and distance 20 gives 50 to 55, clipped to 45.
	/// </summary>
	float GetJumpForce() {		
		RaycastHit hit;
		Ray ray = new Ray(transform.position + torso.transform.forward*3, torso.transform.forward);
		Physics.Raycast(ray, out hit, 100);
		hitUpdist = hit.distance;
		float jumpForce = hit.distance * 2f + Random.Range(10f, 15f);
		if(jumpForce > 45f) {
			jumpForce = 45f;
		}
		
		return jumpForce;
	}
	
	/// <summary>
	/// Six equal z torques add 5,400,000 in total, as acceleration so mass does not scale it. The
	/// torque is positive while the indicator-minus-torso x offset is below targetAngle and
	/// negative otherwise, so the torso is pushed back and forth around that offset.
	/// </summary>
	public void AngleSetter() {
		if ((candyAngleIndicator.transform.position.x - torso.transform.position.x) < targetAngle) {
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
		} else {
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
		}
	}
	
	/// <summary>
	/// Runs one AI step of the Stand/Jump state machine. The spin flag it reads was set by
	/// CheckPlayerDistances on the previous AI tick, because that call runs after this one.
	/// </summary>
	private void AItick() {	
		switch(AImode) {
		case "Stand":
			// Counts down once per AI tick; once it goes below 0, a new lean target, stand time
			// and jump length are drawn.
			standTime--;
			if(standTime < 0) {
				// The target is pushed toward positive values while x is below -22 and toward
				// negative values while x is above 25; between them it keeps its random sign.
				float newTargetAngle = Random.Range(-0.15f, 0.15f);
				if(transform.position.x < -22 && newTargetAngle < 0) {
					newTargetAngle *= -1;
				}
                if (transform.position.x > 25 && newTargetAngle > 0)
                {
					newTargetAngle *= -1;
				}
				targetAngle = newTargetAngle;

				// Drawn before the jump decision so an airborne fighter stays in Stand and waits
				// another 45 to 134 AI ticks.
				standTime = Random.Range(45, 135);
				desiredJumpTicks = Random.Range(15, 30);
				// Only a grounded fighter may jump. With a player near, it jumps 40% of the time
				// and otherwise stands longer; with nobody near it always jumps.
				if(grounded) {
					if(spin) {
						float sPercent = Random.Range(0f, 1f);
						if(sPercent < 0.4f) {
							AImode = "Jump";
						} else {
							standTime = Random.Range(45, 135);
						}
					} else {
						AImode = "Jump";
					}
				}
			}
			break;
		case "Jump":
			// Until jumpTicks passes desiredJumpTicks, each tick squashes the y scale by 1% and
			// lifts the collider by 0.01. With 20, there are 21 squash ticks, leaving about 0.81
			// of the y scale. A kinematic body, as after DoDamage, keeps squashing and does not
			// launch.
			if(jumpTicks > desiredJumpTicks && !rigidbody.isKinematic) {
				AImode = "Stand";
				jumpTicks = 0;
				
				if(hitUpdist < 9f) // Diagonal jump if we are about to run into something
				{
					audio.clip = jumpSound;
					audio.Play();
					// Past x 20 the diagonal goes left, below 17.5 it goes right, and in between a
					// coin flip decides. The velocity vector is not normalized, so force 30 gives
					// a speed of about 42.4. hitUpdist still holds the previous launch's reading,
					// because GetJumpForce updates it only here.
					if (transform.position.x > 20f || transform.position.x < 17.5f) {
						if (transform.position.x > 20f)
                        {
							rigidbody.velocity = new Vector3(-1,1,0) * GetJumpForce();
						}

						if (transform.position.x < 17.5f)
                        {
						rigidbody.velocity = new Vector3(1,1,0) * GetJumpForce();
						}
					} else {
						float direction;
						if(Random.Range(0f,1f) < 0.5f)
						{
							direction = 1;
						} else {
							direction = -1;
						}
						
						rigidbody.velocity = new Vector3(direction,1,0) * GetJumpForce();
					}
					
				} else { // Normal jump
					audio.clip = jumpSound;
					audio.Play();
					rigidbody.velocity = transform.up * GetJumpForce();
				}
				
				// Undoes the squash built up while waiting in Jump.
				transform.localScale = startScale;
				GetComponent<SphereCollider>().center = new Vector3(0f, 0f, 0f);
			} else {
				jumpTicks++;
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y*0.99f, transform.localScale.z);
				GetComponent<SphereCollider>().center = new Vector3(GetComponent<SphereCollider>().center.x, GetComponent<SphereCollider>().center.y + 0.01f, GetComponent<SphereCollider>().center.z);
			}
			break;
		}
		// While a player is near, each AI tick pushes the sword back along its forward axis with a
		// random integer force from 0 to 99. It starts a sword sound only if nothing is playing,
		// so a jump sound is not cut off. It also adds a net z torque of -3,597,000 below 180
		// degrees of roll, or the mirror above it.
		if (spin) {
			spinForce = Random.Range (0, 100);
			sword.rigidbody.AddForce (sword.transform.forward * -spinForce);
			if(audio.isPlaying == false) {
				audio.clip = swordSounds[Random.Range(0, swordSounds.Length)];
				audio.Play();
			}
			if(transform.eulerAngles.z < 180) {
				rigidbody.AddTorque(new Vector3(0, 0, 3000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, -900000), ForceMode.Acceleration);
			} else {
				rigidbody.AddTorque(new Vector3(0, 0, -3000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
				rigidbody.AddTorque(new Vector3(0, 0, 900000), ForceMode.Acceleration);
			}
		}
	}
    
	/// <summary>
	/// Floors the hit distance from the body origin over segmentHeight to get a slice index; only 0
	/// to 3 count as a hit, so with 0.75 any hit 3 or more away returns false. Copies of the slices
	/// below the index form one piece and copies of those above form the other; the slice at the
	/// index itself is not copied. Example: a hit 1.6 away gives floor(2.13) = 2, so slices 0 and 1
	/// fall together and slice 3 falls alone.
	/// </summary>
	public bool DoDamage(Vector3 hitPoint) {
		// Will examine where we were hit, and return whether we should take damage or not
		float dist = Vector3.Distance(transform.position, hitPoint);
		
		float sliceTo = Mathf.Floor(dist / segmentHeight);
		if(sliceTo >= 0 && sliceTo <= 3) {
			if((int) sliceTo >= 0) {
				GameObject tempObj = (GameObject) Instantiate(emptyPrefab, transform.position, Quaternion.identity);
				for(int i = 0; i < (int) sliceTo; i++) {
					GameObject tempObj2 = (GameObject) Instantiate(mainSlices[i], mainSlices[i].transform.position, mainSlices[i].transform.rotation);
					tempObj2.transform.parent = tempObj.transform;
				}
				
				// Scale it!			
				tempObj.transform.localScale = transform.localScale;
				tempObj.AddComponent<DeleteGO>();
				tempObj.AddComponent<BoxCollider>();
				tempObj.AddComponent<Rigidbody>();
				tempObj.rigidbody.AddExplosionForce(1400f, transform.position + new Vector3(Random.Range(0f, 0.2f), -0.5f, 0), 30f);
			}
			if((int) sliceTo <= 3) { // Upper part
				GameObject tempObj = (GameObject) Instantiate(emptyPrefab, transform.position, Quaternion.identity);
				for(int i = 3; i > (int) sliceTo; i--) {
					GameObject tempObj2 = (GameObject) Instantiate(mainSlices[i], mainSlices[i].transform.position, mainSlices[i].transform.rotation);
					tempObj2.transform.parent = tempObj.transform;
				}
				
				// Scale it!			
				tempObj.transform.localScale = transform.localScale;
				tempObj.AddComponent<DeleteGO>();
				tempObj.AddComponent<BoxCollider>();
				tempObj.AddComponent<Rigidbody>();
				tempObj.rigidbody.AddExplosionForce(1400f, transform.position + new Vector3(Random.Range(0f, -0.2f), -0.5f, 0), 30f);
			}
			audio.clip = deathSound;
			audio.Play();
			
			trailRenderer.enabled = false;
			
			// Hide away...
			transform.position = transform.position + new Vector3(1000, 0, 0);
			if(rigidbody.isKinematic == false) { // Errorproofing, if onDrag hits us before this
				rigidbody.velocity = new Vector3(0,0,0);
				rigidbody.angularVelocity = new Vector3(0,0,0);
			}
			rigidbody.isKinematic = true;
			// Call respawn after x seconds!
			if(gameObject.activeSelf) StartCoroutine(DelayedRespawn(2f));
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Waits in scaled game time, then calls Die.
	/// </summary>
	public IEnumerator DelayedRespawn(float time) {
		yield return new WaitForSeconds(time);
		Die ();
	}
	
	/// <summary>
	/// Places the fighter at a spawn point and picks a new shared texture. It restores the torso
	/// collider, reactivates every slice and clears kinematic so physics moves it again. It also
	/// reenables the trail, gives the same random push as Start, then plays a sound and spawns the
	/// respawn effect offset -3 in z.
	/// </summary>
	private void Die () {
		
		// Set to new spawnpoint
		transform.position = spawnPointsManager.GetAIspawnpoint();
		int textureInt = Random.Range(0, textureArray.Length);
		foreach( GameObject slice in mainSlices) {
			slice.renderer.material.mainTexture = textureArray[textureInt];
		}
		
		torso.GetComponent<BoxCollider>().center = torsoColliderCenter;
		torso.GetComponent<BoxCollider>().size = torsoColliderSize;
		
		foreach(GameObject obj in mainSlices) {
			obj.SetActive(true);
		}
		
		rigidbody.isKinematic = false;
		trailRenderer.enabled = true;
		transform.rigidbody.AddForce(new Vector3(Random.Range(-350f, 350f), Random.Range(-350f, 350f), 0));
		
		audio.clip = charSound;
		audio.Play();
		Instantiate(particleEffectRespawnPrefab, torso.transform.position + new Vector3(0,0,-3), Quaternion.identity);
    }
	
	/// <summary>
	/// Clears spin, then sets it if any assigned player among P1 to P4 is within 5 units of the
	/// body.
	/// </summary>
	private void CheckPlayerDistances() {
		spin = false;
		if (cameraSetup.P1 != null) {
			if (Vector3.Distance(transform.position, cameraSetup.P1.transform.position) < 5) {
				spin = true;
			}
		}
		if (cameraSetup.P2 != null) {
			if (Vector3.Distance(transform.position, cameraSetup.P2.transform.position) < 5) {
				spin = true;
			}
		}
		if (cameraSetup.P3 != null) {
			if (Vector3.Distance(transform.position, cameraSetup.P3.transform.position) < 5) {
				spin = true;
			}
		}
		if (cameraSetup.P4 != null) {
			if (Vector3.Distance(transform.position, cameraSetup.P4.transform.position) < 5) {
				spin = true;
			}
		}
	}
}
