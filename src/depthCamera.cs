/*
 * Drives a depth-rendering camera and publishes its view-projection matrix every frame as the
 * global shader matrix depthcam_viewproj_matrix, the same name shadowReceiver sets on its
 * material.
 */
using UnityEngine;

public class depthCamera : MonoBehaviour {
    public Shader depthShader;
    // Use this for initialization
    void Start() {
        camera.SetReplacementShader(depthShader, null);
        camera.targetTexture.format = RenderTextureFormat.Depth;
    }

    // Update is called once per frame
    void Update() {
        GameContext gc = GameContext.GetInstance;
        CStageBase stage = gc.stage;
        if (stage) {
            if (GameAssetManagers.GetInstance.ingameUI.m_CameraMesh != null) {
                Vector3 camPos = Camera.main.transform.position;
                MeshCollider mc = GameAssetManagers.GetInstance.ingameUI.m_CameraMesh.GetComponent<MeshCollider>();

                Ray ray = new Ray(camPos, Camera.main.transform.forward);
                RaycastHit hitInfo;

                if (mc.Raycast(ray, out hitInfo, float.PositiveInfinity)) {
                    Vector3 hitPoint = hitInfo.point;
                    Ray ray2 = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                    // The main camera's forward ray hits the camera mesh at distance d. This
                    // camera is placed 1.5d back from that point along its own centre ray, with
                    // orthographic size 3 + 0.6d, so d = 10 gives 15 units and size 9.
                    transform.position = hitPoint - ray2.direction * hitInfo.distance * 1.5f; //카메라의 뷰포트 중앙 방향의 거리 * 레이캐스트 거리 
                    camera.orthographicSize = 3f + hitInfo.distance*0.6f;
                }
            }
        }

        //projection matrix + view matrix
        Shader.SetGlobalMatrix("depthcam_viewproj_matrix", camera.projectionMatrix * camera.worldToCameraMatrix);
    }
}
