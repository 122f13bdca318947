/*
 * Records the transform's path as timed points and renders them as a ribbon on a separate Trail
 * GameObject, created in Start, destroyed in OnDisable and recreated in OnEnable. Each Update
 * waits timeStart seconds, counts down emitTime, adds or moves points, and rebuilds the mesh when
 * the end points have moved enough or maxRebuildTime has passed. A rebuild drops points older than
 * lifeTime, then gives each remaining point a colour and width sampled from colors and sizes by
 * age, and a u coordinate from its share of the path length. With autoDestruct, both objects are
 * destroyed once emission stops and no points remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailTimed : MonoBehaviour {
	public float emitTime;
	public bool emit = true;
	public float lifeTime = 1f;
	public bool loopingTrail = true;
	public int movePixelsForRebuild = 6;
	public float cuttingRateTrail = 0.1f;
	public float DistanceSection = 0.5f;
	public float AngleSection = 3.0f;
	public Material material;
	public Color[] colors;
	public float[] sizes;
	public float timeStart;
	public float timeEnd;
	public bool autoDestruct;
	
	protected float maxRebuildTime = 0.01f;
	
	private List<Point> points = new List<Point>();
	private bool lastFrameEmit = true;
	private float minVertexDistance = 0.1f;
	
	private GameObject gameobjectTrail;
	private bool trailReleased;
	private Vector3 lastPosition;
	private Vector3 lastCameraPosition1;
	private Vector3 lastCameraPosition2;
	
	private float lastRebuildTime;
	
	private float timeDeltaSum;

	/// <summary>
	/// One recorded sample: timeCreated drives expiry and fading, distSection is its distance to
	/// the previous point when added (0 for the first), upDirPoint is the transform's up at that
	/// moment, and lineBreak ends the strip after it.
	/// </summary>
	public class Point
	{
		public float 	timeCreated;
		public float 	distSection;
		public Vector3	position;
		public Vector3	upDirPoint;
		public bool		lineBreak;
	}

	void Start()
	{
		lastPosition = transform.position;

		CreateTrailObject();
		
		timeDeltaSum = 0;

		minVertexDistance = DistanceSection;
		// Clamped to [0, 0.9] so the factor (1 - cuttingRateTrail) applied to u in a rebuild never
		// drops below 0.1.
		cuttingRateTrail = Mathf.Clamp(cuttingRateTrail, 0.0f, 0.9f);
	}
	
	/// <summary>
	/// Recreates the trail object only after OnDisable has destroyed it, so the first enable, which
	/// comes before Start, does not create a second one.
	/// </summary>
	void OnEnable()
	{
		if (trailReleased)
		{
			trailReleased = false;
			CreateTrailObject();
		}
	}
	
	void CreateTrailObject()
	{
		gameobjectTrail = new GameObject("Trail");
		gameobjectTrail.AddComponent(typeof(MeshFilter));
		gameobjectTrail.AddComponent(typeof(MeshRenderer));
		gameobjectTrail.renderer.material = material;
	}
	
	void ClearPoint()
	{
		points.Clear();
	}
	
	void DestroyTrailTimed()
	{
        Destroy(gameobjectTrail);
		Destroy(gameObject);
	}
	
	void OnDisable()
	{
		Destroy(gameobjectTrail);
		trailReleased = true;
	}
	
	void Update()
	{
		timeDeltaSum += Time.deltaTime;
		if(timeDeltaSum < timeStart)
		{
		    return;
		}
	
		// emitTime 0 means emit without limit; a countdown that lands exactly on 0 is pushed to
		// -1, so it ends emission instead of turning into that unlimited value.
		if (emit && emitTime != 0) {
			emitTime -= Time.deltaTime;
			if (emitTime == 0) emitTime = -1;
			if (emitTime < 0) emit = false;
		}

		// If there is no lines being outputted and there are no points then we can assume everything has finished so destroy ourselves
		if (!emit && points.Count == 0 && autoDestruct)
		{
			DestroyTrailTimed();
		}
		
		if (Camera.main == null) return;

		bool rebuildMesh = false;

		float distance = (lastPosition - transform.position).magnitude;
		if(true == emit)
		{
    		if (distance > minVertexDistance)
    		{
    			bool addPoint = false;
    			
    			if (points.Count < 3)
    			{
    				addPoint = true;
    			}
    			else
    			{
    				Vector3 v3PosPrevPrevPrev 	= points[points.Count - 2].position - points[points.Count - 3].position;
    				Vector3 v3PosNow 	= points[points.Count - 1].position - points[points.Count - 2].position;
    				
    				if(Vector3.Angle(v3PosPrevPrevPrev, v3PosNow) > AngleSection || distance > DistanceSection)
    				{
    				    addPoint = true;
    				}
    			}
    			
    			if (addPoint == true)
    			{
    				Point newPoint = new Point();
    				
    				newPoint.position = transform.position;
    				Vector3 dirUpPoint = transform.TransformDirection(Vector3.up);
					newPoint.upDirPoint = dirUpPoint;
    				newPoint.timeCreated = Time.time;
    				
    				float fDistSection = 0.0f;
    				if(points.Count > 0)
    				{
    				    Point point = points[points.Count - 1];
    				    fDistSection = (point.position - newPoint.position).magnitude;
    				}

					newPoint.distSection = fDistSection;
    				
    				points.Add(newPoint);
    				lastPosition = transform.position;
    			}
    			else
    			{
    				points[points.Count -1].position = transform.position;
    				points[points.Count -1].timeCreated = Time.time;
    			}
    		}
    		else if (points.Count > 0)
    		{
    			// Below the spacing threshold, the newest point follows the transform with a
    			// refreshed time, so the tip stays attached and does not age out.
    			points[points.Count -1].position = transform.position;
    			points[points.Count -1].timeCreated = Time.time;
    		}
		}
		
		// On the frame emission stops, the last point is flagged, so no quad joins it to points
		// added if emission later resumes.
		if (emit == false && lastFrameEmit == true && points.Count > 0) points[points.Count - 1].lineBreak = true;
		
		lastFrameEmit = emit;

		if (points.Count > 1)
		{
			Vector3 p1 = points[0].position;
			lastCameraPosition1.z = 0; // Use fake Z positions so just X and Y match. This is an optimization so the Trail isn't too aggresively rebuild based on movement in a direction the camera can't see
			Vector3 p2 = points[points.Count - 1].position;
			lastCameraPosition2.z = 0;

			// A rebuild is due when the first and last points together moved more than
			// movePixelsForRebuild in world distance since the last rebuild, or more than
			// maxRebuildTime has passed; below 100 frames per second the time test alone passes
			// every frame.
			float pixelDistance = (lastCameraPosition1 - p1).magnitude;

			pixelDistance += (lastCameraPosition2 - p2).magnitude;

			if (pixelDistance > movePixelsForRebuild || Time.time - lastRebuildTime > maxRebuildTime)
			{
				rebuildMesh = true;
				lastCameraPosition1 = p1;
				lastCameraPosition2 = p2;
			}
		} 
		else 
		{
			rebuildMesh = true;
		}
		
		if (rebuildMesh == true) {
			lastRebuildTime = Time.time;
			// Expired points are gathered first and removed afterwards, because the list cannot be
			// changed while foreach walks it.
			List<Point> deleteList = new List<Point>();
			int cntPoint = 0;
			foreach (Point point in points) {
				if (Time.time - point.timeCreated > lifeTime) {
					deleteList.Add(point);
				}
				cntPoint++;
			}

			foreach (Point point in deleteList) {
				points.Remove(point);
			}

			deleteList.Clear();
			
			// We need at least 2 points to create a line_sphericalTrail
			if (points.Count > 1) {
			
				int pointLength = points.Count;
				Vector3[] vertices = new Vector3[pointLength * 2];
				Vector2[] uvs = new Vector2[pointLength * 2];
				int[] tris = new int[(pointLength - 1) * 6];
				Color[] colorPointAry = new Color[pointLength * 2];

				Vector3 pnt1 = points[0].position;
				Vector3 dirPerpendicular = default(Vector3);

				cntPoint = 0;

				float fDistSectionAll = 0.0f;
				foreach(Point point in points)
				{
				    fDistSectionAll += point.distSection;
				}
				
				float fDistSectionAccess = 0.0f;
				
				foreach (Point point in points)
				{
					// Age as a fraction of lifeTime: lifeTime 1 and age 0.25 give 0.25, which is
					// also the fade toward clear when no colors are set.
					float	interpolation_time = (Time.time - point.timeCreated) / lifeTime;
					Color	interOutColor = Color.Lerp(Color.white, Color.clear, interpolation_time);
					if (colors != null && colors.Length > 0)
					{
						// Fit colors, for example if the entry color has 3 colors
						// Each color fits about : 1.0 / (3 - 1) = 0.5f;
						float	colorIndex = interpolation_time * (colors.Length - 1);
						float	colorIndexPre = Mathf.Floor(colorIndex);
						float	colorIndexPost = Mathf.Clamp( Mathf.Ceil(colorIndex), 1, colors.Length - 1);
						
						// With three colors and age fraction 0.25, colorIndex is 0.5, between
						// entries 0 and 1, and the blend weight is 0.5; the index checks below run
						// only after this weight is taken.
						float	colorLerpTime = Mathf.InverseLerp(colorIndexPre, colorIndexPost, colorIndex);
						
						if(colorIndexPre >= colors.Length)
						{
						    colorIndexPre = colors.Length - 1;
						}
						if(colorIndexPre < 0)
						{
						    colorIndexPre = 0;
						}
						
						if(colorIndexPost >= colors.Length)
						{
						    colorIndexPost = colors.Length - 1;
						}
						if(colorIndexPost < 0)
						{
						    colorIndexPost = 0;
						}

					    interOutColor = Color.Lerp(colors[(int)colorIndexPre], colors[(int)colorIndexPost], colorLerpTime);
					}

					float	scalefactor = 1.0f;
					if (sizes != null && sizes.Length > 0) {
						// Fit sizes
						float	sizeIndex = interpolation_time * (sizes.Length - 1);
						
						float	sizeIndexPre = Mathf.Floor(sizeIndex);
						
						float	sizeIndexPost = Mathf.Clamp(Mathf.Ceil(sizeIndex), 1, sizes.Length - 1);
						
						float	sizeLerpTime = Mathf.InverseLerp(sizeIndexPre, sizeIndexPost, sizeIndex);
						
						if(sizeIndexPre >= sizes.Length)
						{
						    sizeIndexPre = sizes.Length - 1;
						}
						if(sizeIndexPre < 0)
						{
						    sizeIndexPre = 0;
						}
						
						if(sizeIndexPost >= sizes.Length)
						{
						    sizeIndexPost = sizes.Length - 1;
						}
						if(sizeIndexPost < 0)
						{
						    sizeIndexPost = 0;
						}


						scalefactor = Mathf.Lerp(sizes[(int)sizeIndexPre], sizes[(int)sizeIndexPost], sizeLerpTime);
					}

					Vector3	dirPeroidcal = point.upDirPoint;

					// Positions are used as vertices without a world-to-local transform, with half
					// the width on each side of the point along its stored up direction.
					Vector3 vertUp = point.position + (dirPeroidcal) * (scalefactor * 0.5f);
					Vector3 vertDown = point.position + (-dirPeroidcal) * (scalefactor * 0.5f);

					vertices[cntPoint * 2] = vertUp;
					vertices[cntPoint * 2 + 1] = vertDown;

					colorPointAry[cntPoint * 2] = colorPointAry[cntPoint * 2 + 1] = interOutColor;
					
					// u runs from (1 - cuttingRateTrail) at the oldest point down toward 0 at the
					// newest: with cutting 0.1, a point halfway along the length gets 0.5 * 0.9 =
					// 0.45.
					float	distPathAccess = fDistSectionAccess / fDistSectionAll;
					distPathAccess = (1.0f - distPathAccess) * (1.0f - cuttingRateTrail);
					
					uvs[cntPoint * 2] = new Vector2(distPathAccess, 0);
					uvs[cntPoint * 2 + 1] = new Vector2(distPathAccess, 1);

					// A quad joins this point to the previous one unless that point is a line
					// break. Skipped slots keep index 0 and form zero-area triangles, and this
					// point's distance is not added to the running length.
					if (cntPoint > 0 && points[cntPoint - 1].lineBreak != true)
					{
					    fDistSectionAccess += point.distSection;
					    
						tris[(cntPoint - 1) * 6 + 0] = cntPoint * 2 - 2;
						tris[(cntPoint - 1) * 6 + 1] = cntPoint * 2 - 1;
						tris[(cntPoint - 1) * 6 + 2] = cntPoint * 2;

						tris[(cntPoint - 1) * 6 + 3] = cntPoint * 2 + 1;
						tris[(cntPoint - 1) * 6 + 4] = cntPoint * 2;
						tris[(cntPoint - 1) * 6 + 5] = cntPoint * 2 - 1;
					}
					else if (cntPoint == 0)
					{
					    fDistSectionAccess += point.distSection;
					}
					
					cntPoint++;
				}
				
				Mesh mesh = ((gameobjectTrail.GetComponent(typeof(MeshFilter))) as MeshFilter).mesh;
				mesh.Clear();
				
				mesh.vertices = vertices;
				mesh.colors = colorPointAry;
				mesh.uv = uvs;
				mesh.triangles = tris;
			}
			else
			{
				((gameobjectTrail.GetComponent(typeof(MeshFilter))) as MeshFilter).mesh.Clear();
			}
		}

	}

}
