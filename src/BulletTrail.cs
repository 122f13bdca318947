/*
 * Draws a straight projectile streak as a procedural mesh between world-space points, and animates
 * it by scrolling its UVs. SetPoints stores the points as sections and calls buildMesh. buildMesh
 * fills a horizontal quad strip and a second strip spread along Y, then converts the vertices into
 * this object's local space. Shooting shows or hides the object and resets the timer and the
 * countdown. Update then rewrites the UVs each frame from the elapsed time; in bulletOnce mode it
 * destroys the root object once the countdown runs out. Shooting and the scrolling modes of Update
 * read sections, so SetPoints must run first.
 */
using UnityEngine;


/// <summary>
/// One world-space point of the trail; BuildHorizontalTrailMesh places a vertex pair from each one.
/// </summary>
public class BulletTrailSection
{
    public Vector3 point;
}

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public  class BulletTrail : MonoBehaviour
{
    /// <summary>
    /// Selects what Update does: none only sets matTrail, bulletSequence also scrolls the UVs, and
    /// bulletOnce scrolls, uses matTrailBulletOnce and counts down to destruction.
    /// </summary>
    public ShootingType shootType;
    public bool shooting;

    //발칸포 사용 연출 여부
    public bool ValcanMode;

    //true = 월드 좌표계에서 타겟 분석
    //false = 로컬 좌표계에서 타겟 분석
    public bool AbsoluteTarget = true;
    
    /// <summary>
    /// How many u units per second the UVs move back in Update; in bulletOnce it is also the
    /// countdown rate per section.
    /// </summary>
    public float shootingSpeed = 20f;

    /// <summary>
    /// Sets the X offset of each horizontal pair and the total Y spread of each vertical pair.
    /// SetPoints(start, dest) overwrites it with 1.
    /// </summary>
    public float ProjecTileWidth =0.05f;

    public float ProjecTileLenth =10.0f;

    /// <summary>
    /// Seconds since the last Shooting call; it drives the UV offset.
    /// </summary>
    public float time;

    /// <summary>
    /// Countdown budget for bulletOnce, set by Shooting from the section count.
    /// </summary>
    public float DestroyTime;

    /// <summary>
    /// Both colors are blended per vertex with t, from 0 at the first section to 1 at the last.
    /// </summary>
    public Color startColor = Color.white;
    public Color endColor = Color.white;


    public Material matTrail;

    public Material matTrailBulletOnce;

    protected BulletTrailSection[] sections;

    //투사체 발사 처음 상태
    public void Shooting(bool shooting)
    {

        gameObject.active = shooting;
       shooting = true;
       
        time = 0.0f;
        // Example with two sections: 12 * 3 * 2 = 72. In bulletOnce at speed 20, Update subtracts
        // 20 per second for each of the two sections, so 40 per second, and the root is destroyed
        // after about 1.8 seconds.
        DestroyTime = 12 * (sections.Length+1) * 2;
    }
    //이동 보정작업은 시간에 비례하여 이전 처리를 덮어 씌워지므로 크게 문제가 되지 않음

   private void Update()
   {
       time += Time.deltaTime;

       if (shootType == ShootingType.none)
       {
           renderer.material = matTrail;
       }
       else if (shootType == ShootingType.bulletSequence)
       {
           renderer.material = matTrail;
           
           // Only uv is replaced here; the positions and triangles from buildMesh stay as they
           // are.
           Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
           // Sized like buildMesh's vertex array, so the uv count matches the vertex count.
           Vector2[] uvs = new Vector2[sections.Length * 4];

           for (int i = 0; i < sections.Length; i++)
           {
               // Consecutive sections are 10 u apart, and all of them shift back by shootingSpeed
               // per second. Example at time 0.5 and speed 20: section 0 gets -10 and section 1
               // gets 0.
               float u = ((float)i) * 10 - time * shootingSpeed;

               // i*2 and i*2+1 are the horizontal pair, and i*2+4 and i*2+5 are the matching
               // vertical pair, so both strips scroll together with v 0 on one edge and 1 on the
               // other.
               uvs[i * 2] = new Vector2(u, 0);
               uvs[(i * 2) + 4] = new Vector2(u, 0);
               uvs[(i * 2) + 1] = new Vector2(u, 1);
               uvs[(i * 2) + 5] = new Vector2(u, 1);

           }

           mesh.uv = uvs;
       }
       else if (shootType == ShootingType.bulletOnce)
       {
           renderer.material = matTrailBulletOnce;
           Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
           Vector2[] uvs = new Vector2[sections.Length * 4];

           for (int i = 0; i < sections.Length; i++)
           {
               float u = ((float)i) * 10 - time * shootingSpeed;
               // The subtraction uses the frame delta, so the countdown runs at a steady rate.
               // At 20 speed, each section removes 20 per second.
               DestroyTime -= Time.deltaTime * shootingSpeed;
               uvs[i * 2] = new Vector2(u, 0);
               uvs[(i * 2) + 4] = new Vector2(u, 0);
               uvs[(i * 2) + 1] = new Vector2(u, 1);
               uvs[(i * 2) + 5] = new Vector2(u, 1);
               // The check sits inside the section loop, so the destroy is requested as soon as
               // the countdown crosses zero. It removes the whole root hierarchy, not only this
               // object.
               if (DestroyTime <= 0)
               {
                   Destroy(gameObject.transform.root.gameObject);
               }
           }

           mesh.uv = uvs;
       }
   }
    
  

   public void SetPoints(Vector3[] pointsInput)
    {
        // Replaces any earlier sections, so every call rebuilds the mesh from scratch.
        sections = new BulletTrailSection[pointsInput.Length];

        for (int i = 0; i < pointsInput.Length; i++)
        {
            BulletTrailSection point = new BulletTrailSection();
            point.point = pointsInput[i];
            sections[i] = point;
        }

        buildMesh();
    }

    // 총알 이펙트의 시작위치, 끝 위치.
    public void SetPoints(Vector3 StartPos, Vector3 DestPos)
    {

        Vector3[] pointsInput = new Vector3[2];
        // This overload always draws at width 1, whatever the inspector holds.
        ProjecTileWidth = 1f;
        if (ValcanMode)
         {
             // With ValcanMode on, the start point is jittered by up to 0.3 on X and Y but not Z,
             // so repeated shots start at slightly different spots.
             Vector3 vStartPosAdd = new Vector3(StartPos.x + Random.Range(-0.3f, 0.3f), StartPos.y + Random.Range(-0.3f, 0.3f), StartPos.z);
             pointsInput[0] = vStartPosAdd;
         }
        else
        {
            pointsInput[0] = StartPos;
        }

        if (AbsoluteTarget == true)
        {
            pointsInput[1] = DestPos;
        }
        else
        {
            Vector3 tmpv = new Vector3(DestPos.x, DestPos.y, DestPos.z);
            pointsInput[1] = tmpv;
        }
       

        sections = new BulletTrailSection[pointsInput.Length];

        for (int i = 0; i < pointsInput.Length; i++)
        {
            BulletTrailSection point = new BulletTrailSection();
            point.point = pointsInput[i];
            sections[i] = point;
        }

        buildMesh();
    }
 
    private void buildMesh()
    {
        Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
        // Clearing first lets the new arrays differ in length from the old ones. With fewer than
        // two sections, the mesh is left empty.
        mesh.Clear();
        if (sections.Length < 2)
            return;

        Vector3[] vertices = new Vector3[sections.Length * 4];
        Color[] colors = new Color[sections.Length * 4];
        Vector2[] uv = new Vector2[sections.Length * 4];
        // Two quads of six indices each per segment; two sections give 12 entries.
        int[] triangles = new int[(sections.Length - 1) * 2 * 6];

        // BuildVerticalMesh reads vertices 0 to 3 written here, so this call must come first.
        BuildHorizontalTrailMesh( vertices, colors, uv, triangles, 0);
        BuildVerticalMesh(vertices, colors, uv, triangles, 4);

        // The points arrive in world space. Converting them with the current transform places the
        // mesh at those world positions while the object stays where it is.
        Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = worldToLocal.MultiplyPoint(vertices[i]);
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }

    /// <summary>
    /// Builds the cross piece from the midpoints of the first two horizontal pairs, spreading each
    /// by half the width down and up on Y and writing four vertices from start. Example with width
    /// 1 and a section at (0,0,0): the horizontal pair is (0,0,0) and (1,0,0), the midpoint is
    /// (0.5,0,0), and the vertical pair is (0.5,-0.5,0) and (0.5,0.5,0).
    /// </summary>
    public void BuildVerticalMesh(Vector3[] vertices, Color[] colors, Vector2[] uv, int[] triangles, int start)
    {
        Vector3[] point = new Vector3[2];

        point[0] = vertices[0] + (vertices[1] - vertices[0]) * 0.5f;
        point[1] = vertices[2] + (vertices[3] - vertices[2]) * 0.5f;
        for (int i = 0; i < 2; i++)
        {
            Vector3 v1 = point[i];
            Vector3 v2 = point[i];
            v1.y -= ProjecTileWidth * 0.5f;
            v2.y += ProjecTileWidth * 0.5f;
            vertices[i * 2 + start] = v1;
            vertices[i * 2 + start + 1] = v2;
            float t = ((float)i) / ((float)(sections.Length - 1));
            uv[i * 2 + start] = new Vector2(t, 0);
            uv[(i * 2 + 1) + start] = new Vector2(t, 1);


            Color c1 = Color.Lerp(startColor, endColor, t);
            colors[i * 2 + start] = c1;
            colors[i * 2 + 1 + start] = c1;
        }

        // Each block of four vertices becomes the two triangles (0,1,2) and (2,1,3), the same
        // pattern BuildHorizontalTrailMesh writes.
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            triangles[(i * 6) + 0] = (i * 4) + 0;
            triangles[(i * 6) + 1] = (i * 4) + 1;
            triangles[(i * 6) + 2] = (i * 4) + 2;

            triangles[(i * 6) + 3] = (i * 4) + 2;
            triangles[(i * 6) + 4] = (i * 4) + 1;
            triangles[(i * 6) + 5] = (i * 4) + 3;
        }
    }

    /// <summary>
    /// Lays one vertex pair per section: the point itself and the point shifted by ProjecTileWidth
    /// on X. Each pair gets uv u = t, with v 0 and 1.
    /// </summary>
    public void BuildHorizontalTrailMesh(Vector3[] vertices, Color[] colors, Vector2[] uv, int[] triangles, int start)
    {


        BulletTrailSection section = sections[0];
       

        for (int i = 0; i < sections.Length; i++)
        {
            section = sections[i];

            float t = ((float)i) / ((float)(sections.Length - 1));

            Vector3 v0 = new Vector3(ProjecTileWidth, 0.0f, 0.0f) ; //수평 Mesh
            vertices[i * 2] = section.point;
            vertices[(i * 2) + 1] = section.point + v0;
            uv[i * 2] = new Vector2(t, 0);
            uv[(i * 2) + 1] = new Vector2(t, 1);

            Color c0 = Color.Lerp(startColor, endColor, t);
            colors[i * 2] = c0;
            colors[i * 2 + 1] = c0;

        }

        // With two sections, triangles has 12 entries and i runs 0 and 1, giving (0,1,2), (2,1,3),
        // (4,5,6) and (6,5,7), which cover both quads.
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            triangles[(i * 6) + 0] = (i * 4) + 0;
            triangles[(i * 6) + 1] = (i * 4) + 1;
            triangles[(i * 6) + 2] = (i * 4) + 2;

            triangles[(i * 6) + 3] = (i * 4) + 2;
            triangles[(i * 6) + 4] = (i * 4) + 1;
            triangles[(i * 6) + 5] = (i * 4) + 3;
        }

    }
}
