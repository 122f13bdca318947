using System;
using UnityEngine;

public class BGFX_simpleRotate : MonoBehaviour
{
    //Make rotation offset around X
    public float rotateOffsetX;
    //Make rotation offset around Y
    public float rotateOffsetY;
    //Make rotation offset around Z
    public float rotateOffsetZ;

    //Make rotation speed around X
    public float rotateSpeedX;
    //Make rotation speed around Y
    public float rotateSpeedY;
    //Make rotation speed around Z
    public float rotateSpeedZ;

    public bool randomOffsetX;
    public bool randomOffsetY;
    public bool randomOffsetZ;

    private Vector3 originalValue;
    private Vector3 rotateSpeed;

    void Start()
    {
        if (randomOffsetX)
        {
            // Random offsets are picked once at start and overwrite the inspector values.
            rotateOffsetX = UnityEngine.Random.Range(0.0f, 360.0f);
        }

        if (randomOffsetY)
        {
            rotateOffsetY = UnityEngine.Random.Range(0.0f, 360.0f);
        }

        if (randomOffsetZ)
        {
            rotateOffsetZ = UnityEngine.Random.Range(0.0f, 360.0f);
        }

        transform.Rotate(new Vector3(rotateOffsetX, rotateOffsetY, rotateOffsetZ));
        // Captured after the offset so the spin builds on the rotated pose.
        originalValue = transform.localEulerAngles;
        rotateSpeed = new Vector3(rotateSpeedX, rotateSpeedY, rotateSpeedZ);
    }

    void Update()
    {
        // Angle is recomputed from the start each frame, not accumulated, so it uses
        // realtimeSinceStartup and keeps spinning while timeScale is zero. Example: speed 10 at 36
        // seconds adds 360 degrees.
        transform.localEulerAngles = originalValue + rotateSpeed * Time.realtimeSinceStartup;
    }
}
