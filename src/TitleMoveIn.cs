/*
 * Slides this object into its placed position. Start records that position, moves the object out
 * by startPos, hides it and shows movingTex. After startTime seconds it appears and moves linearly
 * back over transitionTime. It then switches to settledTex and snaps to the end position.
 */
using UnityEngine;

public class TitleMoveIn : MonoBehaviour {
		

    public Texture movingTex;
    public Texture settledTex;
    public float startTime = 1;
    public float transitionTime = 0.2f;
    public Vector3 startPos = new Vector3(10,0,0);

    Vector3 endPosition;
    float currentTime;


	// Use this for initialization
	void Start () {
        endPosition = transform.position;
        renderer.material.mainTexture = movingTex;
        transform.position = endPosition + startPos;
        renderer.enabled = false;
        currentTime = 0;
	}

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime < startTime)
        {
            return;
        }
        if (currentTime < startTime + transitionTime)
        {
            renderer.enabled = true;
            // Example: with startTime 1 and transitionTime 0.2, at 1.1 s the factor is 0.5, so the
            // object sits half of startPos away from its end.
            transform.position = endPosition + startPos * (1 - (currentTime - startTime) / transitionTime);
        }
        else
        {
            // This branch runs on every frame after the slide and reassigns the texture and
            // position each time.
            renderer.material.mainTexture = settledTex;
            transform.position = endPosition;
        }

    }
}
