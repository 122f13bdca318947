/*
 * Gives the renderer the material for the current stage, with stages counted from 1, then removes
 * this component.
 */
using UnityEngine;

public class CUnitHPBarEmitterMatSelecter : MonoBehaviour
{

    public Material[] stageMat;

    // Use this for initialization
    public void Awake()
    {
        this.renderer.material = stageMat[GameContext.GetInstance.StageNum - 1];

        Destroy(this);
    }

}
