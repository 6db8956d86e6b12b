/*
 * Keeps its game object alive across scene loads instead of destroyed.
 */
using UnityEngine;

public class menuMusicPlayer : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
	}
}
