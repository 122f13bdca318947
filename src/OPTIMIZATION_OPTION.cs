/*
 * Three quality tiers, implicitly numbered 0 to 2, from iPhone4 up to HighEnd.
 */
using UnityEngine;

public enum OPTIMIZATION_OPTION
{
	iPhone4,
	Optimal,
	HighEnd,
}
