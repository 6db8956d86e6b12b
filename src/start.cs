/*
 * Locks the screen to landscape-left and fits the camera viewport to the width:height aspect,
 * adding bars at top and bottom or at the sides.
 */
using UnityEngine;

public class start : MonoBehaviour {
	public float width = 1280;
	public float height = 1280;
	
	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		
		// Example: with the default 1:1 target on a 1920x1080 screen, scaleheight is 1.78, so the
		// else branch uses width 0.56 starting at x 0.22, leaving side bars.
		float targetaspect = width/height;
		float windowaspect = (float)Screen.width/(float)Screen.height;
        float scaleheight = windowaspect/targetaspect;
        Camera camera = GetComponent<Camera>();
         
        if (scaleheight<1.0f)
        {
            Rect rect = camera.rect;
 
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f-scaleheight)/2.0f;
             
            camera.rect = rect;
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f/scaleheight;
 
            Rect rect = camera.rect;
 
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f-scalewidth)/2.0f;
            rect.y = 0;
             
            camera.rect = rect;
        }
	}
}
