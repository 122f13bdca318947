/*
 * Switches the Projector to orthographic and copies its material's _Projector matrix, then
 * rescales two entries by 0.005/scale. Each frame it shifts m13 by scrollSpeed·deltaTime, wraps it
 * to 0 once it passes 1, and publishes the matrix as a global shader value.
 */
using UnityEngine;

public class ProjectorScroller : MonoBehaviour {

	public float scrollSpeed;
	public float scale;
	protected Matrix4x4 _Projector;

	void Start () {
		//Projectorをオートオルソ無しオルソに変更
		Projector _projector = (Projector)gameObject.GetComponent(typeof(Projector));
		_projector.orthographic = true;

		//マテリアルから変換表を取り出し書き換え
		_Projector = _projector.material.GetMatrix("_Projector");
		_Projector.m00=0.005f/scale;
		_Projector.m12=0.005f/scale;
	}

	void Update () {
		_Projector.m13 += scrollSpeed*Time.deltaTime;
		if(_Projector.m13>1){
			_Projector.m13=0;
		}
		//数字の羅列を渡す(Matrix)
		Shader.SetGlobalMatrix("_Projector", _Projector);
	}

}
