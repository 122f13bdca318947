/*
 * Plain value records for card and crystal shop items and for a core's position and size.
 */
using UnityEngine;

public struct CardGoods
{
	public int id;
	public int cntPerPackage;
	public int minLV;
	public int maxLV;
	public int price;
}

[System.Serializable]
internal struct CoreHPStruct
{
	public CoreBase core;
	public Vector3 pos;
	public float size;
}

public struct CrystalGoods
{
	public int id;
	public float price;
	public string name;
}
