using UnityEngine;

public class shadowReceiver : MonoBehaviour {
    public Camera shadowCam;
    public Material mat;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // Same view-projection product that depthCamera publishes globally, set here on one
        // material from shadowCam.
        mat.SetMatrix("depthcam_viewproj_matrix", shadowCam.projectionMatrix * shadowCam.worldToCameraMatrix);
    }
}
