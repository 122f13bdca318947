/*
 * Sets each named texture's mipmap bias from the bias entry at the same index. Textures that are
 * not Texture2D are skipped.
 */
using UnityEngine;

public class MipmapAdjust : MonoBehaviour
{
	public string[] texNames;
	public float[] bias;
	
	// Use this for initialization
	void Start ()
	{
		for(int i=0; i<texNames.Length; i++){
			Texture2D tex = renderer.material.GetTexture(texNames[i]) as Texture2D;
			if(tex!=null){
				tex.mipMapBias = bias[i];
			}
		}
	}
}
