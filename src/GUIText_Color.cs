/*
 * Tints the required GUIText's material with labelColor when the object wakes.
 */
using UnityEngine;

[RequireComponent ( typeof ( GUIText ) )] 

public class GUIText_Color : MonoBehaviour {

    public Color labelColor;

    void Awake() {
        guiText.material.color = labelColor;
    }
}
