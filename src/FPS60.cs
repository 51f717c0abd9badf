/*
 * Sets the target frame rate to 300 on mobile platforms only.
 */
using UnityEngine;

public class FPS60 : MonoBehaviour {
    void Awake() {
        if (Application.isMobilePlatform) {
            Application.targetFrameRate = 300;
        }
    }
}
