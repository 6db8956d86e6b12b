using UnityEngine;

public class MenuScreenSetup : MonoBehaviour {
    public AudioClip clickSound;
    public AudioClip char1sound;
    public AudioClip char2sound;
    public AudioClip char3sound;
    public AudioClip char4sound;
    public GameObject menuMusicPlayerPrefab;
	// Use this for initialization
	void Start () {
        // Only one menu music player is created. One already tagged menuMusicPlayer is reused when
        // the menu loads again.
        if (GameObject.FindGameObjectWithTag("menuMusicPlayer") == null)
        {
            Instantiate(menuMusicPlayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        }

        // Locks landscape-left with all autorotation off, so the viewport math below stays valid.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;

        // Target aspect is 16:10. A 16:9 window gives 1.778/1.6 = 1.11, so a pillarbox of width
        // 0.9 at x 0.05. A 4:3 window gives 0.833, so a letterbox of height 0.833 at y 0.083.
        float targetaspect = 1.6f;

        // determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetaspect;

        // obtain camera component so we can modify its viewport
        Camera camera = GetComponent<Camera>();

        // if scaled height is less than current height, add letterbox
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
