/*
 * Keeps score for one goal: at start it places a row of score markers at named scene points chosen
 * by which side the goal is on, and when a ball enters it plays a sound, resets the ball, lights
 * the next marker, kills every player and advances the rank of one player on the scoring side. The
 * `goals` counter is shared between the trigger and the markers, serving as the index of the next
 * marker to light. A player's feet ball entering the goal is only deactivated for respawn.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
    public int goals;
    public GameObject goalDisplayerPrefab;
    public string[] goalImagePositions = new string[5];
    public GameObject[] goalImages = new GameObject[5];
	// Use this for initialization
    void Start()
    {
        // The right goal uses the "ballPoint" anchors and any other goal uses the "ball2Point"
        // anchors, so the two goals draw their markers in different places.
        if (this.name == "Goal_right")
        {
            goalImagePositions[0] = "ballPoint1";
            goalImagePositions[1] = "ballPoint2";
            goalImagePositions[2] = "ballPoint3";
            goalImagePositions[3] = "ballPoint4";
            goalImagePositions[4] = "ballPoint5";
        }
        else
        {
            goalImagePositions[0] = "ball2Point1";
            goalImagePositions[1] = "ball2Point2";
            goalImagePositions[2] = "ball2Point3";
            goalImagePositions[3] = "ball2Point4";
            goalImagePositions[4] = "ball2Point5";
        }

        // One marker is made per goal needed to win, so slots 0 to goalLimit-1 are filled. Each
        // one is moved onto its named anchor, which must exist in the scene.
        for (int i = 0; i < settings.selections.goalLimit; i++){
            goalImages[i] = (GameObject)Instantiate(goalDisplayerPrefab, new Vector3(0,0,-2), Quaternion.identity);
            goalImages[i].transform.position = GameObject.Find(goalImagePositions[i]).transform.position;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "feetBall")
        {
            other.GetComponent<Controls5_twoButtonTest>().DeactiveForRespawn();
        }

        if (other.tag == "Ball")
        {
            audio.Play();
            other.GetComponent<RestoreBall>().Restore();
            // `goals` is read before it is incremented at the end, so the first goal lights slot
            // 0, the second lights slot 1, and so on.
            goalImages[goals].GetComponent<SpriteRenderer>().color = Color.white;

            // Every player present dies on any goal, whatever side they are on.
            if (Camera.main.GetComponent<CameraSetup>().P4 != null)
            {
                Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().Die();
            }

            if (Camera.main.GetComponent<CameraSetup>().P3 != null)
            {
                Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().Die();

            }

            if (Camera.main.GetComponent<CameraSetup>().P2 != null)
            {
                Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().Die();
            }

            if (Camera.main.GetComponent<CameraSetup>().P1 != null)
            {
                Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().Die();
            }

            // The right goal credits P1, or P3 if P1 is absent. Any other goal credits P2, or P4
            // if P2 is absent. At most one player advances per goal.
            if (this.name == "Goal_right"){
                if (Camera.main.GetComponent<CameraSetup>().P1 != null)
                {
                    Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
                }
                else if (Camera.main.GetComponent<CameraSetup>().P3 != null)
                {
                    Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
                }

            }else {
                if (Camera.main.GetComponent<CameraSetup>().P2 != null){
                    Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
                }else if (Camera.main.GetComponent<CameraSetup>().P4 != null){
                    Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().AdvanceRank();
                }
            }

            goals++;

        }

        
    }
}
