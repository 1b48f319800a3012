using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controller's store: values read or written are kept in memory and written through to
/// PlayerPrefs, so progress lasts between runs.
/// </summary>
public static class KTPlayerPrefs {

	private static Dictionary<string,int> ints = new Dictionary<string,int>();
	private static Dictionary<string,string> strings = new Dictionary<string,string>();

	public static int GetInt(string key){
		int value;
		if(!ints.TryGetValue(key,out value)){
			value = PlayerPrefs.GetInt(key);
			ints[key] = value;
		}
		return value;
	}

	public static void SetInt(string key,int value){
		ints[key] = value;
		PlayerPrefs.SetInt(key,value);
	}

	public static string GetString(string key){
		string value;
		if(!strings.TryGetValue(key,out value)){
			value = PlayerPrefs.GetString(key);
			strings[key] = value;
		}
		return value;
	}

	public static void SetString(string key,string value){
		strings[key] = value;
		PlayerPrefs.SetString(key,value);
	}

	/// <summary>
	/// Empties the memory only, so values are read back from PlayerPrefs; saved progress stays.
	/// </summary>
	public static void Reset(){
		ints.Clear();
		strings.Clear();
	}
}
