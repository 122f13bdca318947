/*
 * Launches countProjectile heads from random points on a disc around PositionStart toward
 * PositionDestination, and each head is drawn by its own cloned TrailNonLinked. Nothing moves
 * until requestRePositioning is called. Its first call builds the heads and trails through
 * InitializeProjectileMulti and sets the gate that Update checks. Update then moves each head in a
 * straight line once its trigger time passes, adds Perlin noise to the position it hands to the
 * trail, and relaunches a head after both the head and its trail report arrival. Heads launch in a
 * staggered chain, each timed off the head before it, and without loopProjectile the run stops
 * when the last head arrives.
 */
using UnityEngine;

public class ProjectileMulti : MonoBehaviour {
	// ROUTING INFO
	public Vector3 PositionStart, PositionDestination;
    /// <summary>
    /// When true, every head aims at PositionDestination itself. When false, each head flies
    /// parallel to the start-to-destination line, and its destination is shifted by the same offset
    /// as its start.
    /// </summary>
    public bool AbsoluteTarget = false;

	// ROUTING INFO
	public float areaProjectile = 1.0f;
	public int countProjectile = 20;
	public float SpeedPerSecond = 10.0f;
	/// <summary>
	/// Seconds between launches: head i first fires at i times this gap after initialization, and a
	/// relaunched head fires this long after the head before it started.
	/// </summary>
	public float timeGapeachProjectile = 0.6f;


	// TRAIL-LINKED INFO
	public float timeLifeTrail = 0.2f;
	public float DistEachSectionTrail = 0.4f;
	public Color colorStartTrail = Color.red;
	public Color colorEndTrail = Color.blue;
    
	/// <summary>
	/// Passed to each head as its noise weight; a value below CMATH.FEPSILON_F5 turns noise off for
	/// all heads.
	/// </summary>
	public float speedNoise = 1.0f;
	/// <summary>
	/// Base per-axis scale of the noise offset; each head gets a copy jittered by up to ±0.5 on
	/// each axis.
	/// </summary>
	public Vector3 rangeNoise = new Vector3(1.0f, 1.0f, 1.0f);
    public float scaleProjectile = 1.0f;
    public float weightRandomVisual = 1.0f;

	public bool loopProjectile = false;
	public bool alwaysrandomcalculate = false;
	public bool billboardMultiTrail = false;
    public bool receiveShadowTrail = false;
    public bool castShadowTrail = false;

	// TRAIL-LINKED INFO
	protected const float COLORWEIGHT = 0.2f;
	
	/// <summary>
	/// Starts true and is cleared in InitializeProjectileMulti when a head's noise weight is below
	/// CMATH.FEPSILON_F5; nothing shown sets it back to true.
	/// </summary>
	protected bool m_bProcessNoise = true;
	protected const float NOISEWEIGHT_X = 0.5f;
	protected const float NOISEWEIGHT_Y = 0.5f;
	protected const float NOISEWEIGHT_Z = 0.5f;
	protected Perlin m_noisePerlin = new Perlin();
	protected CTIMEPENDULUM m_timePendulum = new CTIMEPENDULUM();

	/// <summary>
	/// Number of upcoming relaunches that still use the endpoints from the last
	/// requestRePositioning call. It is set to the head count there and decremented once per
	/// relaunch in Update, so at 0 or -1 it has no effect.
	/// </summary>
	protected int m_iCountRequest = -1;

	protected Vector3 m_v3DirToDestination = new Vector3();
	/// <summary>
	/// Unit vector at right angles to the flight line, used to spread start points across the disc.
	/// </summary>
	protected Vector3 m_v3DirAreaProjectile = new Vector3();
	protected float m_fDistTODestination = 0.0f;
    protected float scaleTrailResult;

	protected bool m_bInitTimeGab = false;
    protected float m_fTimeInit = 0.0f;
	protected bool m_bInitProjectile = false;
	protected static readonly Vector3 m_noiseProjectileBasement;
	
	public TrailNonLinked trailSrcLinkedNon_Multi;
    protected TrailNonLinked[] arrayTrailrenderer = null;
    /// <summary>
    /// Holds structs, so Update edits each head in place through its array index; copying an
    /// element into a local and changing that would leave the stored head unchanged.
    /// </summary>
    protected HEADPROJECTILE[] arrayHeadProjectile = null;

	protected float m_ftimeStartSectionGroup = 0.0f;
	protected bool m_bCirculationFinishedTrail = false;

	/// <summary>
	/// Passes the head's launch point, destination and current un-noised position to
	/// CMATH.crossOverDest. Update also requires the trail's own arrival flag before it treats a
	/// head as arrived.
	/// </summary>
	private bool crossOverTarget(Vector3 v3PosStart, Vector3 v3PosDesination, Vector3 v3PosProjectile)
	{
		return CMATH.crossOverDest(v3PosStart, v3PosDesination, v3PosProjectile);
	}

    protected Vector3 m_posRequestStart;
    protected Vector3 m_posRequestDest;
    /// <summary>
    /// Stores the new endpoints both as the public positions and as the request copies that Update
    /// reads. Only the first call, or the first call after a non-looping run has stopped, rebuilds
    /// the heads. Later calls just arm m_iCountRequest, so the next head-count relaunches use the
    /// new endpoints.
    /// </summary>
    public void requestRePositioning(Vector3 posRequestStart, Vector3 posRequestDest)
    {
        m_posRequestStart = this.PositionStart = posRequestStart;
        m_posRequestDest = this.PositionDestination = posRequestDest;

        this.m_v3DirToDestination = (m_posRequestDest - m_posRequestStart).normalized;

        if (false == m_bInitProjectile)
        {
	        m_fTimeInit = Time.time;
            InitializeProjectileMulti();
            // Set after InitializeProjectileMulti returns, because that method clears this flag on
            // its way out; this assignment is what lets Update run.
            m_bInitProjectile = true;
        }

        // Initial Request
        m_iCountRequest = arrayHeadProjectile.Length;
    }
    
	/// <summary>
	/// Returns early without a trail prefab. Otherwise it destroys trails from a previous run,
	/// allocates countProjectile heads and trails, and gives each head a random start, a
	/// destination and a staggered trigger time.
	/// </summary>
	void InitializeProjectileMulti()
	{	
		if (null == trailSrcLinkedNon_Multi)
		{
			return;
		}
		
		if (null != this.arrayTrailrenderer)
		{
			foreach (TrailNonLinked trailOld in this.arrayTrailrenderer)
			{
				if (null != trailOld)
				{
					Object.Destroy(trailOld.gameObject);
				}
			}
		}

		this.arrayTrailrenderer = new TrailNonLinked[countProjectile];
        this.arrayHeadProjectile = new HEADPROJECTILE[countProjectile];
		
		m_bInitProjectile = true;

		m_timePendulum.InitTIMENOISE(Time.time, CTIMEPENDULUM.DEFAULT_TIMENOISEOFFSET);

        Vector3 viewVec = PositionDestination - PositionStart;
		m_fDistTODestination = viewVec.magnitude;
		m_v3DirToDestination = viewVec / m_fDistTODestination;
		
        // Cross(up + dir, dir) equals Cross(up, dir), because a vector crossed with itself is
        // zero, so this is the horizontal unit vector at right angles to the flight line.
        m_v3DirAreaProjectile = Vector3.Normalize(Vector3.Cross(Vector3.up + m_v3DirToDestination, m_v3DirToDestination));
		
		Vector3 v3Position_trand;
		Vector3 v3Position_Destination = PositionDestination;
		Vector3 v3PosX;
		float fangleAreaRand = 0.0f;
		Quaternion viewQuaternion;
		viewQuaternion = new Quaternion();
		viewQuaternion.SetLookRotation(m_v3DirAreaProjectile);

        this.scaleTrailResult = this.scaleProjectile;
        
		m_fTimeInit = Time.time;
		
		// arrange trail_projectile
		for (int iCntTrails = 0; iCntTrails < arrayHeadProjectile.Length; iCntTrails++)
		{
			// RANDOMIZE POSITION AND DIRECTION
			fangleAreaRand = UnityEngine.Random.Range(0.0f, 360.0f);
			// Rotating the perpendicular by a random angle around the flight direction keeps it
			// perpendicular, so scaling it by a random length up to areaProjectile gives a point
			// on a disc around PositionStart.
			v3PosX = Quaternion.AngleAxis(fangleAreaRand, m_v3DirToDestination) * m_v3DirAreaProjectile;
			v3Position_trand = PositionStart + v3PosX * UnityEngine.Random.Range(0.0f, areaProjectile);

            arrayTrailrenderer[iCntTrails] = (TrailNonLinked)Object.Instantiate(trailSrcLinkedNon_Multi);
			arrayTrailrenderer[iCntTrails].transform.parent = this.transform;

			// CALCULATE DESTINATION, DIRECTION EACH TRAIL
			v3Position_Destination = PositionDestination;
			Vector3 dirToDestination;
			if (true == AbsoluteTarget)
            {
                dirToDestination = (PositionDestination - v3Position_trand).normalized;
            }
            else
            {
                // Moving the offset start by the full start-to-destination distance keeps this
                // path parallel to the others; a start 0.5 to the side ends 0.5 to the side.
                v3Position_Destination = v3Position_trand + m_v3DirToDestination * m_fDistTODestination;
                dirToDestination = m_v3DirToDestination;
            }


			// INIT_SETTING INFO
			arrayTrailrenderer[iCntTrails].initPropertyTrailTron(
				this.timeLifeTrail,
				this.DistEachSectionTrail,
				colorStartTrail, 
				colorEndTrail,
				this.weightRandomVisual,
				billboardMultiTrail);
			
			arrayTrailrenderer[iCntTrails].resetTrailNonLinked(v3Position_trand, v3Position_Destination, scaleProjectile);
			arrayTrailrenderer[iCntTrails].updateTMTrailTron(v3Position_trand);
			
			// INIT_NOISE INFO
			Vector3 rangeNoiseUse = rangeNoise;
			rangeNoiseUse.x = rangeNoise.x + UnityEngine.Random.Range(-NOISEWEIGHT_X, NOISEWEIGHT_X);
			rangeNoiseUse.y = rangeNoise.y + UnityEngine.Random.Range(-NOISEWEIGHT_Y, NOISEWEIGHT_Y);
			rangeNoiseUse.z = rangeNoise.z + UnityEngine.Random.Range(-NOISEWEIGHT_Z, NOISEWEIGHT_Z);
		
            // Trigger times stagger the launches: with a gap of 0.6, head 3 waits until 1.8
            // seconds after m_fTimeInit.
            arrayHeadProjectile[iCntTrails].InitHEADPROJECTILE(
				v3Position_trand,
				v3Position_Destination,
                        dirToDestination,
				SpeedPerSecond,
				speedNoise,
				rangeNoiseUse, timeGapeachProjectile * iCntTrails, false);
		
			if (CMATH.FEPSILON_F5 > arrayHeadProjectile[iCntTrails]._noiseWeight)
			{
				m_bProcessNoise = false;
			}
		}

		// Cleared again so that the gate opens only when requestRePositioning sets it after this
		// returns.
		m_bInitProjectile = false;
	}
	
	/// <summary>
	/// Does nothing while the gate is closed. Arrived heads are rescheduled; every other head waits
	/// for its trigger time, then either finishes on arrival or moves one frame.
	/// </summary>
	void Update()
	{
		if (false == m_bInitProjectile)
		{
			return;
		}

		Vector3 v3Position_trend = new Vector3();
		float fDTime = Time.deltaTime;
        Vector3 ppNoiseCashX = new Vector3();
		Quaternion viewQuaternion;
		viewQuaternion = new Quaternion();
        viewQuaternion.SetLookRotation(m_v3DirAreaProjectile);

        bool bLastProjectile = false;
        // Time since the last initialization; all head trigger and start times are measured on
        // this clock.
        float fTimeCurrrr = (Time.time - m_fTimeInit);
        // Update trail
        for (int iCntTrails = 0; iCntTrails < arrayHeadProjectile.Length; iCntTrails++)
		{
            // Only the head with the highest index can end a non-looping run.
            if ((arrayHeadProjectile.Length - 1) <= iCntTrails)
            {
                bLastProjectile = true;
            }
            else
            {
                bLastProjectile = false;
            }

			if (arrayHeadProjectile[iCntTrails]._arriveddest)
			{
				// Head 0 chains off the last head, so the launch chain wraps around.
				int iidxPrevTrailProjector = iCntTrails - 1;
				if (0 > iidxPrevTrailProjector)
				{
					iidxPrevTrailProjector = arrayHeadProjectile.Length - 1;
				}

                // An arrived head relaunches only after the preceding head has moved at least one
                // frame since its own relaunch. Arrival resets the move counter to -1, and each
                // moving frame increments it. The new trigger is that head's start plus the gap,
                // for example 4.0 + 0.6 = 4.6.
                if (arrayHeadProjectile[iidxPrevTrailProjector]._iSequenceMove >= 0)
                {

                    arrayHeadProjectile[iCntTrails]._timeTrigger = arrayHeadProjectile[iidxPrevTrailProjector]._timeStart + timeGapeachProjectile;
					arrayHeadProjectile[iCntTrails]._arriveddest = false;
					Vector3 v3Position_trand;
					Vector3 v3Position_Destination;
					Vector3 dirToDestination;
					
					// LOCAL - Global 		INIT
					Vector3 positionStart = PositionStart;
					Vector3 positionDest = PositionDestination;
                    
					// Positive while a requestRePositioning is still being applied; each relaunch
					// uses up one request.
					bool requested = 0 < m_iCountRequest;
					if (requested)
					{
						m_iCountRequest--;
						positionStart = m_posRequestStart;
						positionDest = m_posRequestDest;
					}

					// ALWAYS RE-CALCULATE #ON/OFF
					if (true == alwaysrandomcalculate || requested)
					{
						// RANDOMIZE POSITION AND DIRECTION
						float fangleAreaRand = UnityEngine.Random.Range(0.0f, 360.0f);
						v3Position_trand = positionStart + Quaternion.AngleAxis(fangleAreaRand, m_v3DirToDestination) * m_v3DirAreaProjectile * UnityEngine.Random.Range(0.0f, areaProjectile);

						// CALCULATE DESTINATION, DIRECTION EACH TRAIL
						v3Position_Destination = positionDest;
						if (true == AbsoluteTarget)
						{
							v3Position_Destination = positionDest;
							dirToDestination = (positionDest - v3Position_trand).normalized;
						}
						else
						{
							v3Position_Destination = v3Position_trand + (m_v3DirToDestination * m_fDistTODestination);
							dirToDestination = m_v3DirToDestination;
						}
					}
					else
					{
						v3Position_trand = arrayHeadProjectile[iCntTrails]._v3PositionStart;
						v3Position_Destination = arrayHeadProjectile[iCntTrails]._v3PositionDestination;
						dirToDestination = arrayHeadProjectile[iCntTrails]._v3DirToDestination;
					}
						
                    arrayTrailrenderer[iCntTrails].resetTrailNonLinked(v3Position_trand, v3Position_Destination, this.scaleTrailResult);

					// RESET VERSION_HEADPROJECTILE
					arrayHeadProjectile[iCntTrails].resetHEADPROJECTILE(
						fTimeCurrrr,
						v3Position_trand,
						v3Position_Destination,
                                dirToDestination,
						SpeedPerSecond,
						speedNoise);
				}
			}
			else
			{
				if (arrayHeadProjectile[iCntTrails]._timeTrigger < fTimeCurrrr)
				{
                    // The first active frame after launch records the real start time, and the
                    // next head's trigger is based on it.
                    if (HEADPROJECTILE.INITSEQUENCE_TRAIL == arrayHeadProjectile[iCntTrails]._iSequenceMove)
                    {
                        arrayHeadProjectile[iCntTrails]._timeStart = fTimeCurrrr;
                    }


					if ((true == crossOverTarget(
							arrayHeadProjectile[iCntTrails]._v3PositionStart,
							arrayHeadProjectile[iCntTrails]._v3PositionDestination,
							arrayHeadProjectile[iCntTrails]._v3PositionBasement)) 
						&& (true == arrayTrailrenderer[iCntTrails].getDestinationArrive()))
					{
                        // The last head's arrival stops the whole run, but only when looping is
                        // off.
                        if (true == bLastProjectile)
                        {
                            {
                                m_bCirculationFinishedTrail = false;

                                if (false == loopProjectile)
                                {
                                    // terminate
                                    m_bInitProjectile = false;
                                }
                            }
                        }

						// Marking arrival and resetting the move counter to -1 hands the head to
						// the relaunch branch on the next frame.
						arrayHeadProjectile[iCntTrails]._arriveddest = true;
                	    arrayHeadProjectile[iCntTrails]._iSequenceMove = HEADPROJECTILE.INITSEQUENCE_TRAIL;
					}
					else
					{
						// [NORMAL-WORK]
                        arrayHeadProjectile[iCntTrails]._iSequenceMove++;
						// UpdateMovement stores and returns the un-noised position, so the noise
						// added below never accumulates into the head's path.
						v3Position_trend = arrayHeadProjectile[iCntTrails].UpdateMovement(fDTime);
                        
						// Billboard
                        this.transform.position = v3Position_trend;
                        this.transform.rotation = viewQuaternion;
						
						// [NOISE-WORK]
						if (m_bProcessNoise)
						{
                            // timer process.
                            float timeCurrent = m_timePendulum.GetTimeCurrentNoise(Time.time);

							// The noise offset is the head's jittered range times the pendulum
							// time, so the Perlin samples drift over time and each axis uses its
							// own offset.
							ppNoiseCashX = arrayHeadProjectile[iCntTrails]._noiseProjectileBasement * timeCurrent;

							Vector3 noiseReal = new Vector3(
        						m_noisePerlin.Noise(ppNoiseCashX.x + v3Position_trend.x, ppNoiseCashX.x + v3Position_trend.y,
                                                        ppNoiseCashX.x + v3Position_trend.z),
        						m_noisePerlin.Noise(ppNoiseCashX.y + v3Position_trend.x, ppNoiseCashX.y + v3Position_trend.y, 
                                                        ppNoiseCashX.y + v3Position_trend.z),
        						m_noisePerlin.Noise(ppNoiseCashX.z + v3Position_trend.x, ppNoiseCashX.z + v3Position_trend.y, 
                                                        ppNoiseCashX.z + v3Position_trend.z));
                    
							v3Position_trend = (v3Position_trend + noiseReal);
						}

						// TRAIL override
						arrayTrailrenderer[iCntTrails].updateTMTrailTron(v3Position_trend);
					}

				}
			}
		}
	}
}

public struct HEADPROJECTILE
{
    public const int INITSEQUENCE_TRAIL = -1;
    public Vector3 _v3PositionBasement;
    public Vector3 _v3PositionStart;
    public Vector3 _v3PositionDestination;
    public Vector3 _noiseProjectileBasement;
    public Vector3 _v3DirToDestination;

    public float _speedPerSecond;
    public float _noiseWeight;
    public float _timeStart;
    public float _timeTrigger;

	public bool _initHEAD_trigger;
	public bool _arriveddest;

    public int _iSequenceMove;

    /// <summary>
    /// The start and current positions begin at the same point, and the move counter starts at
    /// INITSEQUENCE_TRAIL so the head counts as not yet moving.
    /// </summary>
    public void InitHEADPROJECTILE(Vector3 v3Position_trail, Vector3 v3Position_Destination, Vector3 v3DirToDestination,
        float fspeedPerSecond, float fnoiseWeight, Vector3 v3NoiseProjectileBasement, float fTimeTrigger, bool initHEAD_trigger)
    {
        _v3PositionStart = _v3PositionBasement = v3Position_trail;
        _v3PositionDestination = v3Position_Destination;
        _v3DirToDestination = v3DirToDestination;
		
        _speedPerSecond = fspeedPerSecond;
        _noiseWeight = fnoiseWeight;
        _noiseProjectileBasement = v3NoiseProjectileBasement;

        _timeTrigger = fTimeTrigger;
		_initHEAD_trigger = initHEAD_trigger;

        _arriveddest = false;

        _iSequenceMove = INITSEQUENCE_TRAIL;
    }

	/// <summary>
	/// Puts the head on a new start and route without changing its trigger time, arrival flag, move
	/// counter or noise range.
	/// </summary>
	public void resetHEADPROJECTILE(float fTimeToStart, Vector3 v3Position_trail, Vector3 v3Position_Destination, Vector3 v3DirToDestination,
		float fspeedPerSecond, float fnoiseWeight)
	{
        _timeStart = fTimeToStart;
        
        _v3PositionStart = _v3PositionBasement = v3Position_trail;
        _v3PositionDestination = v3Position_Destination;
        _v3DirToDestination = v3DirToDestination;
        
        _speedPerSecond = fspeedPerSecond;
        _noiseWeight = fnoiseWeight;
    }
    
    /// <summary>
    /// Straight-line step: at 10 units per second and a 0.02 second frame, the head moves 0.2 units
    /// along its direction.
    /// </summary>
    public Vector3 UpdateMovement(float timeDelta)
    {
        // Forward !
        return (_v3PositionBasement = (_v3PositionBasement + _v3DirToDestination * ( _speedPerSecond * timeDelta)));
    }
}
