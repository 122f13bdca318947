/*
 * Grows a line along an arrow mover's path, one point per update, and destroys its own game object
 * once every point is drawn; it can also write that path to a binary stream. Update calls Init on
 * the first frame that has a camera and a non-empty path. After that, each update appends the next
 * point, rebuilds the whole VectorLine from all points so far and registers it with the unit spawn
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// DrawNaviLine class - draws the navigation path of an arrow mover as a growing line
/// </summary>
public class DrawNaviLine : MonoBehaviour {

    public Material lineMaterial;
    public UIArrowMover mover;
    public float lineWidth = 4;
    public int maxPoints;

    //에디터에서 내비게이션 데이터 배열을 받아와서 그림을 그림
    Vector3[] linePoints = null;
    List<Vector3> linePts = new List<Vector3>();
    VectorLine line;
    int lineIndex;
    float updateTime;

    /// <summary>
    /// Becomes true only after Init has taken the mover's path, which happens on the first
    /// qualifying Update.
    /// </summary>
    public Boolean IsExportable()
    {
        if (linePoints == null) return false;
        return true;
    }

    private void ResetLine()
    {
        if (line != null)
        {
            Vector.DestroyLine(ref line);
            line = null;
        }
    }


    void Init()
    {
        maxPoints = mover.path.Length;
        // linePoints is the same array as mover.path, so the 0.05 lift below also changes the
        // mover's path and whatever ExportNaviData writes afterwards.
        linePoints = mover.path;
        
        for (var i = 0; i < linePoints.Length; i++)
        {
            linePoints[i].y += 0.05f;
        }

        linePts.Add(linePoints[0]);
        lineIndex = 1;

        ResetLine();
        GameAssetManagers.GetInstance.unitSpawnManager.VectorLineObjects.Add(line);
    }

    //에디터에서 내비게이션 데이터를 불러와서, 이것을 바이너리 파일 형태로 렉팅시킴
    public void ExportNaviData(BinaryWriter bw)
    {
        //mover.path (Vector3배열)형태이다
        //path배열 크기
        bw.Write(mover.path.Length);

        //path정보가 담긴 배열을 렉팅
        foreach (var naviPoint in mover.path)
        {
            // The layout is a 4-byte point count, then x, y and z as 4-byte floats for each point,
            // so n points take 4 + 12n bytes.
            bw.Write(naviPoint.x);
            bw.Write(naviPoint.y);
            bw.Write(naviPoint.z);           
        }
    }

    void Update () {
        if (Camera.mainCamera != null && mover.path != null && mover.path.Length > 0 && lineIndex < mover.path.Length)
        {
            if ( linePoints == null )
            Init();

            updateTime += Time.deltaTime;

            if ( updateTime >= 0.0005f )
            {
                linePts.Add(linePoints[ lineIndex ]);
                updateTime = 0;
                ResetLine();

                line = new VectorLine("DrawnLine", linePts.ToArray(), lineMaterial, lineWidth, LineType.Continuous);
                GameAssetManagers.GetInstance.unitSpawnManager.VectorLineObjects.Add(line);
                line.minDrawIndex = 0;
                line.maxDrawIndex = lineIndex;
                lineIndex++;
                Vector.DrawLine3D(line);
                // For a 4-point path, Init seeds point 0 and sets lineIndex to 1. Three updates
                // then add points 1 to 3, leaving lineIndex at 4, which equals maxPoints, so the
                // object is destroyed.
                if (lineIndex == maxPoints)
                {
                    Destroy(gameObject);
                }
            }

        }
	}
}
