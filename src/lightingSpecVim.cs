using UnityEngine;

public class lightingSpecVim : MonoBehaviour {
    public Shader shader;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // mixRatio swings between -1 and 1, with a period of 2π seconds since the level loaded.
        Shader.SetGlobalFloat("mixRatio", Mathf.Sin(Time.timeSinceLevelLoad));
	}
}
