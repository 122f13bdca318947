/*
 * Loads a keyword table from a CSV resource and looks up values by keyword and region; also
 * defines a class whose instances convert to bool as non-null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nullable
{
	public Nullable ()
	{
	}
	
	/// <summary>
	/// Lets an instance be tested directly in a condition: null gives false, any object gives true.
	/// </summary>
	public static implicit operator bool (Nullable o){
		return (o != null);
	}
}

public class KeywordManager
{
	private Dictionary<string,string> keywords;
	
	public KeywordManager ()
	{
		this.keywords = new Dictionary<string, string>();
	}
	
	public void LoadKeyword()
	{
		string csvPath = "localizedString/keyword.txt";
		CSVLoader csvLoader = new CSVLoader(csvPath,null);
		
		if( csvLoader == null ) {
			Debug.Log("Loader error");
			return;
		}
		
		string keywordStr = string.Empty;
		string valueStr = string.Empty;
		for( uint i = 0; i < csvLoader.LineMaxNum ; ++i ) {
			keywordStr = csvLoader.GetString();
			if( keywordStr != null ) {
				// Each keyword line holds ten values, stored as keyword+0 through keyword+9;
				// Dictionary.Add throws if a key repeats.
				for( int j = 0 ; j < 10 ; ++j ) {
					valueStr = csvLoader.GetString();
					this.keywords.Add(keywordStr+j,valueStr);
				}
			}
			csvLoader.NextLine();
		}
	}
	
	public string GetKeyword(string keyword,int regionCode,bool isPS3)
	{
		// Turns the 1-based region into an index, shifted by 5 for PS3: region 2 with isPS3 looks
		// up "keyword6".
		regionCode--;
		if( isPS3 ) {
			regionCode+=5;
		}
		
		string lookKeyword = keyword+regionCode.ToString();
		
		if( this.keywords.ContainsKey(lookKeyword) ) {
			return this.keywords[lookKeyword];
		}
		
		return null;
	}
}
