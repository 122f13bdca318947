/*
 * Fades a renderer's material, white or black depending on BlackPanel, in and out between
 * startTime and endTime, counted from when the object starts updating; the last logo then loads
 * the title scene.
 */
using UnityEngine;

public class LogoMotion : MonoBehaviour {
    public float startTime;
    public float endTime = 1.0f;
    public bool lastOne = false;
    Vector3 ColorVector;
    public bool BlackPanel = false;
    float currentTime;
    public bool fadeIn = true;
    public bool fadeOut = true;

    // Use this for initialization
    void Awake() {
        if (BlackPanel) {
            renderer.material.color = new Color(0, 0, 0, 0);
            ColorVector = new Vector3(0, 0, 0);
        } else {
            renderer.material.color = new Color(1, 1, 1, 0);
            ColorVector = new Vector3(1, 1, 1);
        }
    }

    // Update is called once per frame
    void Update() {
        currentTime += Time.deltaTime;

        if (currentTime < startTime) return;
        //animation
        if (currentTime < endTime) {
            // Alpha changes by one unit per second. With startTime 2 and endTime 5, alpha is 0.5
            // at 2.5 s, 1 from 3 to 4 s, and 0.5 again at 4.5 s. Fade-in is tested first, so it
            // wins when the two windows overlap.
            if (fadeIn && currentTime < startTime + 1.0f) {
                renderer.material.color = new Color(ColorVector.x, ColorVector.y, ColorVector.z, currentTime - startTime);
            } else if (fadeOut && currentTime > endTime - 1.0f) {
                renderer.material.color = new Color(ColorVector.x, ColorVector.y, ColorVector.z, endTime - currentTime);
            } else {
                renderer.material.color = new Color(ColorVector.x, ColorVector.y, ColorVector.z, 1.0f);
            }

        }
        //exit
        else if (lastOne) {

            Resources.UnloadUnusedAssets();

            Application.LoadLevel("Title_Scaleform");

            // TitleScene reads nextSWF to choose which SWF UI to create.
            SWF_UI_Broker.GetInstance.nextSWF = SWF_UI_Broker.SWF_TITLE;
        } else {
            renderer.material.color = new Color(ColorVector.x, ColorVector.y, ColorVector.z, 0);
        }
    }
}
