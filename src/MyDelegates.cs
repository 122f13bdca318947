/*
 * Delegate signatures for parameterless callbacks and for callbacks that receive a navigation
 * graph, pathfinding script or path.
 */
using UnityEngine;

public delegate void OnVoidDelegate();
public delegate void OnGUIButtonAction();
public delegate void OnGraphDelegate (Pathfinding.NavGraph graph);
public delegate void OnScanDelegate (AstarPath script);
public delegate void OnPathDelegate (Pathfinding.Path p);
