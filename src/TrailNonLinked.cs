/*
 * Draws a ribbon mesh behind a moving point on its own MeshFilter, keeping cross-sections in a
 * linked list with the newest at First and the oldest at Last. Callers set properties with
 * initPropertyTrailTron, aim the trail with resetTrailNonLinked, and then pass the head position
 * to updateTMTrailTron each frame. Each update drops sections older than timeLifeTrail, adds a
 * section once the head has moved far enough, and rebuilds the whole mesh. Once the newest section
 * crosses the destination, no sections are added; when the rest have drained, the list and mesh
 * are cleared and getDestinationArrive turns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailNonLinked : MonoBehaviour
{
    public const float RANDOMWEIGHTVISUAL_MIN = 0f;
    public const float RANDOMWEIGHTVISUAL_MAX = 10f;
    /// <summary>
    /// Caps how far a random weight can shrink the width: at the maximum weight of 10, the scale
    /// can drop to 10% of its base.
    /// </summary>
    public const float RANDOMRATEWEIGHTMINUS_LIMIT = 0.9f;
	public float height = 1.0f;
	public float timeLifeTrail = 1f;
	public float minDistanceTrailTron = 0.1f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	
	protected Color startColorProcess = Color.white;
	protected Color endColorProcess = Color.white;

	protected Vector3 m_posDestination = default(Vector3);
	protected Vector3 m_posStart = default(Vector3);
	protected Vector3 m_posCurrent = default(Vector3);
	
	protected float m_scalefactorTrail = 1f;
	protected float m_scalefactorTrail_base = 1f;
	
	protected float m_timeStart_Trail = 0.2f;
	protected float m_randomWeightVisual = 1f;
	
	protected bool m_bBillboardTrailNonLinked = false;
	protected bool m_bDestinationArrive = false;
	protected bool m_bDestinating = false;
	protected bool m_bRandomWeightProcess = false;
	
	protected Vector3 m_dirToDestination = default(Vector3);
	
	protected LinkedList<TrailSection> m_llistTrailTronSections = new LinkedList<TrailSection>();
    
    public bool getDestinationArrive()
    {
        return m_bDestinationArrive;
    }

    public void initPropertyTrailTron(float _timeLifeTrail, float fdivideDistanceTrail,
	    Color colorStartTrail, Color colorEndTrail, float fWeightRandomVisual, bool bBillboardTrailNonLinked)
    {
        timeLifeTrail =			_timeLifeTrail;
        minDistanceTrailTron =	fdivideDistanceTrail;
	    startColor =			startColorProcess = colorStartTrail;
	    endColor =				endColorProcess = colorEndTrail;
	    
        m_bBillboardTrailNonLinked = bBillboardTrailNonLinked;
        
        // A weight of exactly 0 leaves random width off; any other value is clamped into [0, 10].
        if(fWeightRandomVisual != 0f)
        {
            m_bRandomWeightProcess = true;
            
            m_randomWeightVisual = Mathf.Clamp(fWeightRandomVisual, RANDOMWEIGHTVISUAL_MIN, RANDOMWEIGHTVISUAL_MAX);
        }
    }
    
    public void resetTrailNonLinked(Vector3 posStart, Vector3 posDestination, float fScaleTrailTron)
    {
        m_posDestination = posDestination;
        m_posStart = posStart;
        m_scalefactorTrail_base = fScaleTrailTron;
        
        m_bDestinationArrive = false;
        m_bDestinating = false;
        
        m_dirToDestination = (m_posDestination - m_posStart).normalized;
        
		Vector3 dirVecToDestination = Vector3.Normalize(m_posDestination - m_posStart);

    	Quaternion rot = new Quaternion();
    	rot.SetLookRotation(dirVecToDestination);
    	
    	transform.rotation = rot;
    	
        m_scalefactorTrail = m_scalefactorTrail_base;
        if(m_bRandomWeightProcess)
        {
            // Width becomes base * (1 + r), with r in [-0.9 * w / 10, w / 2]: weight 2 gives r
            // between -0.18 and 1, so 0.82 to 2 times the base width.
            float fRandomWeightMinusLimit = RANDOMRATEWEIGHTMINUS_LIMIT 
                    * (m_randomWeightVisual / RANDOMWEIGHTVISUAL_MAX);
                    
            float fRandomWeightRateProcess = Random.Range(-fRandomWeightMinusLimit, m_randomWeightVisual * 0.5f);
            
            m_scalefactorTrail = m_scalefactorTrail_base + m_scalefactorTrail_base
                                * fRandomWeightRateProcess;
        }
    }
    
    public void updateTMTrailTron(Vector3 v3PosTrailTron)
    {
        m_posCurrent = v3PosTrailTron;

		Vector3 v3PosTron = m_posCurrent;
		float fTimenow = Time.time;

		int nSizeQue = m_llistTrailTronSections.Count;
		LinkedListNode<TrailSection> node = m_llistTrailTronSections.First;
		
        if(nSizeQue > 0)
        {
            // Section Erase
    		if(true == CMATH.crossOverDest(m_posStart, m_posDestination, 
    		    m_llistTrailTronSections.First.Value._pntSection))
    		{
    		    // The newest section lying past the destination marks arrival; from then on the
    		    // crossing newest section is removed each update and no new ones are added.
    		    m_bDestinating = true;
    		    m_llistTrailTronSections.RemoveFirst();
    		    --nSizeQue;
    		}
    		
    		// Expired sections are removed from the oldest end, and the scan stops at the first
    		// live one, which relies on creation times increasing toward First.
    		for(node = m_llistTrailTronSections.Last ; node != null ; node = m_llistTrailTronSections.Last)
    		{
    		    if(fTimenow >= node.Value._timeSectionStart + timeLifeTrail)
    		    {
    		        m_llistTrailTronSections.RemoveLast();
    		        --nSizeQue;
    		    }
    		    else break;
    		}
    		
    		if(true == m_bDestinating)
    		{
    		    bool bProcessDeleteRenderTrailAll = false;
    		    
    		    // Arrival completes when fewer than two sections remain or the oldest has crossed
    		    // too; the list and mesh are then cleared and the flag is set for the caller to
    		    // poll.
    		    if(2 > nSizeQue)
    		    {
    		        bProcessDeleteRenderTrailAll = true;
    		    }
    		    else
    		    {
        		    if(true == CMATH.crossOverDest(m_posStart, m_posDestination, 
        		        m_llistTrailTronSections.Last.Value._pntSection))
        		    {
        		        bProcessDeleteRenderTrailAll = true;
        		    }
    		    }
    		    
    		    if(true == bProcessDeleteRenderTrailAll)
    		    {
    		        eraseAllTrailTron();
    		        m_bDestinationArrive = true;
    		        
    		        return;
    		    }
    		}
        }
        
        // Sections are added only before arrival, on the first update or once the head is farther
        // than minDistanceTrailTron from the newest one, compared squared: with 0.4, a move of 0.5
        // (0.25 > 0.16) adds one.
        if(false == m_bDestinating)
		{
    		// Section Exception Case
    		if(0 == nSizeQue
    		    || (m_llistTrailTronSections.First.Value._pntSection - v3PosTron).sqrMagnitude
    		            > minDistanceTrailTron * minDistanceTrailTron)
    		{
    			TrailSection	tronsection_new = new TrailSection();
    			tronsection_new._pntSection = v3PosTron;

    			Vector3	dirPerpendicularSection = Vector3.up;
    			// Billboard mode turns the width across the view, crossing the camera direction
    			// with that direction plus the trail's heading. It reads Camera.main whenever
    			// sections already exist; the very first section falls back to Vector3.forward.
    			if(true == m_bBillboardTrailNonLinked)
    			{
    			    Vector3 v3DirView = Vector3.forward;
    				if(0 < nSizeQue)
    				{
    				    v3DirView = v3PosTron - m_llistTrailTronSections.Last.Value._pntSection;
    				    
    				    Vector3 v3DirToCamera = (Camera.main.transform.position - v3PosTron).normalized;

                        Vector3 v3DirMix = v3DirToCamera + m_dirToDestination;
                        
                        dirPerpendicularSection = Vector3.Cross(v3DirMix, v3DirToCamera).normalized;
				    }
				    else
				    {
				        dirPerpendicularSection = v3DirView;
				    }
				}
				else
				{
				    // Without billboarding, the width follows this object's up axis, which
				    // resetTrailNonLinked aligned by looking toward the destination.
				    dirPerpendicularSection = transform.TransformDirection(Vector3.up);
				}
    			
    			tronsection_new._dirPerpendicularSection = dirPerpendicularSection;
    			tronsection_new._timeSectionStart = fTimenow;

    			m_llistTrailTronSections.AddFirst(tronsection_new);
    			++nSizeQue;
    		}
		}
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
	    mesh.Clear();

	    if(nSizeQue < 2) return;
	    
	    if(2 == nSizeQue)
	    {
	        // With exactly two sections, the oldest takes the newest's perpendicular, replacing
	        // the direction it received when it was created alone.
	        m_llistTrailTronSections.Last.Value._dirPerpendicularSection = m_llistTrailTronSections.Last.Previous.Value._dirPerpendicularSection;
	    }

	    Vector3[]	vertices = new Vector3[nSizeQue * 2];
	    Color[]		colors = new Color[nSizeQue * 2];
		Vector2[]	uv = new Vector2[nSizeQue * 2];

	    TrailSection tsectionHead = m_llistTrailTronSections.First.Value;

		// Sections are stored in world space; this matrix brings the vertices into this object's
		// local space for its mesh.
		Matrix4x4 m = transform.worldToLocalMatrix;

		node = m_llistTrailTronSections.First;
		int section_index = 0;
		
		while(null != node)
		{
			tsectionHead = node.Value;

			float lerpTime = 0.0f ;

			// The newest section stays at 0; the others use age / timeLifeTrail clamped to [0, 1]:
			// life 0.2 and age 0.05 give 0.25, a colour a quarter of the way to endColorProcess
			// and u = 0.25.
			if(0 != section_index)
			{
                float fInterval = (fTimenow - tsectionHead._timeSectionStart) / timeLifeTrail;
                lerpTime = Mathf.Clamp01 (fInterval);
			}

			Vector3	v3DirPerpendicularSection = tsectionHead._dirPerpendicularSection;
			vertices[section_index * 2] 
			    = m.MultiplyPoint(tsectionHead._pntSection 
			        - v3DirPerpendicularSection	* m_scalefactorTrail * 0.5f);
			    
			vertices[section_index * 2 + 1] 
			    = m.MultiplyPoint(tsectionHead._pntSection + v3DirPerpendicularSection * m_scalefactorTrail * 0.5f);
			    
			uv[section_index * 2] 		= new Vector2(lerpTime, 0);
			uv[section_index * 2 + 1] 	= new Vector2(lerpTime, 1);

			Color colorInterPolate = Color.Lerp(startColorProcess, endColorProcess, lerpTime);
			colors[section_index * 2 + 0] 	= colorInterPolate;
			colors[section_index * 2 + 1] 	= colorInterPolate;

			node = node.Next;
			++section_index;
		}
		
		// Each adjacent pair of sections i and i+1 forms a quad of two triangles from vertices 2i
		// to 2i+3, so three sections yield 12 indices.
		int[]		tris = new int[(nSizeQue- 1) * 2 * 3];
		// Just draw One side
		for (int i = 0; i < (tris.Length / 6); i++)
		{
		    tris[i * 6]		= i * 2;
		    tris[i * 6 + 1]	= i * 2 + 1;
		    tris[i * 6 + 2] = i * 2 + 2;
		    		
		    tris[i * 6 + 3]	= i * 2 + 2;
		    tris[i * 6 + 4]	= i * 2 + 1;			
		    tris[i * 6 + 5]	= i * 2 + 3;			


		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = tris;
    }
    
    public void eraseAllTrailTron()
    {
        m_llistTrailTronSections.Clear();
		Mesh meshErase = GetComponent<MeshFilter>().mesh;
	    meshErase.Clear();
    }
    
    // Use this for initialization
	void Start()
	{
	    m_bDestinating = false;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	void LateUpdate()
	{
	}
}
