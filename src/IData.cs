/*
 * Keeps two string-keyed maps, one for ints and one for strings, and converts them to and from an
 * encrypted text blob of key,value lines. On parse, a line goes to the int map when its value
 * parses as an int and to the string map otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/**
 * 유저 데이터를 저장하기위한 데이터 타입
 */

public class IData
{
	private Dictionary<string, int> dataList = new Dictionary<string, int>();
	private Dictionary<string, string> stringDataList = new Dictionary<string, string>();

	public IData () {
	}




	/// <summary>
	/// Returns 0 for a missing key, so a stored 0 and an absent key look the same to callers.
	/// </summary>
	public int GetData(string key) {
		int value = 0;
		dataList.TryGetValue(key, out value);
		if(dataList.ContainsKey(key))
		{
            return value;
        }
		return 0;
	}

	public void SetData(string key, int value) {
		if(!dataList.ContainsKey(key)) {
			dataList.Add(key, value);
			return;
		}
		dataList[key] = value;
	}

	public void SetString(string key, string value) {
		if(!stringDataList.ContainsKey(key)) {
			stringDataList.Add(key, value);
			return;
		}
		stringDataList[key] = value;
	}

	public string GetString(string key) {
        if(stringDataList.ContainsKey(key)) {
			return stringDataList[key];
		}
		return null;
	}

    /// <summary>
    /// Lines with fewer than two comma-separated parts are skipped, and only the first two parts
    /// are used, so a string value is cut at its first comma. Existing keys are overwritten; the
    /// maps are not cleared first.
    /// </summary>
    protected bool ParseStringToSaveData(string dataString) {
        if (dataString == null || dataString.Length < 1) {
            Debug.Log("DATA PARSE ERROR");
            return false;
        }

        dataString = Cryptography.Decrypt(dataString);

		StringReader reader = new StringReader(dataString);
        string[] temp = new string[2];

        string line = null;
        int val = 0;
        while ((line = reader.ReadLine()) != null) {
            temp = line.Split(',');
            if(temp.Length < 2) {
                continue;
            } else if (int.TryParse(temp[1], out val)) {
                if (dataList.ContainsKey(temp[0])) {
                    dataList[temp[0]] = val;
                } else {
					dataList.Add(temp[0], val);
				}
			} else {
				if(stringDataList.ContainsKey(temp[0])) {
					stringDataList[temp[0]] = temp[1];
				}
				else {
					stringDataList.Add(temp[0], temp[1]);
				}
			}
        }
		return true;
    }

	/// <summary>
	/// Writes all int entries, then all string entries. A string value that looks like an int
	/// returns in the int map on the next parse.
	/// </summary>
	protected string ExportSaveData() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		string delimeters = ",";
		foreach (var item in dataList) {
			sb.AppendLine(item.Key + delimeters + item.Value);
		}
		foreach (var item in stringDataList) {
			sb.AppendLine(item.Key + delimeters + item.Value);
		}

		string base64encrypt = Cryptography.Encrypt(sb.ToString());

		return base64encrypt;
	}
}
