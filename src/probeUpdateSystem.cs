/*
 * Adds point-light contributions to a private copy of the scene's light probes at runtime. Start
 * clones LightmapSettings.lightProbes and caches the baked coefficients, probe positions and
 * refresh interval. Lights call the static UpdateProbe, which accumulates into newCoefficients.
 * Update pushes that array to the probes each frame and, once per interval, resets it from the
 * baked values. All the shared data is static, so every instance uses one set.
 */
using UnityEngine;

public class probeUpdateSystem : MonoBehaviour
{
	/// <summary>
	/// Each probe stores 9 second-order spherical-harmonic terms for RGB, laid out as probe·27 +
	/// term·3 + channel.
	/// </summary>
	const int coefficientsPerProbe = 27;
	const float k2SqrtPI = 3.5449078f;
	const float kInv2SqrtPI = 0.2820948f;
	const float kSqrt3Div2SqrtPI = 0.48860252f;
	const float kSqrt15Div2SqrtPI = 1.0925485f;
	const float k3Sqrt5Div4SqrtPI = 0.9461747f;
	const float kSqrt15Div4SqrtPI = 0.54627424f;
	const float kOneThird = 1.0f / 3.0f;
	const float kNormalization = 2.956793f;

	public float FramePer60Seconds = 1f;
	public static float FramePer60SecondsINTERNAL;
	
	private static float[] initialCoefficients;
	public static float time;
	
	private static int probeCount = 0;
	private static float[] newCoefficients;
	
	private static Vector3[] probePositions;
	
	private static float distance;
	private static float attenuation;
	/// <summary>
	/// Scratch buffer reused by every UpdateProbe call to hold the nine basis values for one
	/// direction.
	/// </summary>
	private static float[] dirFactors = new float[9];

	
	void Start(){
		LightmapSettings.lightProbes = Instantiate(LightmapSettings.lightProbes) as LightProbes;
		
		float[] ii = LightmapSettings.lightProbes.coefficients;
		probeCount = LightmapSettings.lightProbes.count;
		
		Debug.Log(probeCount + " number of light probes");
		
		probePositions = new Vector3[probeCount];
		probePositions = LightmapSettings.lightProbes.positions;
		
		initialCoefficients = new float[ii.Length];
		newCoefficients 	= new float[ii.Length];
		
		initialCoefficients = ii;
		
		// Example: FramePer60Seconds 1 gives an interval of about 0.0167 s, and 2 gives about
		// 0.033 s.
		FramePer60SecondsINTERNAL = FramePer60Seconds/60f;
		
		time = Time.time;
	}
	
	void Update(){
		// The data that lights accumulated since the last reset is shown first, then cleared below
		// if the interval has passed.
		LightmapSettings.lightProbes.coefficients = newCoefficients;
		
		//load the inital state as new to avoid accumulation at end of time 
		if(Time.time > time){
			System.Array.Copy (initialCoefficients, newCoefficients,initialCoefficients.Length);
			// Only one interval is added per frame, so after a long stall the reset fires on
			// several following frames until time catches up.
			time += FramePer60SecondsINTERNAL;
		}
		
	}
	
	//expose static for batch report
	public static void UpdateProbe(Light l){
		int i;
		int index;
		Color finalColor = l.color;
		
		for (i = 0; i < probeCount; ++i) {

			distance = Vector3.Distance(l.transform.position, probePositions[i]);

			if (distance <= l.range) {
				// The direction points from the probe toward the light.
				Vector3 normalizedDirection = (l.transform.position - probePositions[i]).normalized;

				// Attenuation falls linearly toward 0 at the range. Example: range 10 and distance
				// 4 give 1 - 4.001/10 = 0.5999.
				attenuation = 1.0f-((distance+0.001f)/l.range);

				index = i * coefficientsPerProbe;

				finalColor = l.color * l.intensity * attenuation * kNormalization * 2f;
	
				dirFactors[0] =   kInv2SqrtPI;
	            dirFactors[1] = -normalizedDirection.y*kSqrt3Div2SqrtPI;
	            dirFactors[2] =  normalizedDirection.z*kSqrt3Div2SqrtPI;
	            dirFactors[3] = -normalizedDirection.x*kSqrt3Div2SqrtPI;
	            dirFactors[4] =  normalizedDirection.x*normalizedDirection.y*kSqrt15Div2SqrtPI;
	            dirFactors[5] = -normalizedDirection.y*normalizedDirection.z*kSqrt15Div2SqrtPI;
	            dirFactors[6] =  (normalizedDirection.z*normalizedDirection.z-kOneThird)*k3Sqrt5Div4SqrtPI;
	            dirFactors[7] = -normalizedDirection.x*normalizedDirection.z*kSqrt15Div2SqrtPI;
	            dirFactors[8] =  (normalizedDirection.x*normalizedDirection.x-normalizedDirection.y*normalizedDirection.y)*kSqrt15Div4SqrtPI;
	
				for (int j = 0; j < 9; j++) {
					// Each basis value is clamped to 0..1, so negative lobes add nothing. Term 0
					// is the constant 0.282, so any probe in range always gains some light.
					Color c = finalColor * Mathf.Clamp01(dirFactors[j]);

					newCoefficients[index + 3 * j] += c.r;
					newCoefficients[index + 3 * j + 1] += c.g;
					newCoefficients[index + 3 * j + 2] += c.b;

				}
			}
		}
	}
}
