/*
 * Plays a covering transition: GoToScene stores the target scene, reveals the object and plays its
 * sound and animation, and AnimationFinished then loads that scene.
 */
using UnityEngine;

public class Transition : MonoBehaviour {
private string sceneToGo;
	public bool triggered = false;

	void Start () {
	}
	
	void Update () {
	
	}
	
	
	public void AnimationFinished()
	{
		// Only when leaving build index 1 is the tagged menu music object destroyed before
		// loading.
		if(Application.loadedLevel==1)
		{
			//Destroying menu music
			Destroy(GameObject.FindGameObjectWithTag("menuMusicPlayer"));
		}
		Application.LoadLevel(sceneToGo);
	}
	
	public void GoToScene(string scene)
	{
		triggered = true;
		transform.position = new Vector3(transform.position.x, transform.position.y,-15);
		renderer.enabled = true;
		sceneToGo=scene;
		audio.Play();
		animation.Play();
	}
}
