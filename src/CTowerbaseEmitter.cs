/*
 * Draws tower bases as particles that callers switch on and off by the index AddTowerbase returns,
 * and pulses the alpha of the shared material's _TintColor over time from alphaCurve.
 */
using UnityEngine;

public class CTowerbaseEmitter : MonoBehaviour
{
	private ParticleEmitter PE;
	private Vector3[] leafPos;
	private bool[] turnedOn;
    public AnimationCurve alphaCurve;

    Color currentColor;
	float result;
    public void Start()
    {
        // Keeps the material's starting tint so Update changes only its alpha.
        currentColor = renderer.sharedMaterial.GetColor("_TintColor");
    }
    public int AddTowerbase(Vector3 position)
    {
        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
        }

		PE.Emit(position, Vector3.zero, 1f, 1f, Color.white);
		
		// The new particle's slot is the count minus one, e.g. the third base added returns 2.
		return PE.particles.Length - 1;
    }
	
	/// <summary>
	/// baseNum must be an index returned by AddTowerbase; on means white at size 1, off means a
	/// clear colour at zero size.
	/// </summary>
	public void ToggleBase(int baseNum, bool turnOn)
	{
		Particle[] alives = PE.particles;
		
		if(turnOn == true)
		{
			alives[baseNum].color = Color.white;
			alives[baseNum].size = 1f;
		}
		else
		{
			alives[baseNum].color = Color.clear;
			alives[baseNum].size = 0f;
		}
		
		PE.particles = alives;
	}

    public void Update()
    {
        
        result = alphaCurve.Evaluate(Time.time);
        currentColor.a = result;

        // Writes to the shared material, so every renderer using it pulses together.
        renderer.sharedMaterial.SetColor("_TintColor", currentColor);
    }
}
