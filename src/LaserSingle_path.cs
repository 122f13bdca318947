/*
 * Builds one linked trail along the ArrayPositionPath points. Start checks that there are at least
 * two points, then clones the trail prefab, configures it and builds it from the points. It also
 * parents the trail under this object's root. Update passes the root transform to the trail every
 * frame through UpdateTM, and when looping is off it erases the trail after endTimeLaser seconds.
 */
using UnityEngine;

// 레이져 처리르 ㄹ찰한다
public class LaserSingle_path : MonoBehaviour
{
    #region absolute interface

    /// <summary>
    /// World points of the laser, used as given with no offset.
    /// </summary>
    public Vector3[] ArrayPositionPath;

    /// <summary>
    /// When false, Update erases the trail once endTimeLaser seconds have passed since Start.
    /// </summary>
    public bool loopLaser = true;

    public float startTimeLaser =0f;
    
    // If loopLaser is false, laser will disappear when time = endTimeLaser.
    public float endTimeLaser = 5f;

    // Laser's scale
    public float scaleLaser = 1f;

    public bool billboardTrail = false;
    
    public bool receiveShadowTrail = false;

    public bool castShadowTrail = false;
    

    public bool skipnoiseend = true;

    public float speedNoiseTrail = 1f;

    public Vector3 rangeNoiseTrail = new Vector3(1f,1f,1f);
    public float DistEachSectionTrail = 0.4f;

    //For trail's effect
    public Color colorStartTrail = Color.white;
    public Color colorEndTrail = Color.white;
    #endregion

    #region variable
    protected Vector3 m_v3DirToDestination;

    protected bool m_bProcessLaser = true;

    protected float scaleTrailResult;
    protected float m_fTimeInit;
    protected bool m_bRequestInit = false;
    protected bool m_bInitTimeGab = false;
    /// <summary>
    /// Prefab that Start clones once.
    /// </summary>
    public TrailLinked_path trailLinked_path_src;
    /// <summary>
    /// The clone; it stays null when Start returns early, and Update never touches it then because
    /// m_bProcessLaser is false.
    /// </summary>
    protected TrailLinked_path m_trailLaser_path;

    // It is to make random noise.
    protected static readonly Vector3 m_noiseProjectileBasement = Vector3.zero;
    protected Perlin m_noisePerlin = new Perlin();
    protected Vector3 m_v3NoiseWeight;
    #endregion
    // It check target about cross-over.
    private bool crossOverTarget(Vector3 v3PosStart, Vector3 v3PosDesination, Vector3 v3PosProjectile)
    {
        return CMATH.crossOverDest(v3PosStart, v3PosDesination, v3PosProjectile);
    }

    /// <summary>
    /// Called from Update on every frame; hands the trail this object's root transform.
    /// </summary>
    public void UpdateTM(Transform ParentTM)
    {
        m_trailLaser_path.updateTMTrailTron(transform.root);
    }

    private void Start()
    {
        if (ArrayPositionPath.Length < 2)
        {
            Debug.Log("Notice. ArrayPositionPath.Length < 2" + "//" + Random.Range(1f, 1000f));
            // Keeps Update from running, since no trail was created.
            m_bProcessLaser = false;
            return;
        }

        m_bProcessLaser = true;

      

        m_v3DirToDestination = Vector3.Normalize(ArrayPositionPath[1] - ArrayPositionPath[0]);

        Quaternion quatAnglePath = new Quaternion();
        quatAnglePath.SetLookRotation(m_v3DirToDestination);

        scaleTrailResult = scaleLaser;
        

        m_fTimeInit = Time.time;

        m_trailLaser_path = (TrailLinked_path)Instantiate(trailLinked_path_src);
        m_trailLaser_path.initPropertyTrailLaser(DistEachSectionTrail, speedNoiseTrail,
        rangeNoiseTrail, colorStartTrail, colorEndTrail, billboardTrail, skipnoiseend,0.0f);
        m_trailLaser_path.buildTrailLinked_path(ArrayPositionPath, scaleTrailResult);
        m_trailLaser_path.updateTMTrailTron(transform.root);
        // Parenting under the root ties the trail to the root's transform and removes it with the
        // root when the root is destroyed.
        m_trailLaser_path.transform.parent = transform.root;

    }

    private void Update()
    {
        if (m_bProcessLaser == false)
            return;

        float timeNext = Time.time;

        // As in the multi laser, this compares against the time since the laser started. It also
        // erases again on every frame after the end time.
        if (loopLaser == false && timeNext - m_fTimeInit > endTimeLaser)
        {
            m_trailLaser_path.eraseAllTrailLaser();
        }

        UpdateTM(transform);
    }
}
