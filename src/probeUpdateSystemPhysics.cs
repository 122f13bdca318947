/*
 * Splits this object's box into a grid of trigger colliders so that lights only process the probes
 * of slices they touch. Awake clones the scene's probes and caches the baked coefficients and
 * positions. It then builds one child GameObject per slice, named by its container index, records
 * which probes fall inside, and shrinks each occupied slice to the bounds of its probes. Lights
 * call UpdateProbe with a slice index. ClearProbeData pushes the accumulated array to the probes
 * and resets it from the baked values.
 */
using UnityEngine;

public class probeUpdateSystemPhysics : MonoBehaviour
{
	const int coefficientsPerProbe = 27;
	const float k2SqrtPI = 3.5449078f;
	const float kInv2SqrtPI = 0.2820948f;
	const float kSqrt3Div2SqrtPI = 0.48860252f;
	const float kSqrt15Div2SqrtPI = 1.0925485f;
	const float k3Sqrt5Div4SqrtPI = 0.9461747f;
	const float kSqrt15Div4SqrtPI = 0.54627424f;
	const float kOneThird = 1.0f / 3.0f;
	const float kNormalization = 5.913586f;
	
	/// <summary>
	/// These are the slice counts per axis, and their product sets the container count; for
	/// example, 6×1×6 gives 36 slices.
	/// </summary>
	public int sliceSideX = 6,
			   sliceSideY = 1,
				 silceSideZ = 6;
	
	private static float[] initialCoefficients;
	
	private static int probeCount = 0;
	private static float[] newCoefficients;
	
	private static Vector3[] probePositions;
	
	private static float distance;
	private static float attenuation;
	private static float[] dirFactors = new float[9];
	
	private Vector3 boxSize;
	
	/// <summary>
	/// Holds the center and size of the smallest box around a slice's probes, as returned by
	/// returnFitSize.
	/// </summary>
	public struct conReturnStruct{
		public Vector3 center;
	 	public Vector3 size;
	};
	
	/// <summary>
	/// Lists the probes in one slice as indexes into probePositions. probeIndexes stays null for
	/// empty slices, whose count is 0.
	/// </summary>
	public struct boxContainer{
		public int[] probeIndexes;
		public int probeIndexesCount;
	};
	/// <summary>
	/// Indexed by the number in each slice GameObject's name, which probeUpdateClientPhysics
	/// parses.
	/// </summary>
	public static boxContainer[] containers;

	
	void Awake(){
		
		// Without probes, Awake returns early and leaves every static array null.
		if(LightmapSettings.lightProbes == null){
			return;
		}
		
		
		// Assigning a clone means runtime writes go to a copy, not to the baked LightProbes asset.
		LightmapSettings.lightProbes = Instantiate(LightmapSettings.lightProbes) as LightProbes;
		
		float[] ii = LightmapSettings.lightProbes.coefficients;
		
		probeCount = LightmapSettings.lightProbes.count;
		
		probePositions = new Vector3[probeCount];
		probePositions = LightmapSettings.lightProbes.positions;
		
		initialCoefficients = new float[ii.Length]; 
		newCoefficients 	= new float[ii.Length];
		
		initialCoefficients = ii;
		
		// Term 0 does not depend on direction, so it is set once here, and UpdateProbe fills only
		// terms 1 to 8.
		dirFactors[0] =   kInv2SqrtPI;
		
		//init box
		Bounds rendBounds = new Bounds(Vector3.zero, transform.localScale);
		// This object's own collider is switched off, leaving only the slice triggers.
		collider.enabled = false;
		
		//init collider
		boxSize = new Vector3(rendBounds.size.x/sliceSideX,
							  rendBounds.size.y/sliceSideY,
							  rendBounds.size.z/silceSideZ);
		
		float bch_sizeX_H = boxSize.x*0.5f;
		float bch_sizeY_H = boxSize.y*0.5f;
		float bch_sizeZ_H = boxSize.z*0.5f;
		
		containers = new boxContainer[sliceSideX*sliceSideY*silceSideZ];

		int finalIndex = 0;
		// unitIndex numbers every slice, occupied or not, and becomes both the GameObject name and
		// the container slot.
		int unitIndex = 0;
		int probeTotal = 0;
		for(int x=0; x< sliceSideX; x++)
		for(int y=0; y< sliceSideY; y++)
		for(int z=0; z< silceSideZ; z++)
		{
			GameObject sliceObj = new GameObject(System.Convert.ToString(unitIndex));
			BoxCollider bc = sliceObj.AddComponent("BoxCollider") as BoxCollider;
			bc.size = boxSize;
			
			// Cell centers start half a cell in from the box's min corner, plus the world
			// position. Example: width 12, cell 2 and x 0 give -6 + 1 = -5 plus position.x.
			float posX = x * boxSize.x - rendBounds.size.x * 0.5f + bch_sizeX_H + transform.position.x;
			float posY = y * boxSize.y - rendBounds.size.y * 0.5f + bch_sizeY_H + transform.position.y;
			float posZ = z * boxSize.z - rendBounds.size.z * 0.5f + bch_sizeZ_H + transform.position.z;
			
			sliceObj.transform.position = new Vector3(posX, posY, posZ);
			
			sliceObj.layer = 24;
			// Unity raises trigger events only when one of the pair has a Rigidbody, and none is
			// added to these slices.
			bc.isTrigger = true;
			
			int count=0;
			
			// Probes are counted first to size the array, and then the same test runs again to
			// fill it.
			for(int j=0; j<probeCount; j++){
				if(detectProbeInsideBoxCollider(bc, probePositions[j])){
					count ++;
				}
				
			}
			
			//disable
			if(count == 0){
				// An empty slice is deactivated but still uses up its index, so names and
				// container slots stay aligned.
				sliceObj.SetActive (false);
				
				
				containers[unitIndex].probeIndexesCount = count;

				//set not active and parent it
				sliceObj.transform.parent = transform;

				//increment index
				unitIndex++;
			}
			else{
				containers[unitIndex].probeIndexes = new int[count];
				count=0;
				
				for(int j=0; j<probeCount; j++){
					if(detectProbeInsideBoxCollider(bc, probePositions[j])){
						containers[unitIndex].probeIndexes[count] = j;
						count ++;
					}
				}

				containers[unitIndex].probeIndexesCount = count;

				//Fit size
				conReturnStruct con = returnFitSize(containers[unitIndex]);
				sliceObj.transform.position = con.center;
				bc.size = con.size;
				
				//parent it
				sliceObj.transform.parent = transform;
				
				//summation of all values
				probeTotal += count;

				//increment both indexes
				finalIndex ++;
				unitIndex ++;
			}
		}
		
		// Probes outside the box, or on a face shared by two cells (the test includes the
		// boundary), make this total differ from probeCount.
		if(probeTotal != probeCount){
			Debug.Log("Inconsistant number of probes processed! found : " + probeTotal + " number of probes" );
		}
	}
	
	/// <summary>
	/// The test is inclusive on every face, so a probe exactly on a boundary counts as inside.
	/// </summary>
	private bool detectProbeInsideBoxCollider(BoxCollider bc, Vector3 probePos){
		
		Bounds b = bc.bounds;

		bool result = true;
		if(probePos.x < b.min.x)			return false;
		if(probePos.y < b.min.y)			return false;
		if(probePos.z < b.min.z)			return false;
		if(probePos.x > b.max.x)			return false;
		if(probePos.y > b.max.y)			return false;
		if(probePos.z > b.max.z)			return false;
		
		return result;
	}
	
	/// <summary>
	/// Needs at least one probe index. It starts min and max at the first probe and widens them per
	/// axis. Example: probes at x 1 and 3 give size 2 and center 2.
	/// </summary>
	private conReturnStruct returnFitSize(boxContainer con){

		conReturnStruct returnStruct = new conReturnStruct();

		Vector3 minVect = probePositions[con.probeIndexes[0]];
		Vector3 maxVect = minVect;

		Vector3 m = minVect;
		int length = con.probeIndexesCount;
		for(int i=1; i< length; i++){
			int index = con.probeIndexes[i];
			Vector3 probePos = probePositions[index];
			m += probePos;
			
			if(probePos.x < minVect.x) minVect.x = probePos.x;
			if(probePos.y < minVect.y) minVect.y = probePos.y;
			if(probePos.z < minVect.z) minVect.z = probePos.z;
		
			if(probePos.x > maxVect.x) maxVect.x = probePos.x;
			if(probePos.y > maxVect.y) maxVect.y = probePos.y;
			if(probePos.z > maxVect.z) maxVect.z = probePos.z;
		}
		
		returnStruct.size = maxVect - minVect;
		returnStruct.center = minVect+(returnStruct.size)*0.5f;
		
		return returnStruct;
	}
	
	//expose static for batch report
	public static void ClearProbeData(){
		// Pushes what lights accumulated into the cloned probes, then overwrites the accumulator
		// with the baked values. It does nothing until Awake has set up the arrays.
		if(LightmapSettings.lightProbes != null && initialCoefficients != null && newCoefficients != null) {
			LightmapSettings.lightProbes.coefficients = newCoefficients;
			System.Array.Copy (initialCoefficients, newCoefficients, initialCoefficients.Length);
		}
	}
	
	
	//expose static for batch report
	public static void UpdateProbe(Light l, int bcindex){
		int i, probeIndex, index;
		// Color and intensity are combined once per call rather than once per probe.
		Color finalColor = l.color * l.intensity * kNormalization;
		Color c;

		// bcindex must be a valid container index; only that slice's probes are tested.
		for (i = 0; i < containers[bcindex].probeIndexesCount; ++i) {

			probeIndex = containers[bcindex].probeIndexes[i];
			index = probeIndex * coefficientsPerProbe;

			distance = Vector3.Distance(l.transform.position, probePositions[probeIndex]);

			if (distance <= l.range) {
				Vector3 normalizedDirection = (l.transform.position - probePositions[probeIndex]).normalized;

				// Example: range 5 and distance 1 give 1 - 1.001/5 = 0.7998.
				attenuation = 1.0f-((distance+0.001f)/l.range);
				
				c = finalColor * attenuation;

				dirFactors[1] = -normalizedDirection.y*kSqrt3Div2SqrtPI;
	            dirFactors[2] =  normalizedDirection.z*kSqrt3Div2SqrtPI;
	            dirFactors[3] = -normalizedDirection.x*kSqrt3Div2SqrtPI;
	            dirFactors[4] =  normalizedDirection.x*normalizedDirection.y*kSqrt15Div2SqrtPI;
	            dirFactors[5] = -normalizedDirection.y*normalizedDirection.z*kSqrt15Div2SqrtPI;
	            dirFactors[6] =  (normalizedDirection.z*normalizedDirection.z-kOneThird)*k3Sqrt5Div4SqrtPI;
	            dirFactors[7] = -normalizedDirection.x*normalizedDirection.z*kSqrt15Div2SqrtPI;
	            dirFactors[8] =  (normalizedDirection.x*normalizedDirection.x-normalizedDirection.y*normalizedDirection.y)*kSqrt15Div4SqrtPI;
	
				for (int j = 0; j < 9; j++) {
					// The basis values are used unclamped, so negative lobes lower coefficients as
					// well as raise them.
					Color c1 = c * dirFactors[j];

					// Uses the same layout, probe·27 + term·3 + channel.
					newCoefficients[index + 3 * j] += c1.r;
					newCoefficients[index + 3 * j + 1] += c1.g;
					newCoefficients[index + 3 * j + 2] += c1.b;

				}
			}
		}
		

	}

}
