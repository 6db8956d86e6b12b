/*
 * Runs one player's character from two input buttons. Update turns button down and up events into
 * held flags, and FixedUpdate turns those flags into physics each step: a short tap nudges the
 * body sideways and pushes the sword, a long hold charges a jump that fires on release, a held
 * button tilts the body by torque, and a timed torque acts while the sword spins slowly. Rank is
 * kept as the belt material's colour. The rank methods step that colour along white, yellow,
 * green, blue, red, black, move a marker, and in team play copy the change to the teammate.
 * DoDamage and DeactiveForRespawn hide the body and start a three-second coroutine that calls Die
 * to respawn it. Start must run first, because it fetches the CameraSetup, sounds, marker, glow
 * and helper object that every later method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Controls5_twoButtonTest : MonoBehaviour
{
	public int playerNumber;
	public GameObject spawnPointPrefab;
	public GameObject emptyPrefab;
	private GameObject spawnPointManager;
	private string lastHeldSide = "left";
	private Vector3 startPos;
	private CameraSetup cameraSetup;
	
	public bool grounded;
	public GameObject torso;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject sword;
	public GameObject glow;
	
	public TrailRenderer trailRenderer;
	public GameObject particleEffectRespawnPrefab;
	
	public GameObject stickModel;
	public GameObject swordModel;
	
	/// <summary>
	/// Read only by FixedUpdate when the ground ray hits: below zero the torso gets angular drag 8,
	/// otherwise 2.
	/// </summary>
	private int whirlingCounter = -250;
	private int whirlingCounterMin;
	private int whirlingCounterMax = 250;
	public GameObject marker;
	public GameObject markerPrefab;
	public float markerX;
	public float markerY;
	private GameObject spawnPoint1;
	private GameObject spawnPoint2;
	private GameObject spawnPoint3;
	private GameObject spawnPoint4;
	
	public GameObject whiteBeltEffectPrefab;
	public GameObject yellowBeltEffectPrefab;
	public GameObject greenBeltEffectPrefab;
	public GameObject blueBeltEffectPrefab;
	public GameObject redBeltEffectPrefab;
	
	public float jumpForce;
	public Color startColor;
	
	
	public GameObject hitMarker;
	
	private GameObject horizontalHelper;
	
	public string button;
	/// <summary>
	/// Increases by one every physics step while either button is held.
	/// </summary>
	public int buttonDownTime;
	private bool buttonHeld;
	private bool buttonHeldLastFrame;
	
	private bool buttonHeld1;
	private bool buttonHeldLastFrame1;
	private bool buttonHeld2;
	private bool buttonHeldLastFrame2;

	private int buttonHeldTime;
	private float buttonHeldRotation;
	public int spinForce;
	/// <summary>
	/// Torque magnitude for the timed torque. It grows by 1000 per step while the sword spins at
	/// 5.1 or less, up to 95000. It shrinks by 2000 per step while the sword spins faster and the
	/// value is above 25000, so it settles at about 24000 to 25000.
	/// </summary>
	private float fastSpinningTime;
	/// <summary>
	/// Countdown in physics steps between grounded torque bursts. When it drops below zero it is
	/// reloaded from torqueTimeLimit.
	/// </summary>
	public int torqueTime;
	
	public Vector3 torsoColliderCenter;
	public Vector3 torsoColliderSize;
	public Vector3 startScale;
	public Renderer belt;
	public int torqueTimeLimit;
	public bool balanceFlag;
	
	/// <summary>
	/// Body slices are indexed by the height band that DoDamage computes from a hit. Band 3 is the
	/// legs, as the comment in DoDamage says.
	/// </summary>
	public GameObject[] mainSlices = new GameObject[4];
	public GameObject[] leftSlices = new GameObject[4];
	public GameObject[] rightSlices = new GameObject[4];
	public bool[] leftSlicesDead = new bool[4];
	public bool[] rightSlicesDead = new bool[4];
	private AudioClip[] swordSounds;
	private AudioClip[] hitSounds;
	private AudioClip[] deathSounds;
	private AudioClip[] jumpSounds;
	private AudioClip charSound;
	private AudioClip outOfViewSound;
	/// <summary>
	/// Split evenly across the slices. With four slices each band is 4.5 / 4 = 1.125 units tall.
	/// </summary>
	private float charHeight = 4.5f;
	
	private float segmentHeight;
	private float sidesHeight;

	public string leftButton;
	public string rightButton;

	public Image leftDark;
	public Image rightDark;

	/// <summary>
	/// Caches CameraSetup and its sounds, creates the marker, glow and horizontal helper, and
	/// records the start pose and collider. It then calls ResurrectCharacter so the slice flags
	/// start cleared.
	/// </summary>
	void Start()
	{
		cameraSetup = Camera.main.GetComponent<CameraSetup> ();
		
		// The marker starts at the green or yellow belt position when that is the selected
		// starting belt. Any other start colour uses the white position.
		Transform startBeltGm = settings.selections.startBelt == Color.green ? cameraSetup.greenBeltGm : settings.selections.startBelt == Color.yellow ? cameraSetup.yellowBeltGm : cameraSetup.whiteBeltGm;
		marker = (GameObject)Instantiate (markerPrefab, startBeltGm.position + new Vector3(markerX, markerY, 0), Quaternion.identity);
		charSound = cameraSetup.playerSounds [playerNumber];
		swordSounds = cameraSetup.swordSounds;
		hitSounds = cameraSetup.hitSounds;
		jumpSounds = cameraSetup.jumpSounds;
		deathSounds = cameraSetup.deathSounds;
		outOfViewSound = cameraSetup.outOfViewSound;
		
		startPos = transform.position;
		
		
		glow = (GameObject)Instantiate(cameraSetup.glow, transform.position, Quaternion.identity);
		// Without teams the glow uses one shared material. With teams, players 1 and 4 get the
		// team-1 glow and everyone else gets team-2, drawn at 1.75 scale.
		if (settings.selections.teams == "noTeams") {
			glow.GetComponent<SpriteRenderer>().material = cameraSetup.noTeamsGlow;
		} else {
			glow.transform.localScale = new Vector3(1.75f, 1.75f, 1.75f);
			if (playerNumber == 1 || playerNumber == 4) {
				glow.GetComponent<SpriteRenderer>().material = cameraSetup.team1Glow;
			} else {
				glow.GetComponent<SpriteRenderer>().material = cameraSetup.team2Glow;
			}
		}
		
		startScale = transform.localScale;

		belt.material.color = settings.selections.startBelt;
		
		// Both heights depend on the array lengths set in the Inspector. DoDamage divides by
		// sidesHeight, so leftSlices must not be empty.
		segmentHeight = charHeight / mainSlices.Length;
		sidesHeight = charHeight / leftSlices.Length;

		GameObject spawnPoint = (GameObject)Instantiate (spawnPointPrefab, transform.position, Quaternion.identity);
		horizontalHelper = (GameObject)Instantiate (emptyPrefab, transform.position, Quaternion.identity);
		horizontalHelper.name = "horizontalHelper_" + playerNumber;

		// Adds this player to the manager's player list, so a GameObject tagged SpawnPointManager
		// must exist before Start runs.
		GameObject.FindGameObjectWithTag ("SpawnPointManager").GetComponent<SpawnPointsManager> ().
			players.Add (gameObject);
		// The original torso box is saved here because a leg cut in DoDamage shrinks it and Die
		// restores it from these values.
		torsoColliderCenter = torso.GetComponent<BoxCollider> ().center;
		torsoColliderSize = torso.GetComponent<BoxCollider> ().size;
		
		// Soccer and king modes show the stick model. Every other mode shows the sword.
		if (settings.selections.gameMode == "soccer" || settings.selections.gameMode == "king") {
			swordModel.SetActive (false);
			stickModel.SetActive (true);
		} else {
			swordModel.SetActive (true);
			stickModel.SetActive (false);
		}
		
		ResurrectCharacter ();
	}
	
	/// <summary>
	/// Only clears the dead flags for slots 0 to 3. Die repeats this and also restores the slices
	/// and the body.
	/// </summary>
	void ResurrectCharacter()
	{
		leftSlicesDead [0] = false;
		leftSlicesDead [1] = false;
		leftSlicesDead [2] = false;
		leftSlicesDead [3] = false;
		
		rightSlicesDead [0] = false;
		rightSlicesDead [1] = false;
		rightSlicesDead [2] = false;
		rightSlicesDead [3] = false;
		
		
	}
	public void pressed()
	{
		buttonHeld = true;
		buttonHeldLastFrame = true;
	}
	
	public void notpressed()
	{
		buttonHeld = false;
	}


	/// <summary>
	/// Sets the held flag and the last-frame flag together. FixedUpdate treats "last-frame still
	/// set, held now false" as a release and clears the last-frame flag at that point, so each
	/// release is handled once.
	/// </summary>
	public void pressed1() {
		buttonHeld1 = true;
		buttonHeldLastFrame1 = true;
		// Darkens the overlay image while this button is held.
		rightDark.enabled = true;
	}

	public void notpressed1() {
		buttonHeld1 = false;
		rightDark.enabled = false;
	}

	public void pressed2() {
		buttonHeld2 = true;
		buttonHeldLastFrame2 = true;
		leftDark.enabled = true;
	}
	public void notpressed2() {
		buttonHeld2 = false;
		leftDark.enabled = false;
	}

	/// <summary>
	/// Reads input in Update so that down and up events are not missed between physics steps.
	/// FixedUpdate consumes the flags. leftButton drives flag set 1 and rightButton drives flag set
	/// 2.
	/// </summary>
	void Update () {

		if (Input.GetButtonDown (leftButton)) {
			pressed1 ();
						}
		if (Input.GetButtonUp (leftButton)) {
			notpressed1 ();
				}
		if (Input.GetButtonDown (rightButton)) {
			pressed2 ();
				}
		if (Input.GetButtonUp (rightButton)) {
			notpressed2 ();
				}
	}

	/// <summary>
	/// Waits the given number of seconds and then calls Die, which places the character back in
	/// play.
	/// </summary>
	public IEnumerator DelayedRespawn(float time)
	{
		yield return new WaitForSeconds(time);
		Die ();
	}
	
	/// <summary>
	/// In soccer this plays the out-of-view sound. In king mode it advances an opponent's rank: if
	/// player 2 or 3 left the view, P1 (or P3 when P1 is null) advances; otherwise P2 (or P4)
	/// advances. In every mode it then schedules a respawn if the object is active.
	/// </summary>
	public void OutOfView()
	{
		if (settings.selections.gameMode == "soccer")
		{
			audio.clip = outOfViewSound;
			audio.Play();
			
		}
		
		if (settings.selections.gameMode == "king")
		{
			if (playerNumber == 2 || playerNumber == 3)
			{
				if (cameraSetup.P1 != null)
				{
					cameraSetup.P1.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
				}
				else if (cameraSetup.P3 != null)
				{
					cameraSetup.P3.GetComponent<Controls5_twoButtonTest>().AdvanceRank();

				}
			}
			else
			{
				if (cameraSetup.P2 != null)
				{
					cameraSetup.P2.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
					
				}
				else if (cameraSetup.P4 != null)
				{
					cameraSetup.P4.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
					
				}
			}
		}
		// Unity cannot start a coroutine on an inactive GameObject, hence the check.
		if (gameObject.activeSelf)
		{
			StartCoroutine(DelayedRespawn(3));
		}
	}
	
	
	/// <summary>
	/// The order of steps matters. Release handling reads jumpForce before the charge block resets
	/// it, and the ground ray runs last, so each step uses the grounded value from the previous
	/// step.
	/// </summary>
	void FixedUpdate()
	{
		// The helper sits on the torso and turns to point along the torso-to-body line. Its right
		// axis is then the sideways push direction for the tap nudges.
		horizontalHelper.transform.position = torso.transform.position;
		
		Vector3 diff = new Vector3(transform.position.x, transform.position.y, 0f) - new Vector3(horizontalHelper.transform.position.x, horizontalHelper.transform.position.y, 0f);   	
		// Vector3.Angle is unsigned, 0 to 180. Example: with the body straight below the torso,
		// diff points down, the angle is 0, and the helper's right is world right.
		float angle = Vector3.Angle(diff, Vector3.up * (-1));
		horizontalHelper.transform.eulerAngles = new Vector3(0f, 0f, angle);
		
		
		// Keeps the glow 0.5 units ahead of the torso along its forward axis and 0.3 units toward
		// the camera on z.
		glow.transform.position = torso.transform.position + 0.5f * torso.transform.forward + new Vector3(0f, 0f, -0.3f);
		
		// A swing sound is picked at random when the sword spins faster than 11, unless a clip is
		// still playing.
		if (sword.rigidbody.angularVelocity.magnitude > 11)
		{
			if (!audio.isPlaying)
			{
				audio.clip = swordSounds[(Random.Range(0, swordSounds.Length))];
				audio.Play();
			}
		}
		
		
		// Button 1 was released this step. The sword gets a push only if it is spinning slower
		// than 20.
		if (buttonHeldLastFrame1 && !buttonHeld1)
		{
			
			buttonHeldLastFrame1 = false;
			balanceFlag = true;
			
			if (sword.rigidbody.angularVelocity.magnitude < 20)
			{
				sword.rigidbody.AddForce(sword.transform.forward * -350);
				balanceFlag = true;
			}
			
			// jumpForce still holds its charge here, so the sideways nudge only happens after a
			// short tap. It gains 1.5 per step from 0.1, so 8 held steps give 12.1 and nudge,
			// while 9 steps give 13.6 and do not.
			if (grounded && jumpForce < 13)
			{
				// The velocity check keeps repeated taps from adding speed once the body already
				// moves faster than 3 in the nudge direction.
				if (rigidbody.velocity.x > -3 && !rigidbody.isKinematic)
				{
					rigidbody.velocity = rigidbody.velocity + horizontalHelper.transform.right * -10f;
				}
			}
			
		}
		if (buttonHeldLastFrame2 && !buttonHeld2)
		{
			buttonHeldLastFrame2 = false;
			if (sword.rigidbody.angularVelocity.magnitude < 20)
			{
				sword.rigidbody.AddForce(sword.transform.forward * 350);
				balanceFlag = true;
			}
			if (grounded && jumpForce < 13)
			{
				if (rigidbody.velocity.x < 3 && !rigidbody.isKinematic)
				{
					rigidbody.velocity = rigidbody.velocity + horizontalHelper.transform.right * 10f;
				}
			}
		}
		
		
		// The torque strength rises while the sword is slow and falls while it spins fast.
		if (sword.rigidbody.angularVelocity.magnitude > 5.1f)
		{
			if (fastSpinningTime > 25000)
			{
				fastSpinningTime -= 2000;
			}
		}
		else
		{
			if (fastSpinningTime < 95000)
			{
				fastSpinningTime += 1000;
			}
		}

		// Runs when the sword spins slower than 7.1, or when z is between 55 and 305 degrees
		// (eulerAngles.z is always 0 to 360). The torque sign depends on which half of the circle
		// z is in.
		if (sword.rigidbody.angularVelocity.magnitude < 7.1 || Mathf.Abs(Mathf.Abs(transform.eulerAngles.z) - 180) <125 )
		{
			torqueTime --;
			// When grounded, this burst fires once every torqueTimeLimit + 1 steps.
			if (grounded && torqueTime < 0)
			{
				torqueTime = torqueTimeLimit;
				
				if (transform.eulerAngles.z < 180)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
				}
				else
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
				}
			}
			
			// This second burst fires every step while the body is slow and neither button is
			// held.
			if (rigidbody.velocity.magnitude < 8.1f && !buttonHeld2 && !buttonHeld1)
			{
				if (transform.eulerAngles.z < 180)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, fastSpinningTime), ForceMode.VelocityChange);
				}
				else
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
					rigidbody.AddTorque(new Vector3(0f, 0f, -1 * fastSpinningTime), ForceMode.VelocityChange);
				}
				balanceFlag = false;
			}
		}
		
		
		// While either button is held, the jump charges by 1.5 per step below 20 and by 2 per step
		// from 20 up, stopping once it reaches 40. Each charging step also squashes the body and
		// raises the sphere collider.
		if (buttonHeld1 || buttonHeld2)
		{
			buttonDownTime += 1;
			
			if (jumpForce < 40)
			{
				if (jumpForce < 20)
				{
					jumpForce += .5f;
				}
				else
				{
					jumpForce += 1f;
				}
				
				
				jumpForce += 1f;
				// The scale falls 1% per step. The next line raises the sphere collider by 0.01 to
				// follow it. Both are undone in the release branch below.
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * .99f, transform.localScale.z);
				GetComponent<SphereCollider>().center = new Vector3(GetComponent<SphereCollider>().center.x, GetComponent<SphereCollider>().center.y + .01f, GetComponent<SphereCollider>().center.z);
			}
			
		}
		else
		{
			// A charge above 15 (10 steps from 0.1 reaches 15.1) launches the body along its up
			// axis. The jump also clears spin and forces a fixed upright pose.
			if (grounded && jumpForce > 15 && !rigidbody.isKinematic)
			{
				rigidbody.velocity = transform.up * jumpForce;
				rigidbody.angularVelocity = new Vector3(0,0,0);
				
				torso.rigidbody.angularVelocity = new Vector3(0,0,0);
				transform.eulerAngles = new Vector3(0, -180, transform.eulerAngles.z);
				torso.transform.localRotation = Quaternion.Euler (270, torso.transform.localRotation.eulerAngles.y, torso.transform.localRotation.eulerAngles.z);
				audio.clip = jumpSounds[(Random.Range(0, jumpSounds.Length))];
				audio.Play();
			}
			
			// Every step with no button held resets the charge, the torso colour, the scale and
			// the collider offset, whether or not a jump fired.
			jumpForce = .1f;
			if (!rigidbody.isKinematic)
			{
				rigidbody.angularVelocity = new Vector3(0,0,0);
			}
			
			torso.renderer.material.color = startColor;
			transform.localScale = startScale;
			
			
			GetComponent<SphereCollider>().center = new Vector3(0, 0, 0);
			
		}
		
		// Tilt torque starts only once buttonHeldTime passes this threshold: more than 8 steps on
		// the ground or more than 4 in the air. Holding both buttons advances buttonHeldTime twice
		// per step.
		int minTimeBeforeForce;
		minTimeBeforeForce = 4;
		
		if (!grounded)
		{
			minTimeBeforeForce = 4;
		}
		else
		{
			minTimeBeforeForce = 8;
		}
		
		if (buttonHeld1)
		{
			buttonHeldTime ++;
			
			if (buttonHeldTime > minTimeBeforeForce)
			{
				
				// Ground torque is applied only while the z spin is below 1.85 in this direction.
				// The larger air torque has no such limit.
				if (rigidbody.angularVelocity.z < 1.85f)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, 286000), ForceMode.VelocityChange);
				}
				
				if (!grounded)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, 900000), ForceMode.VelocityChange);
				}
			}
		}
		
		if (buttonHeld2)
		{
			buttonHeldTime ++;
			
			if (buttonHeldTime > minTimeBeforeForce)
			{
				if (rigidbody.angularVelocity.z > -1.85f)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, -286000), ForceMode.VelocityChange);
				}
				
				if (!grounded)
				{
					rigidbody.AddTorque(new Vector3(0f, 0f, -900000), ForceMode.VelocityChange);
				}
			}
			
		}
		
		if (!buttonHeldLastFrame1 && buttonHeld1)
		{
			buttonHeldRotation = transform.eulerAngles.z;
		}
		if (!buttonHeldLastFrame2 && buttonHeld2)
		{
			buttonHeldRotation = transform.eulerAngles.z;
		}
		// The hold counter restarts only when both buttons are up.
		if (!buttonHeld1 && !buttonHeld2)
		{
			buttonHeldTime = 0;
		}
		
		
		
		
		
		// Casts 1.4 units straight down from the body. Hits on the body itself or the torso do not
		// count as ground.
		RaycastHit hit;
		Ray ray1 = new Ray (transform.position, Vector3.up * -1);
		
		if (Physics.Raycast(ray1, out hit, 1.4f))
		{
			if (hit.collider.gameObject != gameObject && hit.collider.gameObject != torso)
			{
				grounded = true;
			}
			else
			{
				grounded = false;
			}
			
			// Near the ground the torso's angular drag depends on whirlingCounter. With no hit,
			// the torso spins freely with zero drag.
			if (whirlingCounter < 0)
			{
				torso.rigidbody.angularDrag = 8f;
			}
			else
			{
				torso.rigidbody.angularDrag = 2f;
			}
			
		}
		else
		{
			grounded = false;
			torso.rigidbody.angularDrag = 0f;
		}
		
	}
	
	/// <summary>
	/// Rebuilds the character after a kill: it clears the slice flags, restores the torso box and
	/// every slice, and moves the body to the start position (soccer) or a spawn point from the
	/// manager. It then makes the body non-kinematic, clears its motion, and turns the trail back
	/// on.
	/// </summary>
	public void Die()
	{
		leftSlicesDead [0] = false;
		leftSlicesDead [1] = false;
		leftSlicesDead [2] = false;
		leftSlicesDead [3] = false;
		
		rightSlicesDead [0] = false;
		rightSlicesDead [1] = false;
		rightSlicesDead [2] = false;
		rightSlicesDead [3] = false;
		
		// Undoes the shrink that a leg cut applies in DoDamage.
		torso.GetComponent<BoxCollider>().center = torsoColliderCenter;
		torso.GetComponent<BoxCollider>().size = torsoColliderSize;

		foreach (GameObject go in mainSlices)
		{
			go.SetActive(true);
		}

		foreach (GameObject go in leftSlices)
		{
			go.SetActive(true);
		}

		foreach (GameObject go in rightSlices)
		{
			go.SetActive(true);
		}
		
		
		if (settings.selections.gameMode == "soccer")
		{
			transform.position = startPos;
		}
		else
		{
			transform.position = GameObject.FindGameObjectWithTag ("SpawnPointManager")
				.GetComponent<SpawnPointsManager> ().GetSpawnPoint ().position;
		}

		// The pose (0, -180, 0) matches the fixed pose that FixedUpdate sets on a jump.
		transform.rotation = Quaternion.identity;
		transform.eulerAngles = new Vector3 (0, -180, 0);
		
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3 (0, 0, 0);
		rigidbody.angularVelocity = new Vector3 (0, 0, 0);
		
		trailRenderer.enabled = true;
		
		
		
		
		Instantiate(particleEffectRespawnPrefab, torso.transform.position + new Vector3(0f, 0f, -3f), Quaternion.identity);
		
		audio.clip = cameraSetup.respawn;
		audio.Play();
	}
	
	/// <summary>
	/// Plays the character sound and raises the belt one step. The colour must match one of Unity's
	/// named colours exactly for a branch to apply; any other colour leaves the belt and marker
	/// unchanged.
	/// </summary>
	public void AdvanceRank()
	{
		audio.clip = charSound;
		audio.Play();
		
		// Red to black is the final promotion. It updates the teammate and then ends the match
		// through CameraSetup.
		if (belt.material.color == Color.red)
		{
			belt.material.color = Color.black;
			marker.transform.position = cameraSetup.blackBeltGm.position + new Vector3(markerX, markerY, 0);
			// Teammates are paired 1 with 3 and 2 with 4. The WithoutPal variant is used so the
			// teammate does not mirror the change back to this player.
			if (settings.selections.teams == "teams")
			{
				if (playerNumber == 1 && settings.selections.P3selected)
				{
					Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 2 && settings.selections.P4selected)
				{
					Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 3 && settings.selections.P2selected)
				{
					Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 4 && settings.selections.P1selected)
				{
					Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
			}
			
			Camera.main.GetComponent<CameraSetup>().EndMatch();
		}
		else
		{
			if (belt.material.color == Color.blue)
			{
				marker.transform.position = cameraSetup.redBeltGm.position + new Vector3(markerX, markerY, 0);
				Instantiate(redBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
				belt.material.color = Color.red;
			}
			else if (belt.material.color == Color.green)
			{
				marker.transform.position = cameraSetup.blueBeltGm.position + new Vector3(markerX, markerY, 0);
				Instantiate (blueBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
				belt.material.color = Color.blue;
			}
			else if (belt.material.color == Color.yellow)
			{
				marker.transform.position = cameraSetup.greenBeltGm.position + new Vector3(markerX, markerY, 0);
				Instantiate (greenBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
				belt.material.color = Color.green;
			}
			else if (belt.material.color == Color.white)
			{
				marker.transform.position = cameraSetup.yellowBeltGm.position + new Vector3(markerX, markerY, 0);
				Instantiate (yellowBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
				belt.material.color = Color.yellow;
			}
			
			// Same teammate mirroring as in the red branch.
			if (settings.selections.teams == "teams")
			{
				if (playerNumber == 1 && settings.selections.P3selected)
				{
					Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 2 && settings.selections.P4selected)
				{
					Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 3 && settings.selections.P2selected)
				{
					Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
				if (playerNumber == 4 && settings.selections.P1selected)
				{
					Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().AdvanceRankWithoutPal();
					
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the belt one step the same way as AdvanceRank, but without sound, match end or team
	/// mirroring. The black step also spawns no effect.
	/// </summary>
	public void AdvanceRankWithoutPal()
	{
		if (belt.material.color == Color.red)
		{
			belt.material.color = Color.black;
			marker.transform.position = cameraSetup.blackBeltGm.position + new Vector3(markerX, markerY, 0);
			
		}
		else if (belt.material.color == Color.blue)
		{
			marker.transform.position = cameraSetup.redBeltGm.position + new Vector3(markerX, markerY, 0);
			Instantiate(redBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.red;
		}
		else if (belt.material.color == Color.green)
		{
			marker.transform.position = cameraSetup.blueBeltGm.position + new Vector3(markerX, markerY, 0);
			Instantiate (blueBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.blue;
		}
		else if (belt.material.color == Color.yellow)
		{
			marker.transform.position = cameraSetup.greenBeltGm.position + new Vector3(markerX, markerY, 0);
			Instantiate (greenBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.green;
		}
		else if (belt.material.color == Color.white)
		{
			marker.transform.position = cameraSetup.yellowBeltGm.position + new Vector3(markerX, markerY, 0);
			Instantiate (yellowBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.yellow;
		}
		
	}
	
	/// <summary>
	/// Lowers the belt one step from yellow to red; white and black are left unchanged. In teams
	/// mode it then lowers the paired teammate through DemoteRankWithoutPal.
	/// </summary>
	public void DemoteRank()
	{
		if (belt.material.color == Color.yellow)
		{
			Instantiate(whiteBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.white;
			marker.transform.position = cameraSetup.whiteBeltGm.position + new Vector3(markerX, markerY, 0);
			
		}
		else if (belt.material.color == Color.green)
		{
			Instantiate(yellowBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.yellow;
			marker.transform.position = cameraSetup.yellowBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		else if (belt.material.color == Color.blue)
		{
			Instantiate(greenBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.green;
			marker.transform.position = cameraSetup.greenBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		else if (belt.material.color == Color.red)
		{
			Instantiate (blueBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.blue;
			marker.transform.position = cameraSetup.blueBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		
		
		if (settings.selections.teams == "teams")
		{
			if (playerNumber == 1 && settings.selections.P3selected)
			{
				Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().DemoteRankWithoutPal();
				
			}
			if (playerNumber == 2 && settings.selections.P4selected)
			{
				Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().DemoteRankWithoutPal();
				
			}
			if (playerNumber == 3 && settings.selections.P2selected)
			{
				Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().DemoteRankWithoutPal();
				
			}
			if (playerNumber == 4 && settings.selections.P1selected)
			{
				Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().DemoteRankWithoutPal();
				
			}
		}
	}
	
	/// <summary>
	/// Lowers the belt one step without touching any teammate, which keeps team demotions from
	/// bouncing back and forth.
	/// </summary>
	public void DemoteRankWithoutPal()
	{
		if (belt.material.color == Color.yellow)
		{
			Instantiate(whiteBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.white;
			marker.transform.position = cameraSetup.whiteBeltGm.position + new Vector3(markerX, markerY, 0);
			
		}
		else if (belt.material.color == Color.green)
		{
			Instantiate(yellowBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.yellow;
			marker.transform.position = cameraSetup.yellowBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		else if (belt.material.color == Color.blue)
		{
			Instantiate(greenBeltEffectPrefab, transform.position - new Vector3(0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.green;
			marker.transform.position = cameraSetup.greenBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		else if (belt.material.color == Color.red)
		{
			Instantiate (blueBeltEffectPrefab, transform.position - new Vector3 (0f, 0f, 1f), Quaternion.identity);
			belt.material.color = Color.blue;
			marker.transform.position = cameraSetup.blueBeltGm.position + new Vector3(markerX, markerY, 0);
		}
		
		
	}
	
	/// <summary>
	/// Returns true only when the hit kills. A leg cut or a hit beyond the bottom band returns
	/// false.
	/// </summary>
	public bool DoDamage(Vector3 hitPoint)
	{
		float dist = Vector3.Distance (transform.position, hitPoint);
		// The band is the distance from the body's pivot divided by the slice height. Example:
		// with a 1.125 height, a hit 2.5 away gives floor(2.22) = 2. Distances of 4.5 or more give
		// 4 and fall through to return false.
		float index = Mathf.Floor(dist / sidesHeight);
		if (index >= 0 && index < 4)
		{
			// Band 3 removes the legs: a loose copy of the left leg slice is thrown off, both leg
			// slices are hidden, and the torso box is reshaped. The character survives.
			if (index == 3)
			{
				if (leftSlices[(int)index].activeSelf)
				{
					//This is the legs of character
					
					audio.clip = hitSounds[(Random.Range(0, hitSounds.Length))];
					audio.Play();
					
					GameObject cutLsPiece = (GameObject)Instantiate(leftSlices[(int)index], 
					                                                leftSlices[(int)index].transform.position, 
					                                                leftSlices[(int)index].transform.rotation);
					cutLsPiece.transform.localScale = transform.localScale;
					cutLsPiece.AddComponent<DeleteGO>();
					cutLsPiece.AddComponent<Rigidbody>();
					
					cutLsPiece.rigidbody.AddExplosionForce(1300, transform.position + new Vector3(Random.Range(-.25f, .25f), 0f, -1f), 
					                                       15);
					
					leftSlices[(int)index].SetActive(false);
					rightSlices[(int)index].SetActive(false);
					
					Vector3 cc = torso.GetComponent<BoxCollider>().center;
					torso.GetComponent<BoxCollider>().center = new Vector3(cc.x, cc.y, .26f);
					
					Vector3 cs = torso.GetComponent<BoxCollider>().size;
					torso.GetComponent<BoxCollider>().size = new Vector3(cs.x, cs.y, 2.17f);
				}
				// Returns false even when the legs were already gone, because the activeSelf check
				// only skips the cut.
				return false;
			}
			
			audio.clip = deathSounds[(Random.Range(0, deathSounds.Length))];
			audio.Play();
			
			// Copies of slices below the hit band are grouped under one empty object and thrown as
			// a single piece. Example: band 1 puts slice 0 here.
			if ((int)index > 0)
			{
				GameObject last = (GameObject)Instantiate(emptyPrefab, transform.position, Quaternion.identity);
				for(int i = 0; i < index; i++)
				{
					GameObject cutPiece = (GameObject)Instantiate(mainSlices[i], mainSlices[i].transform.position, 
					                                              mainSlices[i].transform.rotation);
					cutPiece.transform.parent = last.transform;
					
					if (!leftSlicesDead[i])
					{
						GameObject cutLsPiece = (GameObject)Instantiate(leftSlices[i], leftSlices[i].transform.position, 
						                                                leftSlices[i].transform.rotation);
						cutLsPiece.transform.parent = last.transform;
					}
					if (!rightSlicesDead[i])
					{
						GameObject cutRsPiece = (GameObject)Instantiate(rightSlices[i], rightSlices[i].transform.position, 
						                                                rightSlices[i].transform.rotation);
						cutRsPiece.transform.parent = last.transform;
					}
				}
				
				last.transform.localScale = transform.localScale;
				last.AddComponent<DeleteGO>();
				last.AddComponent<Rigidbody>();
				last.rigidbody.AddExplosionForce(1400, transform.position + 
				                                 new Vector3(Random.Range(0f, .2f), -0.5f, 0f), 30);
			}
			
			// Slices above the hit band go into a second group, from slice 3 down. Example: band 1
			// puts slices 3 and 2 here, and slice 1 itself is not copied. This group also gets a
			// BoxCollider.
			if ((int)index <= 3)
			{
				
				
				GameObject notLast = (GameObject)Instantiate(emptyPrefab, transform.position, Quaternion.identity);
				for(int i = 3; i > (int)index; i--)
				{
					GameObject cutPiece = (GameObject)Instantiate(mainSlices[i], mainSlices[i].transform.position, 
					                                              mainSlices[i].transform.rotation);
					cutPiece.transform.parent = notLast.transform;
					
					
					if (!leftSlicesDead[i])
					{
						GameObject cutLsPiece = (GameObject)Instantiate(leftSlices[i], leftSlices[i].transform.position, 
						                                                leftSlices[i].transform.rotation);
						cutLsPiece.transform.parent = notLast.transform;
					}
					if (!rightSlicesDead[i])
					{
						GameObject cutRsPiece = (GameObject)Instantiate(rightSlices[i], rightSlices[i].transform.position, 
						                                                rightSlices[i].transform.rotation);
						cutRsPiece.transform.parent = notLast.transform;
					}
				}
				
				notLast.transform.localScale = transform.localScale;
				notLast.AddComponent<DeleteGO>();
				notLast.AddComponent<BoxCollider>();
				notLast.AddComponent<Rigidbody>();
				notLast.rigidbody.AddExplosionForce(1400, transform.position + 
				                                    new Vector3(Random.Range(0f, -.2f), -0.5f, 0f), 30);
			}
			
			if (!rigidbody.isKinematic)
			{
				rigidbody.velocity = new Vector3 (0, 0, 0);
			}
			
			// Hides the live body by making it kinematic and moving it 1000 units along x. The
			// trail is turned off first so the jump leaves no streak.
			trailRenderer.enabled = false;
			rigidbody.isKinematic = true;
			
			transform.position += new Vector3 (1000, 0, 0);
			
			if (gameObject.activeSelf)
			{
				StartCoroutine(DelayedRespawn(3));
			}
			return true;
			
		}
		return false;
	}
	
	
	/// <summary>
	/// Hides the body the same way DoDamage does after a kill, without spawning any pieces. It
	/// schedules the three-second respawn and plays the out-of-view sound.
	/// </summary>
	public void DeactiveForRespawn()
	{
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = new Vector3 (0, 0, 0);
		}
		
		trailRenderer.enabled = false;
		rigidbody.isKinematic = true;
		
		transform.position += new Vector3(1000, 0, 0);

		if (gameObject.activeSelf)
		{
			StartCoroutine(DelayedRespawn(3));
		}
		
		audio.clip = outOfViewSound;
		audio.Play();
	}
	
	
	

	
	
}	
