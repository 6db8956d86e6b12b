/*
 * Lets a left or right on-screen button step through four tilt poses and keeps its pose in the
 * shared settings.selections store. Start either records the button's layout pose as the original
 * the first time, or restores the last saved pose. Each RotateLeft or RotateRight call applies the
 * pose for the current index, advances the index, and saves the result back, so the pose survives
 * a reload of the scene.
 */
using UnityEngine;

public class ButtonRotator : MonoBehaviour {

	public RectTransform rectTransform;
	public Vector3 originalPosition;
	/// <summary>
	/// Chooses whether Start reads and writes the left or the right button's shared fields.
	/// </summary>
	public bool leftButton;
	// Use this for initialization
	void Start () {
		if ( leftButton ) {

			// A zero original position stands for not yet recorded, so the first Start stores the
			// current layout as original, current and rotation together.
			if ( settings.selections.buttonLeftOriginalPos == new Vector3 ( 0f, 0f, 0f ) ) {

				settings.selections.buttonLeftOriginalPos = rectTransform.anchoredPosition3D;
				settings.selections.buttonLeftCurrentPos = rectTransform.anchoredPosition3D;
				settings.selections.buttonLeftRotation = rectTransform.eulerAngles;

			}

			else {

				rectTransform.anchoredPosition3D = settings.selections.buttonLeftCurrentPos;		
				rectTransform.eulerAngles = settings.selections.buttonLeftRotation;

			}

		}

		else {

			if ( settings.selections.buttonRightOriginalPos == new Vector3 ( 0f, 0f, 0f ) ) {

				settings.selections.buttonRightOriginalPos = rectTransform.anchoredPosition3D;
				settings.selections.buttonRightCurrentPos = rectTransform.anchoredPosition3D;
				settings.selections.buttonRightRotation = rectTransform.eulerAngles;

			}

			else {

				rectTransform.anchoredPosition3D = settings.selections.buttonRightCurrentPos;		
				rectTransform.eulerAngles = settings.selections.buttonRightRotation;

			}

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Cycles the index through 0, 1, 2, 3 and back to 0: index 0 sets 0 degrees at the original
	/// spot, 1 sets -25, 2 sets -45 shifted 20 down, and 3 sets -90 shifted 15 left and 40 down
	/// before wrapping.
	/// </summary>
	public void RotateLeft() {

		audio.Play ();

		if ( settings.selections.rotationIndexLeft == 0 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, 0 );
			rectTransform.anchoredPosition3D = settings.selections.buttonLeftOriginalPos;

		}
		
		if ( settings.selections.rotationIndexLeft == 1 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, -25 );
			rectTransform.anchoredPosition3D = settings.selections.buttonLeftOriginalPos;

		}
		if ( settings.selections.rotationIndexLeft == 2 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, -45 );			
			rectTransform.anchoredPosition3D = settings.selections.buttonLeftOriginalPos + new Vector3 ( 0f , -20f, 0f );

		}
		// The earlier ifs leave the index alone, and only this check and its else change it, so
		// exactly one pose applies per call even though the checks are separate ifs.
		if ( settings.selections.rotationIndexLeft == 3 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, -90 );			
			rectTransform.position = new Vector3 ( rectTransform.position.x, rectTransform.position.y, rectTransform.position.z );
			rectTransform.anchoredPosition3D = settings.selections.buttonLeftOriginalPos + new Vector3 ( -15f, -40f, 0f );			
			settings.selections.rotationIndexLeft = 0;

		}

		else 
			settings.selections.rotationIndexLeft++;	


		// Saving after every press lets Start restore this pose next time instead of the layout
		// default.
		settings.selections.buttonLeftCurrentPos = rectTransform.anchoredPosition3D;	
		settings.selections.buttonLeftRotation = rectTransform.eulerAngles;


	}

	/// <summary>
	/// Mirrors RotateLeft with positive angles and a 15 unit shift to the right at index 3.
	/// </summary>
	public void RotateRight() {

		audio.Play ();

		if ( settings.selections.rotationIndexRight == 0 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, 0 );
			rectTransform.anchoredPosition3D = settings.selections.buttonRightOriginalPos;

		}
		
		if ( settings.selections.rotationIndexRight == 1 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, 25 );
			rectTransform.anchoredPosition3D = settings.selections.buttonRightOriginalPos;

		}
		if ( settings.selections.rotationIndexRight == 2 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, 45 );			
			rectTransform.anchoredPosition3D = settings.selections.buttonRightOriginalPos + new Vector3 ( 0f , -20f, 0f );

		}
		if ( settings.selections.rotationIndexRight == 3 ) {

			rectTransform.eulerAngles = new Vector3 ( rectTransform.rotation.x, rectTransform.rotation.y, 90 );			
			rectTransform.position = new Vector3 ( rectTransform.position.x, rectTransform.position.y, rectTransform.position.z );
			rectTransform.anchoredPosition3D = settings.selections.buttonRightOriginalPos + new Vector3 ( 15f, -40f, 0f );			
			settings.selections.rotationIndexRight = 0;

		}

		else 
			settings.selections.rotationIndexRight++;	

		settings.selections.buttonRightCurrentPos = rectTransform.anchoredPosition3D;	
		settings.selections.buttonRightRotation = rectTransform.eulerAngles;
		
		
	}
}
