/*
 * Keeps the object hidden until startTime, then grows its z scale from zero to its original value
 * over transitionTime while the color fades toward black.
 */
using UnityEngine;

public class TitleUnfold : MonoBehaviour {
    public float startTime;
    public float transitionTime = 0.2f;
    Vector3 endSize;
    float currentTime;
    // Use this for initialization
    void Start() {
        endSize = transform.localScale;
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0);
        renderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
        renderer.enabled = false;
        currentTime = 0;
    }

    // Update is called once per frame
    void Update() {
        currentTime += Time.deltaTime;

        if (currentTime < startTime) return;
        //animation
        if (currentTime < startTime + transitionTime) {
            renderer.enabled = true;
            // With transitionTime 0.2, at 0.05 s past startTime alpha is (0.2 − 0.05) / 0.2 = 0.75
            // and the z scale is 25% of full.
            float alpha = ((startTime + transitionTime) - currentTime) / transitionTime;
            renderer.material.SetColor("_Color", new Color(alpha, alpha, alpha, 0));

            Vector3 size = endSize;
            size.z *= (currentTime - startTime) / transitionTime;
            transform.localScale = size;
        }
        //stay
        else {
            renderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
            transform.localScale = endSize;
        }
    }
}
