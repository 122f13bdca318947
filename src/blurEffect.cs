using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Blur")]
public class blurEffect : MonoBehaviour {
    public Material blurMat;  /* Shader material that is used to blur the image. */
    public int iterations = 2;  /* Number of iteration steps. The image is blurred more when iterations increase. */
    public float blurSpread = 1.0f;  /* Distance between each "tap". */

    protected void Start() {
        // disable the effect when image effects or the blur shader are not supported
        if (!SystemInfo.supportsImageEffects) {
            enabled = false;
            return;
        }
        if (!blurMat.shader.isSupported) {
            enabled = false;
            return;
        }
    }

    // one blur iteration from source to dest
    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration) {
        // The tap offset widens with each pass. With blurSpread 1, pass 0 uses 0.5 and pass 2 uses
        // 2.5.
        blurMat.SetFloat("offset", 0.5f + iteration * blurSpread);
        Graphics.Blit(source, dest, blurMat);
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        // Passes ping-pong between the two textures, each pass reading one and writing the other.
        bool fromSource = true;
        for (int i = 0; i < iterations; i++) {
            if (fromSource) {
                FourTapCone(source, destination, i);
            } else {
                FourTapCone(destination, source, i);
            }
            fromSource = !fromSource;
        }
        // fromSource is still true after an even number of passes, including zero. The latest
        // result then sits in source, so it is copied to destination.
        if (fromSource) {
            Graphics.Blit(source, destination);
        }
    }
}
