/*
 * Provides a lookup from three-character keys to multiplier sets named by unit traits. The table
 * is built once, on the first read of the RelationData property, by LoadRelationData. Every
 * multiplier is 1.3, 0.7 or 0, and Default stays 0 in every entry.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// 타워 관계 체계 데이터 구조
/// </summary>
public struct RelationData
{
	/// <summary>
	/// The pairs Bionic/Mechanic, SizeBig/SizeSmall and Shield/NoShild each hold opposite values in
	/// the table: one 1.3 and the other 0.7, or both 0.
	/// </summary>
	public float Bionic ;
	public float Mechanic ;
	public float SizeBig ;
	public float SizeSmall;
	public float Shield ;
	public float NoShild ;
	public float Default;

	public RelationData(float _Bio, float _Mechanic, float _Big, float _Small , float _Shield, float _NoShild)
	{
		Bionic = _Bio;
		Mechanic = _Mechanic;
		SizeBig = _Big;
		SizeSmall = _Small;
		Shield = _Shield;
		NoShild = _NoShild;
		Default = 0.0f;
	}
}

public static class TowerRelationData
{

	/// <summary>
	/// Null until the first property read. After that, every read returns the same dictionary.
	/// </summary>
	private static Dictionary<string, RelationData> relationData = null;

	/// <summary>
	/// Read only while the table is built; each stored struct keeps the values it was given then.
	/// </summary>
	private static float IncreaseStat = 1.3f;
	private static float DecreaseStat = 0.7f;

	public static Dictionary<string, RelationData> RelationData
	{
		get
		{
			if(relationData == null)
			{
				// The field is assigned before LoadRelationData runs, so the loader can add
				// through either the field or the property without triggering a second build.
				relationData = new Dictionary<string, RelationData>();
				
				LoadRelationData();
			}

			return relationData;
		}
	}

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so every key here must stay unique or the first
    /// property read fails.
    /// </summary>
    private static void LoadRelationData()
    {
		// slot 1
		relationData.Add("111", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("112", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("123", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("124", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		// In slot 1, keys whose second digit is 3 flip the size pair to SizeBig 1.3 and SizeSmall
		// 0.7; Bionic and Mechanic stay the same.
		relationData.Add("133", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("134", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));

		// slot 2
		relationData.Add("211", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("212", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		// In slot 2, the x2x keys favour SizeBig, and the x3x keys also swap Bionic and Mechanic
		// to 0.7 and 1.3.
		relationData.Add("223", new RelationData(IncreaseStat,	DecreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("224", new RelationData(IncreaseStat,	DecreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("233", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("234", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));

		// slot 3
		relationData.Add("311", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("312", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("323", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("324", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("333", new RelationData(IncreaseStat,	DecreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("334", new RelationData(IncreaseStat,	DecreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));

		// slot 4
		relationData.Add("411", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("412", new RelationData(IncreaseStat,	DecreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		// Slot 4 swaps Bionic/Mechanic for the 42x and 43x keys, and only the 42x keys favour
		// SizeBig.
		relationData.Add("423", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("424", new RelationData(DecreaseStat,	IncreaseStat,	IncreaseStat,	DecreaseStat,	0.0f, 0.0f));
		relationData.Add("433", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));
		relationData.Add("434", new RelationData(DecreaseStat,	IncreaseStat,	DecreaseStat,	IncreaseStat,	0.0f, 0.0f));

		// slot 5
		RelationData.Add("511", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		// Slots 5, 7 and 8 hold only zeros, so every multiplier in them is 0.
		RelationData.Add("512", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		RelationData.Add("523", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		RelationData.Add("524", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		RelationData.Add("533", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		RelationData.Add("534", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));

		// slot 6
		RelationData.Add("611", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));
		// Slot 6 is the only slot that sets the shield pair: 0.7 with a shield and 1.3 without.
		RelationData.Add("612", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));
		RelationData.Add("623", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));
		RelationData.Add("624", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));
		RelationData.Add("633", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));
		RelationData.Add("634", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, DecreaseStat, IncreaseStat));

		// slot 7
		relationData.Add("711", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		relationData.Add("712", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		relationData.Add("723", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		relationData.Add("724", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		relationData.Add("733", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
		relationData.Add("734", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));

		//slot 8
		relationData.Add("811", new RelationData(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f));
    }
}
