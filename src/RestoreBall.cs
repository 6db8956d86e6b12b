/*
 * Keeps the ball in play and animates its face. It remembers its spawn point and resets there with
 * a random push whenever it falls too low or when `Restore` is called. `HitFace` swaps the face
 * texture for one second.
 */
using UnityEngine;
using System.Collections;

public class RestoreBall : MonoBehaviour {
    public Vector3 startPosition;
    public Texture ballHitFace;
    public Texture ballNormalFace;
    public Renderer ballFace;
	// Use this for initialization
	void Start () {
        startPosition = transform.position;
        // The face texture at start is saved so that the hit face can be swapped back later.
        ballNormalFace = ballFace.materials[0].mainTexture;
        transform.rigidbody.AddForce(new Vector3(Random.Range(-3f, 3f), Random.Range (-3f, 3f), 0));
        transform.rigidbody.AddTorque(0, 0, Random.Range(-2f, 2f));
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Any drop below y = -20 counts as falling off the level.
        if (transform.position.y < -20)
        {
            Restore();
        }
	}

    public void Restore()
    {
        transform.position = startPosition;
        // Velocity is cleared first so the random push starts the ball from rest.
        rigidbody.velocity = new Vector3(0, 0, 0);
        transform.rigidbody.AddForce(new Vector3(Random.Range(-80f, 80f), Random.Range(-80f, 80f), 0));
        transform.rigidbody.AddTorque(0, 0, Random.Range(-20f, 20f));
    }

    public void HitFace()
    {
        ballFace.materials[0].mainTexture = ballHitFace;
        StartCoroutine(HitFaceDelayer());
    }

    IEnumerator HitFaceDelayer()
    {
        // Each call to `HitFace` starts its own timer, and each timer restores the normal face
        // after its one second.
        yield return new WaitForSeconds(1);
        ballFace.materials[0].mainTexture = ballNormalFace;
    }
}
