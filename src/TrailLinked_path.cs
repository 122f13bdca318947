/*
 * Builds a ribbon mesh along a polyline and animates it every frame. initPropertyTrailLaser sets
 * the section spacing, colors, noise and random width that a later buildTrailLinked_path reads.
 * The build splits the path into segments with cumulative length ratios and samples evenly spaced
 * sections along them. It writes two vertices per section, half the width to either side, into
 * this object's mesh, with colors and UVs running from start to end. LateUpdate rewrites those
 * vertices each frame, adding Perlin noise and, in billboard mode, turning the ribbon toward the
 * main camera; it stays idle until a build has produced sections.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrailLinked_path : MonoBehaviour
{
	public float height = 2.0f;
	/// <summary>
	/// Target spacing between sections along the path; overwritten by initPropertyTrailLaser.
	/// </summary>
	public float minDistanceTrailTron = 0.1f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	public float alphaWeight = 1.0f;

	/// <summary>
	/// Width randomness is clamped to 0..10, and the largest shrink fraction, 0.9, applies at the
	/// maximum weight.
	/// </summary>
	public const float RANDOMWEIGHTVISUAL_MIN = 0.0f;
	public const float RANDOMWEIGHTVISUAL_MAX = 10.0f;
	public const float RANDOMRATEWEIGHTMINUS_LIMIT = 0.9f;
    protected bool billboardTrailLinked = false;
    protected Vector3 m_posTargetTrailLinked = new Vector3();
    protected Vector3 m_posStartTrailLinked = new Vector3();
    protected bool m_bRandomWeightProcess = false;
    protected float m_randomWeightVisual = 0.0f;
    /// <summary>
    /// Ribbon width used by both the build and LateUpdate; set on every build and possibly
    /// randomized there.
    /// </summary>
    protected float m_scalefactorTrail = 1.0f;
    protected int m_iCountDivideSection = 1;

	// PATH
	protected struct PATHTRAILLINKED
	{
		public Vector3 _posPathStart;
		public Vector3 _posPathDest;
		public Vector3 _dirToDest;
		public Vector3 _distanceToDest;
		public Vector3 _dirPerpendicular;
		public float _distanceOf;
		public float _ratioRelativeStart;
		public float _ratioRelativeEnd;
		public float _ratioArea;
		public void setPATHTRAILLINKED(Vector3 posPathStart_, Vector3 posPathDest_)
		{
			_posPathStart = posPathStart_;
			_posPathDest = posPathDest_;
			_distanceToDest = (posPathDest_ - posPathStart_);
			_distanceOf = _distanceToDest.magnitude;
			_dirToDest = _distanceToDest / _distanceOf;
		}

		/// <summary>
		/// Ratios are fractions of the total path length; _ratioArea is the segment's share, used
		/// to map a global ratio to a position inside the segment.
		/// </summary>
		public void setRatio(float fRatioStart, float fRatioEnd)
		{
			_ratioRelativeEnd = fRatioEnd;
			_ratioRelativeStart = fRatioStart;
			_ratioArea = _ratioRelativeEnd - _ratioRelativeStart;
		}
	}
	/// <summary>
	/// Holds structs, so every change is written back with list[index] = copy.
	/// </summary>
	protected List<PATHTRAILLINKED> m_listPathTrailLinked = new List<PATHTRAILLINKED>();
	protected TrailSection[] m_arrayTrailSections;
	protected Vector3 m_v3DirToTarget_directly = new Vector3();
	/// <summary>
	/// Total length of all segments, summed in buildTrailLinked_path.
	/// </summary>
	protected float m_fDistTrailLinkedPath = 0.0f;

	/// <summary>
	/// Returns the index of the first segment whose end ratio is at or above the searched ratio and
	/// copies that segment into the ref argument. Ratios must rise through the list for this to
	/// pick the covering segment. Returns -1 and leaves the ref untouched when the list is empty or
	/// the ratio exceeds every end ratio.
	/// </summary>
	protected int getPathTrail_ratio(float fRatioSearch, List<PATHTRAILLINKED> listPathTrailLinked, ref PATHTRAILLINKED pathtrailLinked_out)
	{
		PATHTRAILLINKED pathtrailLinked;
		for (int p = 0; p < listPathTrailLinked.Count; p++)
		{
			pathtrailLinked = listPathTrailLinked[p];
			if (fRatioSearch <= pathtrailLinked._ratioRelativeEnd)
			{
				pathtrailLinked_out = pathtrailLinked;
				return p;
			}
		}

		return -1;
	}

	// > NOISE##START
	protected bool m_bProcessNoise = false;
	/// <summary>
	/// When true, the first and last sections stay on the path, so the ribbon's ends do not wobble.
	/// </summary>
	protected bool m_bSkipNoiseEndTrail = false;
	protected float m_fNoiseWeight = 0.0f;
	/// <summary>
	/// Per-trail noise range: the random base in ±20 per axis, scaled component-wise by the
	/// caller's range.
	/// </summary>
	protected Vector3 m_noiseRangeResult = new Vector3();
	protected Perlin m_noisePerlin = new Perlin();
	protected CTIMEPENDULUM m_TimePendulum = new CTIMEPENDULUM();
	protected const float NOISEWEIGHT_X = 20.0f;
	protected const float NOISEWEIGHT_Y = 20.0f;
	protected const float NOISEWEIGHT_Z = 20.0f;
	protected Vector3 NOISERANGEBASEMENT = new Vector3();
	// > NOISE##END

	protected UnityEngine.Vector3[] m_arrv3VerticesMeshRef = null;
    /// <summary>
    /// Noise speed is randomized by ±20 percent per trail, so fspeedNoise 1 gives a weight between
    /// 0.8 and 1.2. The noise offset per axis is a random value in ±20 scaled by the matching
    /// component of v3NoiseRange.
    /// </summary>
    public void initPropertyTrailLaser(float fdivideDistanceTrail, float fspeedNoise, Vector3 v3NoiseRange, Color colorStartTrail, Color colorEndTrail, 
		bool bBillboardTrailLinked, bool bSkipNoiseEndTrail, float fWeightRandomScale)
    {
        minDistanceTrailTron = fdivideDistanceTrail;
        startColor = colorStartTrail;
        endColor = colorEndTrail;
        billboardTrailLinked = bBillboardTrailLinked;

		m_bSkipNoiseEndTrail = bSkipNoiseEndTrail;
		NOISERANGEBASEMENT = new Vector3(UnityEngine.Random.Range(-NOISEWEIGHT_X, NOISEWEIGHT_X), 
			UnityEngine.Random.Range(-NOISEWEIGHT_Y, NOISEWEIGHT_Y), UnityEngine.Random.Range(-NOISEWEIGHT_Z, NOISEWEIGHT_Z));
		m_fNoiseWeight = UnityEngine.Random.Range(0.8f, 1.2f) * fspeedNoise;
		m_noiseRangeResult = Vector3.Scale(NOISERANGEBASEMENT, v3NoiseRange);
		
		// >TIMER INITIALIZE , INIT TIME COUNTER---------------------
		m_TimePendulum.InitTIMENOISE(Time.time, 1000.0f);

		// Noise runs only when its weight exceeds CMATH.FEPSILON_F5, so a zero speed turns it off.
		if( CMATH.FEPSILON_F5 < m_fNoiseWeight )
		{
			m_bProcessNoise = true;
		}
		else
		{
			m_bProcessNoise = false;
		}

		// >RANDOM WEIGHT
		if (0f != fWeightRandomScale)
		{
			m_bRandomWeightProcess = true;
			m_randomWeightVisual = Mathf.Clamp(fWeightRandomScale, RANDOMWEIGHTVISUAL_MIN, RANDOMWEIGHTVISUAL_MAX);
		}
    }

    // PATH Trail Linked
    public void buildTrailLinked_path(Vector3[] arrv3PosPath, float fScaleTrailLinked)
    {
        // With fewer than two points there is no segment, so the trail is left as it was.
        if (arrv3PosPath.Length < 2)
        {
            // ERROR!!
            return;
        }
        
        int idxStart = 0;
        int idxDest = arrv3PosPath.Length - 1;
        Quaternion rotPerpendicular = new Quaternion();
        
        m_scalefactorTrail = fScaleTrailLinked;
        m_posStartTrailLinked = arrv3PosPath[idxStart];
        m_posTargetTrailLinked = arrv3PosPath[idxDest];

		if (m_bRandomWeightProcess)
		{
			// With weight 1, the limit is 0.9 * 0.1 = 0.09 and the multiplier falls in -0.09..0.5,
			// so the width ends between 0.91 and 1.5 times the requested scale; at weight 10 the
			// range is 0.1 to 6 times.
			float fRMinusLimit = RANDOMRATEWEIGHTMINUS_LIMIT * (m_randomWeightVisual / RANDOMWEIGHTVISUAL_MAX);

			float fmultiplierRandomWeight = UnityEngine.Random.Range(-fRMinusLimit, m_randomWeightVisual * 0.5f);
			m_scalefactorTrail = m_scalefactorTrail + m_scalefactorTrail * fmultiplierRandomWeight;
		}

        Vector3 posPathStart;
        Vector3 posPathDest;
		// Overall start-to-end direction, used only to orient this object.
		m_v3DirToTarget_directly = (arrv3PosPath[idxDest] - arrv3PosPath[idxStart]).normalized;
        m_fDistTrailLinkedPath = 0.0f;
        m_listPathTrailLinked.Clear();

        // devide Trail-Linked by the count of path
        for (int iPath = 0; iPath < arrv3PosPath.Length - 1; iPath++)
        {
            posPathStart = arrv3PosPath[iPath];
            posPathDest = arrv3PosPath[iPath + 1];
            
            PATHTRAILLINKED pathtrailLinked = new PATHTRAILLINKED();
            
            pathtrailLinked.setPATHTRAILLINKED(posPathStart, posPathDest);
            
            m_fDistTrailLinkedPath += pathtrailLinked._distanceOf;
            
            // Segments are added only once the running length is positive, so zero-length segments
            // at the front are dropped. A later zero-length segment is kept and reuses the
            // previous side direction, because rotPerpendicular is recomputed only for positive
            // lengths.
            if (m_fDistTrailLinkedPath > 0)
            {
                // Make Direction Perpendicular!
                if (0 < pathtrailLinked._distanceOf)
                {
                    rotPerpendicular = Quaternion.LookRotation(pathtrailLinked._dirToDest);
                }
                // The right axis of a rotation that looks along the segment gives a side direction
                // at right angles to it.
                pathtrailLinked._dirPerpendicular = (rotPerpendicular * Vector3.right).normalized;
                // The list is cleared at the start of each build, so segments from a previous
                // build are not kept.
                m_listPathTrailLinked.Add(pathtrailLinked);
            }
        }
        
        float fRatioStart = 0.0f;
        float fRatioEnd = 0.0f;
        for (int pathID = 0; pathID < m_listPathTrailLinked.Count; pathID++)
        {
            PATHTRAILLINKED pathTarget = m_listPathTrailLinked[pathID];
            // For segment lengths 3 and 1, the total is 4 and the ratio ranges are 0..0.75 and
            // 0.75..1.
            fRatioEnd = fRatioStart + m_listPathTrailLinked[pathID]._distanceOf/ m_fDistTrailLinkedPath;
            
            if (1.0f < fRatioEnd)
            {
                fRatioEnd = 1.0f;
            }
            
            // Forcing the last end to exactly 1 lets getPathTrail_ratio find a segment for any
            // ratio up to 1, despite float rounding in the running sum.
            if (m_listPathTrailLinked.Count - 1 == pathID)
            {
                // default fix
                fRatioEnd = 1.0f;
            }
            
            pathTarget.setRatio(fRatioStart, fRatioEnd);
            
            m_listPathTrailLinked[pathID] = pathTarget;
            
            fRatioStart = fRatioEnd;
        }

        //------------------------ARRANGE>POS
        m_iCountDivideSection = (int)Math.Floor(m_fDistTrailLinkedPath / minDistanceTrailTron);

        // When the path is shorter than two section lengths, it falls back to two sections.
        if (m_iCountDivideSection < 2)
        {
            m_iCountDivideSection = 2;
        }

        // RELOCATE TrailLink
        Quaternion viewQuaternion = new Quaternion();
        viewQuaternion.SetLookRotation(m_v3DirToTarget_directly);
        transform.rotation = viewQuaternion;
        // The object sits at the path start facing the overall direction, and the mesh build reads
        // this transform's world-to-local matrix, so the transform must be set first.
        transform.position = m_posStartTrailLinked;
            
        // A 4-unit path with minDistanceTrailTron 0.5 floors to 8 sections, which BuildTableTrail
        // raises to 9 sample points.
        BuildTableTrail(m_listPathTrailLinked, m_iCountDivideSection, m_fDistTrailLinkedPath);
    }

    /// <summary>
    /// Samples one point per array entry at ratios i / Length, so 9 points fall at 0, 1/9 … 8/9.
    /// Each point is placed at the matching fraction of its segment, and then the mesh is built.
    /// Returns false without building when fewer than two sections are requested or a ratio finds
    /// no segment.
    /// </summary>
    private bool BuildTableTrail(List<PATHTRAILLINKED> listPathTrailLinked, int iCountDivideSections, float fDistTrail)
    {
        if (iCountDivideSections < 2)
        {
            return false;
        }

        // > ADD : last arrange
        iCountDivideSections++;

        // INIT : Count of m_arrayTrailSections
        m_arrayTrailSections = new TrailSection[iCountDivideSections];

        for (int i = 0; i < m_arrayTrailSections.Length; i++)
        {
            float fratioToFind = (float)i / (float)m_arrayTrailSections.Length;

            TrailSection trailSection = new TrailSection();

            // Find my path
            PATHTRAILLINKED pathTrailFind = new PATHTRAILLINKED();
            int idxFindPathTrail = getPathTrail_ratio(fratioToFind, listPathTrailLinked, ref pathTrailFind);

            // [ERROR]
            if (-1 == idxFindPathTrail)
            {
                Debug.Log("ERROR. bSearchPathRate = false" + "////" + UnityEngine.Random.Range(1.0f, 1000.0f));
                return false;
            }

            // calculate the ratio
            float fRatio = (fratioToFind - pathTrailFind._ratioRelativeStart) / pathTrailFind._ratioArea;

            // calculate the TrailSection
            trailSection._pntSection = pathTrailFind._posPathStart
                + pathTrailFind._distanceToDest * fRatio;

            trailSection._dirPerpendicularSection = pathTrailFind._dirPerpendicular;

            // The segment index lets LateUpdate apply that segment's camera-facing side direction
            // in billboard mode.
            trailSection._idxPath = idxFindPathTrail;
            m_arrayTrailSections[i] = trailSection;
        }

        BuildupMeshTrailLinked(ref m_arrayTrailSections);
        return true;
    }

    // Trail Linked Building
    private void BuildupMeshTrailLinked(ref TrailSection[] arrayTrailSections)
    {
        // MeshFilter.mesh gives this object its own mesh instance, which is cleared before the new
        // data goes in.
        Mesh mesh = this.GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        Vector3[] vertices = new Vector3[arrayTrailSections.Length * 2];
        Color[] colors = new Color[arrayTrailSections.Length * 2];
        Vector2[] uvs = new Vector2[arrayTrailSections.Length * 2];
        
        Matrix4x4 worldToLocalMatrix = this.transform.worldToLocalMatrix;

        int iCntSection = 0;
        int iCntTotalSection = arrayTrailSections.Length;

        // Vertex Preparing
        foreach (var section in arrayTrailSections)
        {
            float fRateTexUV = 0.0f;
            if (0 != iCntSection)
            {
                // 0 ~ 1.0
                fRateTexUV = (float)iCntSection / (float)(iCntTotalSection - 1);    
            }
            
            Vector3 perpend = section._dirPerpendicularSection;

            vertices[iCntSection * 2] = worldToLocalMatrix.MultiplyPoint(section._pntSection - perpend * m_scalefactorTrail * 0.5f);
            vertices[iCntSection * 2 + 1] = worldToLocalMatrix.MultiplyPoint(section._pntSection + perpend * m_scalefactorTrail * 0.5f);

            uvs[iCntSection * 2] = new Vector2(fRateTexUV, 0.0f);
            uvs[iCntSection * 2 + 1] = new Vector2(fRateTexUV, 1.0f);

            Color colorUse = Color.Lerp(startColor, endColor, fRateTexUV);
            colors[iCntSection * 2] = colorUse;
            colors[iCntSection * 2 + 1] = colorUse;

            iCntSection++;
        }

        // Each pair of neighboring sections forms a quad of two triangles, (2i, 2i+1, 2i+2) and
        // (2i+2, 2i+1, 2i+3); 9 sections give 8 quads and 48 indices.
        int[] triangles = new int[(arrayTrailSections.Length - 1) * 2 * 3];
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }


        this.m_arrv3VerticesMeshRef = null;
        this.m_arrv3VerticesMeshRef = new UnityEngine.Vector3[vertices.Length];
        // Keeps a separate copy of the built vertex positions in m_arrv3VerticesMeshRef.
        System.Array.Copy(vertices, this.m_arrv3VerticesMeshRef, vertices.Length);

        // Vertices are assigned before triangles, so the triangle indices refer to vertices that
        // already exist.
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }

    /// <summary>
    /// Copies the world position and rotation of tmParent, but its local scale.
    /// </summary>
    public void updateTMTrailTron(Transform tmParent)
    {
        this.transform.position = tmParent.position;
        this.transform.localScale = tmParent.localScale;
        this.transform.rotation = tmParent.rotation;
    }
    
    /// <summary>
    /// Nulling the sections makes LateUpdate return early until the next build; the mesh is emptied
    /// and a garbage collection is forced.
    /// </summary>
    public void eraseAllTrailLaser()
    {
        m_arrayTrailSections = null;
        Mesh mesh = this.GetComponent<MeshFilter>().mesh;
        mesh.Clear();

		System.GC.Collect();
    }
	
	// Use this for initialization
	void Start ()
    {
		// Draws a fresh random noise base in ±20 per axis; m_noiseRangeResult, which LateUpdate
		// uses, is derived from this field only inside initPropertyTrailLaser.
		NOISERANGEBASEMENT = new Vector3(UnityEngine.Random.Range(-NOISEWEIGHT_X, NOISEWEIGHT_X),
			UnityEngine.Random.Range(-NOISEWEIGHT_Y, NOISEWEIGHT_Y), UnityEngine.Random.Range(-NOISEWEIGHT_Z, NOISEWEIGHT_Z));
    }

    // Update is called once per frame
    void Update () {
    }
    
    /// <summary>
    /// Needs at least two sections and a mesh with at least two vertices; otherwise the mesh is
    /// left untouched. Each frame starts again from the stored section points, so noise does not
    /// build up.
    /// </summary>
    void LateUpdate()
    {
        if (null == m_arrayTrailSections)
        {
            return;
        }

        if (m_arrayTrailSections.Length < 2)
        {
            return;
        }
        
        Mesh mesh = this.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        if (vertices.Length < 2)
        {
            return;
        }
        
		Color[] arrclrVertCCC = mesh.colors;
        
        var worldToLocalMatrix = this.transform.worldToLocalMatrix;
        // BILLBOARD PROCESS ##START
        if (true == billboardTrailLinked)
        {
            PATHTRAILLINKED pathtrailLinked;
            for (int p = 0; p < m_listPathTrailLinked.Count; p++)
            {
                pathtrailLinked = m_listPathTrailLinked[p];
                // In billboard mode, each segment's side direction becomes perpendicular to both
                // the segment and the line from its start to Camera.main, which turns the ribbon's
                // face toward the camera.
                Vector3 dirCam = (Camera.main.transform.position - pathtrailLinked._posPathStart ).normalized;
                Vector3 dirPath = pathtrailLinked._dirToDest;
                pathtrailLinked._dirPerpendicular = Vector3.Cross(dirPath, dirCam).normalized;

                m_listPathTrailLinked[p] = pathtrailLinked;
            }            
        }
        // BILLBOARD PROCESS ##END


        int iCntSection = 0;
        int iCntVertices = 0;
        int iCntVerticesB = 0;
        int iTotalSection = m_arrayTrailSections.Length - 1;
        foreach (var section in m_arrayTrailSections)
        {
            TrailSection sectionRef = section;

            // [NOISE WORK] ##START
			Vector3 trailSectionPosNoise = section._pntSection;
            
            if (m_bProcessNoise == true)
            {
                bool skipNoise = false;
                
                // Skip for NOISE PROCESS
                if (true == m_bSkipNoiseEndTrail)
                {
                    // With the skip flag set, section 0 and the last section, index Length - 1,
                    // keep their path positions.
                    if ((0 == iCntSection) || (iTotalSection == iCntSection))
                    {
                        skipNoise = true;
                    }
                }

                if (skipNoise == false)
                {
                    // timer process.

                    float timeCurrent = m_fNoiseWeight * m_TimePendulum.GetTimeCurrentNoise(Time.time);

                    Vector3 pNoiseBasementByTime = m_noiseRangeResult * timeCurrent;

                    Vector3 noiseReal = new Vector3(
                        m_noisePerlin.Noise(pNoiseBasementByTime.x + section._pntSection.x, pNoiseBasementByTime.x + section._pntSection.y,
                                        pNoiseBasementByTime.x + section._pntSection.z),
                        m_noisePerlin.Noise(pNoiseBasementByTime.y + section._pntSection.x, pNoiseBasementByTime.y + section._pntSection.y,
                                        pNoiseBasementByTime.y + section._pntSection.z),
                        m_noisePerlin.Noise(pNoiseBasementByTime.z + section._pntSection.x, pNoiseBasementByTime.z + section._pntSection.y,
                                        pNoiseBasementByTime.z + section._pntSection.z));

					trailSectionPosNoise = (section._pntSection + noiseReal);


                }

            }

            // [NOISE WORK] ##END
            
            // BILLBOARD PROCESS ##START
            if (true == billboardTrailLinked)
            {
                // Applies the camera-facing side direction of this section's segment to this
                // frame's vertices.
                PATHTRAILLINKED pathtrailLinked = m_listPathTrailLinked[section._idxPath];
                
                sectionRef._dirPerpendicularSection = pathtrailLinked._dirPerpendicular;
            }
            // BILLBOARD PROCESS ##END

            iCntVertices = iCntSection * 2;
            iCntVerticesB = iCntSection * 2 + 1;

			// Uses the same vertex pairing as the build: 2i on the minus side and 2i+1 on the plus
			// side, each half the width from the noisy point.
			vertices[iCntVertices] =
			    this.transform.localToWorldMatrix.MultiplyPoint3x4(
                        worldToLocalMatrix.MultiplyPoint(
                            trailSectionPosNoise - sectionRef._dirPerpendicularSection * m_scalefactorTrail * 0.5f));
            
			vertices[iCntVerticesB] =
			    this.transform.localToWorldMatrix.MultiplyPoint3x4(
                        worldToLocalMatrix.MultiplyPoint(
                            trailSectionPosNoise + sectionRef._dirPerpendicularSection * m_scalefactorTrail * 0.5f));


            iCntSection ++;

            
        }


        // Writes the moved vertices back, along with the colors as they were read.
        mesh.vertices = vertices;
        mesh.colors = arrclrVertCCC;


    }
    


}
