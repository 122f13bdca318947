/*
 * Delegate signatures: two parameterless callbacks and a lookup that turns a path into target
 * positions.
 */
using UnityEngine;

public delegate void ButtonDelegate();

public delegate void CheatKeyInputCallBack();

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
