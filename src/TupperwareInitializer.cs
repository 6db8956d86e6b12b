using UnityEngine;

public class TupperwareInitializer : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
		// Random yaw, so containers don't all spawn facing the same way.
		transform.eulerAngles = new Vector3(0, Random.Range(0,360), 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
