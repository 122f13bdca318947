/*
 * Spawns several copies of a linked trail prefab that run alongside a polyline path, each shifted
 * sideways by its own random offset. Start first walks the path's segments from last to first,
 * storing each segment's direction, look rotation and a perpendicular. Before the last segment,
 * the perpendicular comes from the average of a segment and the one after it. Start then builds a
 * shifted copy of the path for every laser, gives it to a new trail instance and passes that
 * instance this object's root transform. When looping is off, Update erases all trails once
 * endTimeLaser has passed.
 */
using UnityEngine;

/// <summary>
/// Per-segment data filled in Start: unit direction, end point, look rotation, a perpendicular and
/// the reversed (averaged) direction.
/// </summary>
internal class PATHDIR
{
    public Vector3 _dirPath;
    public Vector3 _dirInvEst;
    public Vector3 _posPath;
    public Vector3 _dirPerpendicular;
    public Quaternion _quatAnglePath;

    public PATHDIR()
    {
        _quatAnglePath = new Quaternion();
    }
}

public class LaserMulti_path : MonoBehaviour
{
    #region absolute interface

    // Total vector that this laser passes.
    public Vector3[] PositionPath;

    // laser's count.
    public int countLaser = 20;

    // laser will be appear in (positionInputArr[0] + ((-areaLaser,-areaLaser,-areaLaser) ~ (areaLaser,areaLaser,areaLaser)) / 2.)
    public float areaLaser = 1f;

    /// <summary>
    /// When false, Update erases all trails once endTimeLaser seconds have passed since Start.
    /// </summary>
    public bool loopLaser = true;

    public float startTimeLaser = 0f;

    // If loopLaser is false, laser will disappear when time = endTimeLaser.
    public float endTimeLaser = 12f;

    // Laser's scale
    public float scaleLaser = 1f;

    // For using diff laser and time
    public float randomWeight = 1f;

    // For trail's noise
    
    public bool billboardTrail = false;

    public bool receiveShadowTrail = false;

    public bool castShadowTrail = false;


    public bool skipnoiseend = true;

    /// <summary>
    /// Forwarded to every trail through initPropertyTrailLaser, together with the noise range,
    /// section spacing, colors and flags below.
    /// </summary>
    public float speedNoiseTrail = 1f;

    public Vector3 rangeNoiseTrail = new Vector3(1f, 1f, 1f);
    public float DistEachSectionTrail = 0.4f;

     //For trail's colorStartTrail
    public Color colorStartTrail = Color.white;

     //For trail's colorEndTrail
    public Color colorEndTrail = Color.white;
    #endregion

    #region variable
    protected const float COLORWEIGHT = 0.3f;
    protected float scaleTrailResult;
    protected bool m_bProcessLaser = true;
    /// <summary>
    /// Time.time taken during Start; Update measures endTimeLaser from it.
    /// </summary>
    protected float m_fTimeInit;
    protected bool m_bRequestInit = false;
    protected bool m_bInitTimeGab = false;
    /// <summary>
    /// Prefab that Start clones once per laser.
    /// </summary>
    public TrailLinked_path trailSrcLinked_Multi;

    /// <summary>
    /// The clones. Update sets the array to null after erasing them.
    /// </summary>
    protected TrailLinked_path[] m_arrTrailLaser;
    // It is to make random noise.
    protected static readonly Vector3 m_noiseProjectileBasement = Vector3.zero;
    protected Perlin m_noisePerlin = new Perlin();
    protected Vector3 m_v3NoiseWeight;


    #endregion

    #region logic

    // It check target about cross-over.
    private bool crossOverTarget(Vector3 v3PosStart, Vector3 v3PosDesination, Vector3 v3PosProjectile)
    {
        return CMATH.crossOverDest(v3PosStart, v3PosDesination, v3PosProjectile);
    }

    private void Start()
    {
        // With fewer than two points there is no segment, so nothing is spawned and
        // m_arrTrailLaser stays null.
        if (PositionPath.Length < 2)
            return;

        m_bProcessLaser = true;
        int iPosStart = 0;
        Vector3 v3PosStart = PositionPath[iPosStart];
        Vector3 v3PosDest = PositionPath[iPosStart + 1];
        Vector3 v3DirToDestination = (v3PosDest - v3PosStart).normalized;
        float anglePath = 0f;
        // Moves this object to the first path point.
        transform.position = v3PosStart;

        Quaternion quatAnglePath = new Quaternion();
        m_arrTrailLaser = new TrailLinked_path[countLaser];
        quatAnglePath.SetLookRotation(v3DirToDestination);

        Vector3 v3AngleX = new Vector3(0f, 30f, 0f);
        Vector3 v3Result;
        // One entry per segment; entry s covers PositionPath[s] to PositionPath[s + 1].
        PATHDIR[] arrDirResult = new PATHDIR[PositionPath.Length - 1];

        Vector3 v3Result2 = new Vector3();

        Vector3 v3_1;
        Vector3 v3_2, v3_3, v3_4;
        int iIndex = (PositionPath.Length - 1);
        // Walks the segments backwards, so the next segment's entry already exists when a segment
        // averages with it. Example with three points: the first pass fills segment 1 (points 1 to
        // 2) as the end segment, and the second fills segment 0, averaging it with segment 1.
        for (int i = 0; iIndex > 0; i++)
        {
            PATHDIR pathDir = new PATHDIR();

            int keyTar = iIndex - 1;
            v3_1 = PositionPath[keyTar];
            v3_2 = PositionPath[keyTar + 1];
            v3_3 = (v3_2 - v3_1).normalized;
            pathDir._dirPath = v3_3;
            pathDir._posPath = v3_2;
            pathDir._quatAnglePath.SetLookRotation(v3_3);

            // The last segment has no successor, so it uses only its own direction.
            if (i == 0)
            {
                pathDir._dirInvEst = -pathDir._dirPath;
                v3Result2 = CMATH.MultiplyAngleToDir(v3_3, v3AngleX);
                pathDir._dirPerpendicular = Vector3.Cross(v3_3, v3Result2);
            }
            else
            {
                v3_4 = arrDirResult[keyTar + 1]._dirPath;
                // If the next segment points more than 90 degrees away, it is flipped so that the
                // average does not cancel out.
                if (0f > Vector3.Dot(v3_3, v3_4))
                {
                    v3_4 *= -1f;
                }

                Vector3 v3MultipyResult = (v3_3 + v3_4) * 0.5f;

                v3Result2 = CMATH.MultiplyAngleToDir(v3MultipyResult, v3AngleX);
                pathDir._dirPerpendicular = Vector3.Cross(v3MultipyResult, v3Result2);
                pathDir._dirInvEst = -v3MultipyResult;
            }
            arrDirResult[keyTar] = pathDir;
            iIndex -= 1;
        }

        scaleTrailResult = scaleLaser;

        Vector3[] arrPositionResult = new Vector3[PositionPath.Length];


        m_fTimeInit = Time.time;

        Vector3 v3TargetDir;
        Vector3 v3DirStart = arrDirResult[0]._dirPath;
        for (int j = 0; j < m_arrTrailLaser.Length; j++)
        {
            int iIndexKey = 0;
            for (int k = 0; k < PositionPath.Length; k++)
            {
                iIndexKey = k;
                // The last point has no segment of its own, so it takes the final segment's data.
                if (PositionPath.Length - 1 == k)
                    iIndexKey--;


                if (k == 0)
                {
                    v3Result = arrDirResult[iIndexKey]._dirPerpendicular;

                    // Each laser gets its own random angle around the first segment's direction
                    // and a random radius from 0.001 to areaLaser, which spreads the lasers around
                    // the path.
                    anglePath = Random.Range(0f, 360f);

                    Quaternion rt = Quaternion.AngleAxis(anglePath, arrDirResult[iIndexKey]._dirPath);
                    v3TargetDir = (rt * v3Result).normalized;
                    v3TargetDir *= Random.Range(0.001f, areaLaser);

                    v3DirStart = v3TargetDir;

                    arrPositionResult[k] = PositionPath[k] + v3TargetDir;
                }
                else
                {
                    // The offset chosen at the start is carried to every later point by the turn
                    // from the first segment to that segment, so each laser stays roughly parallel to the path.
                    arrPositionResult[k] = (PositionPath[k] + ((arrDirResult[iIndexKey]._quatAnglePath * Quaternion.Inverse(arrDirResult[0]._quatAnglePath)) * v3DirStart));
                }
            }

            // Every laser gets a new prefab instance built from its own shifted points, with
            // randomWeight forwarded.
            m_arrTrailLaser[j] = (TrailLinked_path)Instantiate(trailSrcLinked_Multi);
            m_arrTrailLaser[j].initPropertyTrailLaser(
                DistEachSectionTrail, speedNoiseTrail, rangeNoiseTrail,
                colorStartTrail, colorEndTrail, billboardTrail, skipnoiseend,randomWeight);
            m_arrTrailLaser[j].buildTrailLinked_path(arrPositionResult, scaleTrailResult);
            m_arrTrailLaser[j].updateTMTrailTron(transform.root);
        }
    }

    private void Update()
    {
        if (m_bProcessLaser == false)
            return;

        float timeNext = Time.time;

        // endTimeLaser is compared with the time since the laser started.
        if (loopLaser == false && timeNext - m_fTimeInit > endTimeLaser)
        {
            // Reached when Start returned early or the trails were already erased; either way
            // there is nothing to erase.
            if (m_arrTrailLaser == null)
                return; 
            foreach (TrailLinked_path trailMultiLaserForm in m_arrTrailLaser)
            {
                trailMultiLaserForm.eraseAllTrailLaser();
            }
            // Clearing the array makes later frames return at the null check instead of erasing
            // again.
            m_arrTrailLaser = null;
        }
    }
    #endregion
}
