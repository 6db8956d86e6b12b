/*
 * Shows the end screen: for each player present it shows a win or a lose panel, judged by the
 * colour of that player's belt.
 */
using UnityEngine;

public class SetupEnd : MonoBehaviour {
    public GameObject P1wins;
    public GameObject P1loses;

    public GameObject P2wins;
    public GameObject P2loses;

    public GameObject P3wins;
    public GameObject P3loses;

    public GameObject P4wins;
    public GameObject P4loses;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A player wins when their belt material is exactly black. Absent players get neither panel.
    /// </summary>
    public void Setup(){
        if (Camera.main.GetComponent<CameraSetup>().P1 != null)
        {
            if (Camera.main.GetComponent<CameraSetup>().P1.GetComponent<Controls5_twoButtonTest>().belt.material.color == Color.black)
            {
                P1wins.SetActive(true);
            }
            else
            {
                P1loses.SetActive(true);
            }
        }

        if (Camera.main.GetComponent<CameraSetup>().P2 != null)
        {
            if (Camera.main.GetComponent<CameraSetup>().P2.GetComponent<Controls5_twoButtonTest>().belt.material.color == Color.black)
            {
                P2wins.SetActive(true);
            }
            else
            {
                P2loses.SetActive(true);
            }
        }

        if (Camera.main.GetComponent<CameraSetup>().P3 != null)
        {
            if (Camera.main.GetComponent<CameraSetup>().P3.GetComponent<Controls5_twoButtonTest>().belt.material.color == Color.black)
            {
                P3wins.SetActive(true);

                // P3 is checked after P1, so P1's panel state is already known here. When both
                // win, their panels are nudged in opposite directions along x. The offset uses
                // integer division: a 1920-pixel-wide screen gives 5, and any width under 340
                // gives 0.
                if (P1wins.activeSelf)
                {
                    P1wins.GetComponent<RectTransform>().Translate(Screen.width / 340, 0, 0);
                    P3wins.GetComponent<RectTransform>().Translate((Screen.width / 340) * -1, 0, 0);
                }

            }
            else
            {
                P3loses.SetActive(true);
            }
        }

        if (Camera.main.GetComponent<CameraSetup>().P4 != null)
        {
            if (Camera.main.GetComponent<CameraSetup>().P4.GetComponent<Controls5_twoButtonTest>().belt.material.color == Color.black)
            {
                P4wins.SetActive(true);
                // This applies the same separation to P2 and P4 when both win.
                if (P2wins.activeSelf)
                {
                    P2wins.GetComponent<RectTransform>().Translate(Screen.width / 340, 0, 0);
                    P4wins.GetComponent<RectTransform>().Translate((Screen.width / 340) * -1, 0, 0);
                }
            }
            else
            {
                P4loses.SetActive(true);
            }
        }
    }
}
