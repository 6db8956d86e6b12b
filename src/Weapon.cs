/*
 * Handles a swung weapon. FixedUpdate sizes its trail from angular speed. OnTriggerEnter acts only
 * while the weapon spins faster than 6, pushing what it hits away from the owner's torso with
 * force scaled by spin. In duel and candy modes, character hits call DoDamage on
 * Controls5_twoButtonTest or controlsAI_2, and a successful hit can advance the owner's rank or
 * play the candy sound. In team mode, players 1 and 3 and players 2 and 4 are allies. Sounds are
 * read from the main camera's CameraSetup at Start.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	/// <summary>
	/// The owner's torso: the origin for every push direction, and excluded from torso hits.
	/// </summary>
	public GameObject torso;
	public GameObject hand;
	/// <summary>
	/// The owner's feet object. It carries the Controls5_twoButtonTest that supplies playerNumber
	/// and AdvanceRank, and it is excluded from feetBall hits.
	/// </summary>
	public GameObject footBall;
	/// <summary>
	/// Holds the TrailRenderer; its position is where hit effects spawn and the point passed to
	/// DoDamage.
	/// </summary>
	public GameObject trailObject;
	public float trailLength;
	/// <summary>
	/// "player" enables the team checks and rank gain on AI hits; "candy" plays candyKilledPlayer
	/// after a successful hit.
	/// </summary>
	public string charType = "player";
	public GameObject particleEffectAllyHitPrefab;
	public GameObject riceEffect;
	public AudioClip clang;
	public AudioClip crunch;
	public AudioClip[] batSounds;
	public AudioClip candyKilledPlayer;
	
	// Use this for initialization
	void Start () {
		clang = Camera.main.GetComponent<CameraSetup>().clang;
		crunch = Camera.main.GetComponent<CameraSetup>().crunch;
		batSounds = Camera.main.GetComponent<CameraSetup>().batSounds;
	}
	
	void FixedUpdate()
	{
		//trail
		if(rigidbody.angularVelocity.magnitude > 6)
		{
			// Example: an angular speed of 10 gives trailLength 4 and a trail time of 2 seconds.
			// At 6 or below the trail time is 0, so no trail shows.
			trailLength = rigidbody.angularVelocity.magnitude - 6;
			trailObject.GetComponent<TrailRenderer>().time = trailLength/2;
		}
		else
		{
			trailObject.GetComponent<TrailRenderer>().time = 0;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		// This is the same threshold as the trail, so only swings that show a trail register hits.
		// Each collider has one tag, so at most one branch below runs.
		if(rigidbody.angularVelocity.magnitude > 6)
		{
			//Hit player torso
			if(other.tag == "torso" && other.gameObject != torso)
			{
				// Normalised, so the push depends only on spin: a spin of 8 gives 8*200 = 1600 in
				// duel and candy.
				Vector3 dir = other.transform.position - torso.transform.position;
				bool validHit = false;
				if(settings.selections.gameMode=="duel" || settings.selections.gameMode=="candy")
				{
					//force applied
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*200));
					//apply damage, if target is ally and player is on same team - reduce force and turn into particle effect
					if(settings.selections.teams=="teams" && charType=="player")
					{
						// The push is already applied at this point. Player 1 spares P3, player 2
						// spares P4, player 3 spares P2 and player 4 spares P1. An ally gets the
						// ally effect, 3 units toward the camera, instead of damage, so validHit
						// stays false. A playerNumber outside 1–4 deals no damage and spawns no
						// effect.
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==1)
						{
							if(other.transform.parent.gameObject != Camera.main.GetComponent<CameraSetup>().P3)
							{
								validHit = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==2)
						{
							if(other.transform.parent.gameObject != Camera.main.GetComponent<CameraSetup>().P4)
							{
								validHit = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==3)
						{
							if(other.transform.parent.gameObject != Camera.main.GetComponent<CameraSetup>().P2)
							{
								validHit = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==4)
						{
							if(other.transform.parent.gameObject != Camera.main.GetComponent<CameraSetup>().P1)
							{
								validHit = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						
					}
					else
					{
						// Outside team play, or when the weapon is not a player's, every torso hit
						// tries to deal damage.
						validHit = other.transform.parent.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
						Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
					}
				}
				else
				{
					//soccer mode
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*190));
					// In modes other than duel and candy, a hit only pushes with a bat sound;
					// validHit stays false, so no rank changes.
					audio.clip = batSounds[Random.Range(0,batSounds.Length)];
					audio.Play();
				}
				// Rank only advances in duel mode, and only when DoDamage reported a hit.
				if(validHit && settings.selections.gameMode=="duel")
				{
					footBall.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
				}
				if(validHit && charType=="candy")
				{
					audio.clip = candyKilledPlayer;
					audio.Play();
				}
			}
			//Hit AI torso
			if(other.tag == "AI_torso" && other.gameObject != torso)
			{
				Vector3 dir = other.transform.position - torso.transform.position;
				bool validHit = false;
				// The rice effect spawns on every AI torso hit, before the mode check.
				Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
				if(settings.selections.gameMode=="duel" || settings.selections.gameMode=="candy")
				{
					//force applied
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*200));
					validHit = other.transform.parent.GetComponent<controlsAI_2>().DoDamage(trailObject.transform.position);
				}
				else
				{
					//soccer style - KING OF RICE
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*500));
				}
				// Depends on charType rather than mode, but validHit can only be true in duel or
				// candy.
				if(validHit && charType=="player")
				{
					footBall.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
				}
			}
			//hit Tupperware
			if(other.tag == "Tupperware")
			{
				Vector3 dir = other.transform.position - torso.transform.position;
				// Tupperware and hanging balls get a push of 125 per unit of spin; balls get 75.
				other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*125));
				audio.clip = clang;
				audio.Play();
			}
			//hit hanging ball (strawberry)
			if(other.tag == "hangingBall")
			{
				Vector3 dir = other.transform.position - torso.transform.position;
				other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*125));
				audio.clip = crunch;
				audio.Play();
			}
			// Hit a Ball
			if(other.tag=="Ball")
			{
				Vector3 dir = other.transform.position - torso.transform.position;
				other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*75));
				// Also calls RestoreBall.HitFace on the ball.
				other.GetComponent<RestoreBall>().HitFace();
				audio.clip = batSounds[Random.Range(0,batSounds.Length)];
				audio.Play();
			}
			//hit feetBall
			if(other.tag == "feetBall" && other.gameObject != footBall)
			{
				// Mirrors the torso case, but the controller is read from the feet object itself
				// rather than from a parent, and the allies are compared directly against P1–P4.
				Vector3 dir = other.transform.position - torso.transform.position;
				bool validHit = false;
				if(settings.selections.gameMode=="duel" || settings.selections.gameMode=="candy")
				{
					//force applied
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*200));
					//apply damage, if target is ally and player is on same team - reduce force and turn into particle effect
					if(settings.selections.teams=="teams" && charType=="player")
					{
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==1)
						{
							if(other.gameObject != Camera.main.GetComponent<CameraSetup>().P3)
							{
								validHit = other.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==2)
						{
							if(other.gameObject != Camera.main.GetComponent<CameraSetup>().P4)
							{
								validHit = other.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==3)
						{
							if(other.gameObject != Camera.main.GetComponent<CameraSetup>().P2)
							{
								validHit = other.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
						if(footBall.GetComponent<Controls5_twoButtonTest>().playerNumber==4)
						{
							if(other.gameObject != Camera.main.GetComponent<CameraSetup>().P1)
							{
								validHit = other.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
								Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
							}	
							else
							{
								Instantiate(particleEffectAllyHitPrefab,trailObject.transform.position+new Vector3(0,0,-3), Quaternion.identity);
							}
						}
					}
					else
					{
						validHit = other.GetComponent<Controls5_twoButtonTest>().DoDamage(trailObject.transform.position);
						Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
					}
				}
				else
				{
					// Outside duel and candy, feet are pushed at 180 per unit of spin, slightly
					// less than torsos.
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*180));
					audio.clip = batSounds[Random.Range(0,batSounds.Length)];
					audio.Play();
				}
				
				if(validHit && settings.selections.gameMode=="duel")
				{
					footBall.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
				}
				if(validHit && charType=="candy")
				{
					audio.clip = candyKilledPlayer;
					audio.Play();
				}
			}
			//Hit AI FeetBall
			if(other.tag == "AI_feetBall" && other.gameObject != footBall)
			{
				Vector3 dir = other.transform.position - torso.transform.position;
				bool validHit = false;
				// As with AI torsos, the effect always spawns, and damage is only dealt in duel
				// and candy.
				Instantiate(riceEffect,trailObject.transform.position, Quaternion.identity);
				if(settings.selections.gameMode=="duel" || settings.selections.gameMode=="candy")
				{
					//force applied
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*200));
					validHit = other.GetComponent<controlsAI_2>().DoDamage(trailObject.transform.position);
				}
				else
				{
					other.rigidbody.AddForce(dir.normalized*(rigidbody.angularVelocity.magnitude*500));
				}
				if(validHit && charType=="player")
				{
					footBall.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
				}
			}
			//Hit flyingPiece
			if(other.tag=="flyingPiece")
			{
				// Destroyed outright, with no force or sound.
				Destroy(other.gameObject);
			}
		}
	}
}
