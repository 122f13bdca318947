/*
 * Pairs each triangle of a source mesh with a geometrically equal triangle in a destination mesh,
 * within a tolerance, and answers index lookups from source to destination. The constructor turns
 * both meshes into Triangle objects and tests each source triangle against the destination list in
 * order. It keeps the first match in _s2d, which Src2Dst reads. Each Triangle sorts its three
 * Points with a tolerance-aware comparison, so vertex order does not affect equality.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Diff mesh,triangles
/// </summary>
public class MeshDiff
{
    /// <summary>
    /// Source triangle index to destination triangle index; source triangles with no match have no
    /// entry.
    /// </summary>
    private Dictionary<int, int> _s2d=new Dictionary<int, int>();

    /// <summary>
    /// Error in range..
    /// </summary>
    private static readonly float MAX_ERR = 0.1f;

    /// <param name="src">Source,original mesh./원본 메쉬</param>
    /// <param name="dst">Destination mesh./비교될 메쉬</param>
    public MeshDiff(Mesh src,Mesh dst)
    {
        int i;

        // dst mesh's triangles list./비교대상(dst) 메쉬의 삼각 리스트
        List<Triangle> dstTris = new List<Triangle>();
        // Triangle index is the position in the index buffer divided by 3, so indices 0, 1, 2 form
        // triangle 0 and indices 3, 4, 5 form triangle 1.
        for (i=0;i<dst.triangles.Length;i+=3)
            dstTris.Add(new Triangle(ref dst.vertices[dst.triangles[i]], ref dst.vertices[dst.triangles[i + 1]], ref dst.vertices[dst.triangles[i + 2]]));

        // src triangles matched against dst./원본 삼각형을 비교대상(dst)과 매칭
        List<Triangle> src_ = new List<Triangle>();
        for (i=0;i<src.triangles.Length;i+=3)
        {
            Triangle t = new Triangle(ref src.vertices[src.triangles[i]], ref src.vertices[src.triangles[i + 1]], ref src.vertices[src.triangles[i + 2]]);

            src_.Add(t);

            // if matched, s2d[src(s) triangle index]=dst(d) triangle index
            // 일치하면 s2d[src(s) 삼각형번호]=dst(d) 삼각형번호 이런 방식으로 추가됨
            foreach (Triangle ed in dstTris)
            {
                // The == operator calls Triangle.Equals, so the match uses tolerance rather than
                // exact coordinates.
                if (ed == t)
                {
                    _s2d[i / 3] = dstTris.IndexOf(ed);
                    break;
                }
            }
        }
        // A count mismatch means at least one source triangle found no partner; it is only logged,
        // and those triangles make Src2Dst return -1.
        if (src_.Count != _s2d.Count)
            Debug.Log("Error case: couldn't match some triangles(src("+src_.Count + ")/_s2("+_s2d.Count+"))");
    }

    /// <returns>int</returns>
    /// <param name="i">triangle index of src mesh</param>
    public int Src2Dst(int i)
    {
        // Returns -1 for an unmatched or out-of-range source index.
        if (_s2d.ContainsKey(i))
            return _s2d[i];
        return -1;
    }

    /// <summary>
    /// 포인트 클래스
    /// </summary>  
    private class Point : System.IComparable
    {
        private Vector3 v;
        public Point(Vector3 v) { this.v = v; }

        public float sqrDistance(Point p) { return (v - p.v).sqrMagnitude; }

        /// <summary>
        /// Orders points by x, then z, then y, treating differences within MAX_ERR as equal. For
        /// example, x values 1.00 and 1.05 tie, so z decides. A non-Point argument throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            Point p = obj as Point;
            if (p)
            {
                if (v[0] + MAX_ERR < p.v[0]) return -1;
                if (v[0] > p.v[0] + MAX_ERR) return 1;
                if (v[2] + MAX_ERR < p.v[2]) return -1;
                if (v[2] > p.v[2] + MAX_ERR) return 1;
                if (v[1] + MAX_ERR < p.v[1]) return -1;
                if (v[1] > p.v[1] + MAX_ERR) return 1;                
            }
            else
                throw new System.ArgumentException("object is not a MeshDiff.Point");
            return 0;
        }
        public override string ToString()
        {
            return v.ToString();
        }
        public static implicit operator bool(Point p) { return !(p == null); }
    }

    /// <summary>
    /// 삼각 클래스
    /// </summary>
    private class Triangle
    {
        private List<Point> Points = new List<Point>();

        public Triangle(ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
        {
            Points.Add(new Point(v0));
            Points.Add(new Point(v1));
            Points.Add(new Point(v2));
            // Sorting puts equal triangles listed in different vertex orders into the same point
            // order, so Equals can compare points pairwise.
            Points.Sort();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())                            
                return false;
            Triangle _obj = (Triangle)obj;
            // Squared distances of paired points are summed and compared with MAX_ERR, so the sum
            // must stay under 0.1. For example, one point off by 0.2 along an axis adds 0.04 and
            // still matches. The early returns stop once the running sum exceeds the limit.
            float sqrSum = Points[0].sqrDistance(_obj.Points[0]);
            if (sqrSum > MAX_ERR) return false;
            sqrSum += Points[1].sqrDistance(_obj.Points[1]);
            if (sqrSum > MAX_ERR) return false;
            sqrSum += Points[2].sqrDistance(_obj.Points[2]);

            return sqrSum < MAX_ERR ? true : false;
        }

        // A class that overrides Equals must also override GetHashCode.
        // Equals를 오버라이드하는 클래스는 GetHashCode도 오버라이드 해줘야 함
        public override int GetHashCode()
        {
            // Every triangle hashes alike, which is consistent with tolerance-based Equals, whose
            // equal triangles need not share exact coordinates.
            return 0;
        }

        public override string ToString()
        {
            return "{ " + Points[0].ToString() + ", " + Points[1].ToString() + ", " + Points[2].ToString() + "}";
        }
        public static bool operator ==(Triangle a, Triangle b) { return a.Equals(b); }
        public static bool operator !=(Triangle a, Triangle b) { return !(a.Equals(b)); }
        public static implicit operator bool(Triangle t) { return t != null; }
    }
}
