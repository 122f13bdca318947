/*
 * Flies this object from PositionStart toward PositionDestination through a HEADPROJECTILE, after
 * waiting timeStart seconds, and feeds a cloned TrailNonLinked with the head position. Start must
 * run first: it places the object, instantiates trailSrcLinkedNon, resets the trail and
 * initialises the head with a randomised noise range. Each Update advances the head, writes its
 * position back into the head and onto the transform, and adds Perlin displacement only to the
 * position sent to the trail. When the head has crossed the destination and the trail reports
 * arrival, the flight restarts if loopProjectile is set; otherwise updates stop.
 */
using UnityEngine;

public class ProjectileSingle : MonoBehaviour
{
    protected const float NOISEWEIGHT_X = 2f;
	protected const float NOISEWEIGHT_Y = 2f;
	protected const float NOISEWEIGHT_Z = 2f;

	public Vector3 PositionStart = default(Vector3);
	public Vector3 PositionDestination = default(Vector3);
	public Vector3 [] PositionPath = default(Vector3[]);
	
	public bool loopProjectile = false;
	public bool billboardTrail = false;
	public bool receiveShadowTrail = false;
	public bool castShadowTrail = false;
	
	public float SpeedPerSecond = 10;
	
	public float scaleProjectile	= 1f;
	
	public float timeStart 			= 0.1f;
	
	public float speedNoise			= 1;
	public Vector3 rangeNoise		= new Vector3(1, 1, 1);
	
	public float timeLifeTrail		= 0.2f;
	public float divideDistanceTrail = 0.4f;
	
	public Color colorStartTrail	= Color.white;
	public Color colorEndTrail		= Color.white;
	
	protected Vector3 m_v3DirToDestination = default(Vector3);
	
	protected float scaleTrailResult = 1f;
	
	protected HEADPROJECTILE m_headProjectile = default(HEADPROJECTILE);
	protected bool m_bInitTimeGab = false;
	protected float m_fTimeInit = 0;

	protected bool m_bInitProjectile = true;
	protected bool m_bProcessNoise = true;

	
	protected Perlin m_noisePerlin = new Perlin();
	protected Vector3 m_v3NoiseWeight = default(Vector3);
	protected static readonly Vector3 m_noiseProjectileBasement;

	public TrailNonLinked trailSrcLinkedNon = null;
	protected TrailNonLinked m_trailTron = null;
	
	private bool crossOverTarget(Vector3 v3PosStart, Vector3 v3PosDesination, Vector3 v3PosProjectile)
	{
	    return CMATH.crossOverDest(v3PosStart, v3PosDesination, v3PosProjectile);
	}
	
	private void Start()
	{
	    m_bInitProjectile = true;
	    
		m_v3DirToDestination = Vector3.Normalize(PositionDestination - PositionStart);
		Vector3 outputV3ToDestination = new Vector3();
		
    	Quaternion rot = new Quaternion();
    	rot.SetLookRotation(m_v3DirToDestination);
		
		scaleTrailResult = scaleProjectile;
		m_fTimeInit = Time.time;
		
		// Set Position
        outputV3ToDestination = PositionStart;
		transform.position = outputV3ToDestination;
		transform.rotation = rot;
		
		// Initialize about trail
    	m_trailTron = (TrailNonLinked)Instantiate(trailSrcLinkedNon);
		// A random visual weight of 0 is passed, so the trail keeps scaleProjectile as its exact
		// width.
		m_trailTron.initPropertyTrailTron(timeLifeTrail, divideDistanceTrail,
		    colorStartTrail, colorEndTrail, 0, billboardTrail);
        
        m_trailTron.resetTrailNonLinked(PositionStart, PositionDestination, scaleTrailResult);
        m_trailTron.updateTMTrailTron(outputV3ToDestination);
		
		Vector3 v3Range = rangeNoise;
		// Each axis gets its own offset in [-2, 2]: rangeNoise.x = 1 gives an x range between -1
		// and 3.
		v3Range.x = rangeNoise.x + Random.Range(-NOISEWEIGHT_X, NOISEWEIGHT_X);
		v3Range.y = rangeNoise.y + Random.Range(-NOISEWEIGHT_Y, NOISEWEIGHT_Y);
		v3Range.z = rangeNoise.z + Random.Range(-NOISEWEIGHT_Z, NOISEWEIGHT_Z);
		
		m_headProjectile.InitHEADPROJECTILE(outputV3ToDestination, PositionDestination, 
		    m_v3DirToDestination, SpeedPerSecond, speedNoise, v3Range, timeStart, false);
			
		// A head noise weight below CMATH.FEPSILON_F5 turns off the Perlin step for the whole
		// flight.
		if(m_headProjectile._noiseWeight < CMATH.FEPSILON_F5)
		{
		    m_bProcessNoise = false;
		}
	}
	
	private void Update()
	{
	    if(m_bInitProjectile == false)
	    {
	        return;
	    }

    	Vector3 outputV3ToDestination = new Vector3();
    	
    	float deltaTime = Time.deltaTime;
		
		Quaternion rot = new Quaternion();
    	rot.SetLookRotation(m_v3DirToDestination);
    	
    	// Seconds since Start; on a loop it is handed to the head as its restart time.
    	float fTimeCurr = Time.time - m_fTimeInit;
    	
		// Holds the object at PositionStart until timeStart has elapsed: with timeStart 0.1, every
		// frame in the first 0.1 s returns before any movement or trail update.
		if(m_bInitTimeGab == false)
		{
		    float fTimeCurrSub = Time.time - m_fTimeInit;
		    float fTimeKeep = timeStart;
		    
		    if(fTimeCurrSub < fTimeKeep)
		    {
		        return;
		    }
		    else
		    {
		        m_bInitTimeGab = true;
		    }
		}

		// Both must hold: the head has crossed the destination and the trail has drained and set
		// its arrival flag, so the trail finishes before a loop restarts or the flight ends; on
		// the ending frame the head still moves once more below.
		if(crossOverTarget(PositionStart, PositionDestination,
		    m_headProjectile._v3PositionBasement)  && m_trailTron.getDestinationArrive())
		{
		    if(true == loopProjectile)
		    {
		        // Initialize about TrailTron
		        // reset Timing about TrailTron

	            m_trailTron.eraseAllTrailTron();
	            m_trailTron.resetTrailNonLinked(PositionStart, PositionDestination, scaleTrailResult);

		        // Set Position
		        // reset Status
		        m_headProjectile.resetHEADPROJECTILE(fTimeCurr, PositionStart, PositionDestination, m_v3DirToDestination, SpeedPerSecond, speedNoise);


		        transform.position = PositionStart;
		    }
		    else
		    {
		        // Exit Trail
		        m_bInitProjectile = false;
		    }
		}

		outputV3ToDestination = 
		    m_headProjectile.UpdateMovement(deltaTime);

        // Writing back keeps _v3PositionBasement as the un-noised path point that the crossing
        // test reads next frame.
        m_headProjectile._v3PositionBasement = outputV3ToDestination;
        transform.position = outputV3ToDestination;
		transform.rotation = rot;
		
		if(true == m_bProcessNoise)
		{
            // Update Noise for Projectile
    		float fNoiseTime = m_headProjectile._noiseWeight * Time.time;
    		
    		m_v3NoiseWeight = m_headProjectile._noiseProjectileBasement *fNoiseTime;
    		// Each displacement axis samples the noise at the head position shifted by one
    		// component of m_v3NoiseWeight, giving three separate noise streams.
    		Vector3 v3NoiseDisplacement = new Vector3(m_noisePerlin.Noise(m_v3NoiseWeight.x + outputV3ToDestination.x, 
    		  	m_v3NoiseWeight.x + outputV3ToDestination.y,
    		  	m_v3NoiseWeight.x + outputV3ToDestination.z),
    					  m_noisePerlin.Noise(m_v3NoiseWeight.y + outputV3ToDestination.x, 
    					  	m_v3NoiseWeight.y + outputV3ToDestination.y,
    					  	m_v3NoiseWeight.y + outputV3ToDestination.z),
    					  m_noisePerlin.Noise(m_v3NoiseWeight.z + outputV3ToDestination.x, 
    					  	m_v3NoiseWeight.z + outputV3ToDestination.y,
    					  	m_v3NoiseWeight.z + outputV3ToDestination.z));
    					  	
    		outputV3ToDestination += v3NoiseDisplacement;
		}
		
		// The transform keeps the smooth path; only the trail ribbon follows the noisy position.
		m_trailTron.updateTMTrailTron(outputV3ToDestination);
	}
}
