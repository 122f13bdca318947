/*
 * Samples one shared, lazily created FractalNoise along a time axis of Time.time scaled by speed,
 * giving smoothly varying values. GetVector3 passes a different second argument per axis, so its
 * components follow different noise.
 */
using UnityEngine;

public class SmoothRandom
{
    private static FractalNoise s_Noise;

    public static Vector3 GetVector3 (float speed, Vector3 v3RangeSmoothRandom)
    {
        float sampleTime = Time.time * 0.01f * speed;
        
        Vector3 outputRate = new Vector3( Get().HybridMultifractal( sampleTime, 15.73f, 0.0f, v3RangeSmoothRandom.x)
        , Get().HybridMultifractal( sampleTime, 63.94f, 0.0f, v3RangeSmoothRandom.y)
        , Get().HybridMultifractal( sampleTime, 0.2f, 0.0f, v3RangeSmoothRandom.z));
        
        return outputRate;
    }
			
	public static float Get (float speed)
	{
		float sampleTime = Time.time * 0.01f * speed;
		
		// The extra 0.01 makes the sample time Time.time * 0.0001 * speed here, a hundred times
		// slower than in GetVector3.
		return Get().HybridMultifractal (sampleTime * 0.01f, 15.7f, 0.65f, 1.0f);
	}
	
	private static FractalNoise Get ()
	{
	    if (s_Noise == null)
	    {
		    s_Noise = new FractalNoise (1.27f, 2.04f, 8.36f);
	    }
		return s_Noise;
	}

}
