/*
 * A Unity component for a one-button fighter whose body is built from four rows of slices. Holding
 * the button charges a jump and rights the body, and releasing it spins the sword. DoDamage cuts
 * off slices, and a second cut on a damaged row splits the character into two flying pieces. Start
 * registers a spawn point and this player with the SpawnPointsManager found by tag, then stores
 * the torso collider values. Die later restores those values, the slices and the dead flags, then
 * moves the character to a spawn point from the same manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Controls4 : MonoBehaviour {
	
	public int playerNumber;
	public GameObject spawnPointPrefab;
	public GameObject emptyPrefab;
	private GameObject spawnPointManager;
	/// <summary>
	/// Captured in Start and restored by Die, so every respawn faces the same way as the first
	/// spawn.
	/// </summary>
	private Quaternion startRotation = new Quaternion();
	public bool grounded;
	public GameObject torso;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject sword;
	private GameObject spawnPoint1, spawnPoint2, spawnPoint3, spawnPoint4;
	public float jumpForce;
	public Color startColor;
	public GameObject hitMarker;
	public string button;
	public int buttonDownTime;
	private bool buttonHeld;
	private bool buttonHeldLastFrame;
	public int spinForce;
	public int torqueTime;
	public float charHeight = 4;
	public Vector3 torsoColliderCenter;
	public Vector3 torsoColliderSize;
	/// <summary>
	/// These arrays are indexed by row, 0 to 3, and the code assumes four entries. Row 3 is treated
	/// as the head.
	/// </summary>
	public GameObject[] mainSlices = new GameObject[4];
	public GameObject[] leftSlices = new GameObject[4];
	public GameObject[] rightSlices = new GameObject[4];
	/// <summary>
	/// A true entry means that side of the row is gone, so the next body hit on that row splits the
	/// character.
	/// </summary>
	public bool[] leftSlicesDead = new bool[4];
	public bool[] rightSlicesDead = new bool[4];
	public Renderer belt;
	private float segmentHeight;
	/// <summary>
	/// With the default charHeight of 4 and four side slices this is 1, and DoDamage divides hit
	/// distance by it to pick a row.
	/// </summary>
	private float sidesHeight;
	
	void Start () {
		startRotation = transform.rotation;
		belt.material.color = settings.selections.startBelt;
		segmentHeight = charHeight / mainSlices.Length;
		sidesHeight = charHeight / leftSlices.Length;
		// The spawn point is placed where the character starts, so that position joins the
		// manager's pool.
		GameObject currentSpawnPoint = (GameObject)Instantiate(spawnPointPrefab, transform.position, Quaternion.identity);

		GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().spawnPoints.Add(currentSpawnPoint);
		GameObject.FindGameObjectWithTag("SpawnPointManager").GetComponent<SpawnPointsManager>().players.Add(this.gameObject);
		// These are stored before any head hit shrinks the collider, because Die copies them back.
		torsoColliderCenter = this.torso.GetComponent<BoxCollider>().center;
		torsoColliderSize = this.torso.GetComponent<BoxCollider>().size;
		ResurrectCharacter();
	}

	private void ResurrectCharacter()
	{
		leftSlicesDead[0] = false;
		leftSlicesDead[1] = false;
		leftSlicesDead[2] = false;
		leftSlicesDead[3] = false;
		rightSlicesDead[0] = false;
		rightSlicesDead[1] = false;
		rightSlicesDead[2] = false;
		rightSlicesDead[3] = false;
	}
	
	/// <summary>
	/// buttonHeldLastFrame stays true until FixedUpdate sees the release, so each release triggers
	/// the spin once.
	/// </summary>
	public void pressed() {
		buttonHeld = true;
		buttonHeldLastFrame = true;
	}
	
	public void notpressed() {
		buttonHeld = false;
	}
	
	/// <summary>
	/// For other player numbers Update reads no input, so the flags change only through pressed and
	/// notpressed.
	/// </summary>
	void Update () {
		if (playerNumber == 1)
		{
			if (Input.GetKeyDown(KeyCode.A)) 
			{
				pressed ();
			}
			if (Input.GetKeyUp(KeyCode.A)) 
			{
				notpressed ();
			}
		}
	}

	/// <summary>
	/// Die is the respawn step, so this delays the respawn after the character is split.
	/// </summary>
	IEnumerator DelayedRespawn(float time) {
		yield return new WaitForSeconds(time);
		Die ();
	}
	
	void FixedUpdate() {
		// Release edge. spinForce gains 150 while below 500, e.g. 0 becomes 150. The sword is
		// pushed along its negative forward axis, and six steps of righting torque are queued.
		if (buttonHeldLastFrame && !buttonHeld) {
			buttonHeldLastFrame = false;
			torqueTime = 6;
			rigidbody.angularDrag = 0;
			if (spinForce < 500) {
				spinForce = spinForce + 150;
			}
			sword.rigidbody.AddForce((sword.transform.forward) * (-spinForce));
		}
		
		// spinForce drops 100 per step, so 150 becomes 50 and then -50, where it stays. Angular
		// drag climbs back toward 5, by up to 2 per step while spinForce is positive.
		if (spinForce > 0) {
			spinForce -= 100;
			if (this.rigidbody.angularDrag < 5) {
				this.rigidbody.angularDrag += 1;
			}
		}
		
		if (this.rigidbody.angularDrag < 5) {
			this.rigidbody.angularDrag += 1;
		}
		
		// The torque sign depends on whether z is below 180, which turns the body toward upright.
		if (torqueTime > 0 ) {
			torqueTime--;
			if (transform.eulerAngles.z < 180) {
				rigidbody.AddTorque(new Vector3(0, 0, 300000), ForceMode.Acceleration);
			} else {
				rigidbody.AddTorque(new Vector3(0, 0, -300000), ForceMode.Acceleration);
			}
		}
		
		// Holding adds 1.5 per step up to about 36. A release jumps only if grounded and the
		// charge is above 15, which takes 11 held steps (16.5). The charge resets on every step
		// the button is up.
		if (buttonHeld) {
			buttonDownTime ++;
			if (this.jumpForce < 35) {
				this.jumpForce += 1.5f;
			}
		} else {
			if (grounded && jumpForce > 15) {
				this.rigidbody.velocity = transform.up * jumpForce;
			}
			jumpForce = 0f;
			torso.renderer.material.color = startColor;
		}
		

		
		// While held, torque is proportional to the lean. For example, z = 30 gives -12 and z =
		// 330 gives +12, so both push toward 0.
		if (buttonHeld) {
			if (transform.eulerAngles.z < 180){
				rigidbody.AddRelativeTorque(new Vector3(0, 0, -1 * (this.transform.eulerAngles.z / 2.5f)));
			} else {
				rigidbody.AddRelativeTorque(new Vector3(0, 0, (360f - this.transform.eulerAngles.z) / 2.5f));
			}
		}

		// A downward ray of 1.3 units from the character's position decides grounded. Torso drag
		// is 2 on the ground and 0 in the air.
		RaycastHit hit;
		Ray ray = new Ray(transform.position, Vector3.up * -1f);
		if (Physics.Raycast(ray, out hit, 1.3f)) {
			grounded = true;
			torso.rigidbody.angularDrag = 2f;
		} else {
			grounded = false;
			torso.rigidbody.angularDrag = 0f;
		}
		
		
	}

	/// <summary>
	/// Resets everything DoDamage changes, reactivates every slice, and unfreezes the body at a
	/// spawn point with zero velocity.
	/// </summary>
	public void Die()
	{
		this.leftSlicesDead[0] = false;
		this.leftSlicesDead[1] = false;
		this.leftSlicesDead[2] = false;
		this.leftSlicesDead[3] = false;
		this.rightSlicesDead[0] = false;
		this.rightSlicesDead[1] = false;
		this.rightSlicesDead[2] = false;
		this.rightSlicesDead[3] = false;
		this.torso.GetComponent<BoxCollider>().center = torsoColliderCenter;
		this.torso.GetComponent<BoxCollider>().size = torsoColliderSize;

		foreach (GameObject segment in this.mainSlices)
		{
			segment.SetActive(true);
		}
		foreach (GameObject segment in this.leftSlices)
		{
			segment.SetActive(true);
		}
		foreach (GameObject segment in this.rightSlices)
		{
			segment.SetActive(true);
		}

		transform.position = GameObject.FindGameObjectWithTag ("SpawnPointManager").GetComponent<SpawnPointsManager>().GetSpawnPoint().position;
		transform.rotation = startRotation;
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0, 0, 0);
	}


	/// <summary>
	/// The checks run from highest rank down, so each assignment is never re-matched by a later
	/// check. White becomes yellow only, and does not cascade to black. Colors must match exactly,
	/// and any other color is left unchanged.
	/// </summary>
	public void AdvanceRank()
	{
		if (belt.material.color == Color.red)
		{
			this.belt.material.color = Color.black;
		}
		if (belt.material.color == Color.blue)
		{
			this.belt.material.color = Color.red;
		}
		if (belt.material.color == Color.green)
		{
			this.belt.material.color = Color.blue;
		}
		if (belt.material.color == Color.yellow)
		{
			this.belt.material.color = Color.green;
		}
		if (belt.material.color == Color.white)
		{
			this.belt.material.color = Color.yellow;
		}


	}
	
	/// <summary>
	/// The row is the floor of the 3D distance from the transform to the hit, divided by
	/// sidesHeight. For example, 2.4 with sidesHeight 1 gives row 2, and any distance of 4 or more
	/// is ignored. The method returns true only when the character is split.
	/// </summary>
	public bool DoDamage(Vector3 hitPoint) {
		float distHit = Vector3.Distance(this.transform.position, hitPoint);
		float indexHit = Mathf.Floor(distHit / this.sidesHeight);
		if (indexHit >= 0 && indexHit < 4)
		{
			// IS HEAD
			if (indexHit == 3) {
				//IS ALIVE
				if (this.leftSlices[(int)indexHit].activeSelf) {
					GameObject wholeHead = (GameObject)Instantiate (this.leftSlices [(int)indexHit], this.leftSlices [(int)indexHit].transform.position, this.leftSlices [(int)indexHit].transform.rotation);
					wholeHead.transform.localScale = this.transform.localScale;
					wholeHead.AddComponent<DeleteGO> ();
					wholeHead.AddComponent<Rigidbody> ();
					wholeHead.AddComponent<BoxCollider> ();
					wholeHead.rigidbody.AddExplosionForce (1300f, this.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), 0f, -1f), 15f);

					this.leftSlices [(int)indexHit].SetActive (false);
					this.rightSlices [(int)indexHit].SetActive (false);
					Vector3 col = torso.GetComponent<BoxCollider>().center;
					torso.GetComponent<BoxCollider>().center = new Vector3 (col.x, col.y, 0.26f);
					Vector3 size = torso.GetComponent<BoxCollider>().size;
					torso.GetComponent<BoxCollider>().size =new Vector3(size.x, size.y, 2.17f);
				}
				return false;
			}
			
			// The hit row itself is not copied into either piece. The lower piece holds rows below
			// it and the upper piece holds rows above it.
			if (this.leftSlicesDead[(int)indexHit] || this.rightSlicesDead[(int)indexHit])
			{
				// At row 0 there is nothing below, so no lower piece is made.
				if ((int)indexHit > 0)
				{
					GameObject body = (GameObject)Instantiate(emptyPrefab, this.transform.position, Quaternion.identity);
					for (int i = 0; i < (int)indexHit; i++) {
						GameObject slice = (GameObject)Instantiate(this.mainSlices[i], this.mainSlices[i].transform.position, this.mainSlices[i].transform.rotation);
						slice.transform.parent = body.transform;
						// Only sides still present are copied, while the centre slice is always
						// copied.
						if (!this.leftSlicesDead[i])
						{
							GameObject mainLeftSegment = (GameObject)Instantiate (this.leftSlices [i], this.leftSlices [i].transform.position, this.leftSlices [i].transform.rotation);
							mainLeftSegment.transform.parent = body.transform;
						}
						if (!this.rightSlicesDead[i])
						{
							GameObject mainRightSegment = (GameObject)Instantiate (this.rightSlices [i], this.rightSlices [i].transform.position, this.rightSlices [i].transform.rotation);
							mainRightSegment.transform.parent = body.transform;
						}
					}
					body.transform.localScale = this.transform.localScale;
					body.AddComponent<DeleteGO> ();
					
					body.AddComponent<BoxCollider> ();
					body.AddComponent<Rigidbody> ();
					body.rigidbody.AddExplosionForce (1400f, this.transform.position + new Vector3(Random.Range(0f, 0.2f), -0.5f, 0f), 30f);
				}
				
				if ((int)indexHit <= 3)
				{
					GameObject body = (GameObject)Instantiate(emptyPrefab, this.transform.position, Quaternion.identity);
					// For example, row 1 copies rows 3 and 2 into the upper piece.
					for(int i = 3; i > (int)indexHit; i--)
					{
						GameObject slice = (GameObject)Instantiate(this.mainSlices[i], this.mainSlices[i].transform.position, this.mainSlices[i].transform.rotation);
						slice.transform.parent = body.transform;
						if (!this.leftSlicesDead[i])
						{
							GameObject mainLeftSegment = (GameObject)Instantiate (this.leftSlices [i], this.leftSlices [i].transform.position, this.leftSlices [i].transform.rotation);
							mainLeftSegment.transform.parent = body.transform;
						}
						if (!this.rightSlicesDead[i])
						{
							GameObject mainRightSegment = (GameObject)Instantiate (this.rightSlices [i], this.rightSlices [i].transform.position, this.rightSlices [i].transform.rotation);
							mainRightSegment.transform.parent = body.transform;
						}
					}
					body.transform.localScale = this.transform.localScale;
					body.AddComponent<DeleteGO> ();
					
					body.AddComponent<BoxCollider> ();
					body.AddComponent<Rigidbody> ();
					body.rigidbody.AddExplosionForce (1400f, this.transform.position + new Vector3(Random.Range(0f, -0.2f), -0.5f, 0f), 30f);
				}

				// The frozen character is moved 1000 units along x and respawned 3 seconds later
				// through Die.
				this.rigidbody.velocity = new Vector3(0f, 0f, 0f);
				this.rigidbody.isKinematic = true;
				this.transform.position += new Vector3(1000f, 0f, 0f);
				StartCoroutine (DelayedRespawn (3f));
				return true;
			}


			// WAS HIT IN RIGHT
			if (this.transform.InverseTransformPoint (hitPoint).x > 0)
			{
				//IS RIGHT
				GameObject rightSegment = (GameObject)Instantiate (this.rightSlices [(int)indexHit], this.rightSlices [(int)indexHit].transform.position, this.rightSlices [(int)indexHit].transform.rotation);
				rightSegment.transform.localScale = this.transform.localScale;
				rightSegment.AddComponent<Rigidbody> ();
				rightSegment.AddComponent<BoxCollider> ();
				rightSegment.AddComponent<DeleteGO> ();
				rightSegment.rigidbody.AddExplosionForce (1300f, this.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), -0.25f, 0f), 30f);
				
				// deactivate right gameObject
				this.rightSlices [(int)indexHit].SetActive (false);
				// After this, another hit on this row splits the character.
				this.rightSlicesDead [(int)indexHit] = true;
				return false;
			}
			
			//IS LEFT
			GameObject leftSegment = (GameObject)Instantiate (this.leftSlices [(int)indexHit], this.leftSlices [(int)indexHit].transform.position, this.leftSlices [(int)indexHit].transform.rotation);
			leftSegment.transform.localScale = this.transform.localScale;
			leftSegment.AddComponent<Rigidbody> ();
			leftSegment.AddComponent<BoxCollider> ();
			leftSegment.AddComponent<DeleteGO> ();
			leftSegment.rigidbody.AddExplosionForce (1300f, this.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), -0.25f, 0f), 30f);
			
			// deactivate left gameObject
			this.leftSlices [(int)indexHit].SetActive (false);
			// Marks the left side of this row as gone, like the right side above.
			this.leftSlicesDead [(int)indexHit] = true;
			return false;
		}
		return false;
	}
}
