/*
 * At Start, merges all child meshes into one mesh on this object, keeping one submesh and one
 * material per child, and deactivates the children it merged.
 */
using UnityEngine;
using System.Collections.Generic;



public class MeshComposer : MonoBehaviour {
    Dictionary<string, Mesh> meshMap = new Dictionary<string, Mesh>();
    Dictionary<string, Material> materialMap = new Dictionary<string, Material>();

	// Use this for initialization
	void Start () {
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();

        foreach( MeshFilter filter in filters )
        {
            // Child objects that share a name overwrite each other's entry.
            meshMap[filter.gameObject.name] = filter.mesh;
        }

        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer renderer in renderers)
        {
            materialMap[renderer.gameObject.name] = renderer.sharedMaterial;
        }

        Mesh combined_mesh = new Mesh();
        int meshCount = meshMap.Values.Count;

        CombineInstance[] combine = new CombineInstance[filters.Length];
        Material[] materials = new Material[filters.Length];

        for (int i = 0; i < filters.Length; i++)
        {
            combine[i].mesh = filters[i].sharedMesh;
            // Child transforms are baked in as local-to-world matrices, so the merged mesh lines
            // up with the children only when this object's own transform is the identity.
            combine[i].transform = filters[i].transform.localToWorldMatrix;
            MeshRenderer childRenderer = filters[i].GetComponent<MeshRenderer>();
            // A child without a MeshRenderer leaves a null material in its slot.
            materials[i] = childRenderer != null ? childRenderer.sharedMaterial : null;
            filters[i].gameObject.SetActive(false); // 기존 mesh따윈 필요없으니 비활성화한다.   
        }

        Mesh newMesh;
        MeshFilter newMF;
        newMesh = new Mesh();
        gameObject.AddComponent<MeshFilter>().mesh = newMesh;


        newMF = gameObject.GetComponent<MeshFilter>();


        // With mergeSubMeshes false, submesh i comes from filters[i], which keeps it paired with
        // materials[i] below.
        gameObject.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, false);
        // The renderer is added with one material per submesh, taken from each child.
        gameObject.AddComponent<MeshRenderer>().sharedMaterials = materials;
	}
}
