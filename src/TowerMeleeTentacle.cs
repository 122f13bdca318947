/*
 * Shows the child mesh renderers only while the object's legacy Animation component is playing,
 * checks every frame and hides them otherwise.
 */
using UnityEngine;

public class TowerMeleeTentacle : MonoBehaviour {

    MeshRenderer[] trMeshRenderer;
    Transform mytr;

	// Use this for initialization
	void Start () {
        // Renderers are gathered once here, so children added later are not toggled.
        trMeshRenderer = transform.GetComponentsInChildren<MeshRenderer>();
        mytr = transform;
	}

    public void ActivateTentacle(Vector3 position)
    {
    }

	
	// Update is called once per frame
	void Update () {
        if (mytr.animation.isPlaying == false)
        {
            foreach (MeshRenderer each in trMeshRenderer)
            {
                // Renderers already in the wanted state are left untouched.
                if (each.enabled == true)
                {
                    each.enabled = false;
                }
            }
        }
        else
        {
            foreach (MeshRenderer each in trMeshRenderer)
            {
                if (each.enabled == false)
                {
                    each.enabled = true;
                }
            }
        }
	}
}
