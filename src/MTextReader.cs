/*
 * Loads a comma-separated text asset from Resources into a jagged array of rows and answers
 * lookups on it. Lines shorter than two characters and any line containing '#' are dropped, and
 * each field is trimmed of carriage returns and double quotes. The second kept row serves as the
 * header for lookups by column name. LoadTextFile must succeed before any lookup, since every
 * lookup reads Array.
 */
using UnityEngine;
using System;
using System.Collections;

public class MTextReader {

	public string [][] Array;
	string KeyName = "ID";

	void Start () {
	}
	
	void Update () {

	}


	public bool LoadTextFile (string sFileName) {
		char[] trims = new char[2];
		trims[0] = '\r';
		trims[1] = '\"';
		return LoadTextFile (sFileName, trims);
	}

	public bool LoadTextFile (string sFileName, char[] trims)
	{
		
		TextAsset doc = Resources.Load (sFileName, typeof(TextAsset)) as TextAsset;
		if (doc == null) {
			Debug.LogError("*****LoadFile Failed :" + sFileName );
			return false;
		}
		string [] temp = doc.text.Split('\n');
		
		ArrayList workingList = new ArrayList();  
		workingList.Clear();
		for (int k=0; k < temp.Length; ++k) {
			
			// Skips empty lines and a lone "\r" left by CRLF line endings.
			if (temp [k].Length > 1) {
				
				string[] ase = temp[k].Split('#');
				// A '#' anywhere in the line, not only at its start, drops the whole line.
				if (ase.Length <= 1) {
					workingList.Add (temp [k]);
				}
			}		
		}
		
		Array = new string[workingList.Count][];
		for (int i = 0; i < workingList.Count; i++) {
			
			Array[i] = ((string)workingList[i]).Split(',');
			
			for(int j = 0; j < Array[i].Length; ++j){
				
				Array[i][j] = Array[i][j].Trim(trims);
			}
		}	
		return true;        
	}
	
	int GetIndex(string Name) {
		// Row 1, the second kept line, is the header; the first kept line is never searched here.
		for (int i = 0; i < Array[1].Length; ++i) {
			if (Array[1][i] == Name) {
				return i;
			}
		}
		return -1;
	}

	int GetIndexForKey(int inkey, string sData) {
		for (int i = 0; i < Array.Length; ++i) {
			// A row too short to hold the key column is passed over.
			if(Array[i].Length <= inkey) continue;
			if(Array[i] [inkey] == sData) {
				return i;
			}
		}
		return -1;
	}

	public int GetNumFromID(string id){
	
		for(int i = 0 ; i < Array.Length ; i ++)
			if(Array[i][0] == id) return i;

		return -1;
	}

	public string [] GetStringFromKeyName(string id){
		
		for(int i = 0 ; i < Array.Length ; i ++)
			if(Array[i][0] == id) return Array[i];
		
		return null;
	}

	public string GetString (string ID_Value, int num) {
		
		int key_num = GetIndexForKey(0, ID_Value);
		if (key_num < 0) {
			Debug.Log ("ID_Value is not Found : " + ID_Value);
			return string.Empty;
		}
		// The row is found by its first field, and field num of that row is returned.
		string Target_Value = Array[key_num][num];

		return Target_Value;
	}
	
	/// <summary>
	/// Finds the column headed "ID", then the row whose field in that column equals ID_Value, then
	/// the column headed Target_Name. With header "ID,Text" and row "A1,Hello", the call ("A1",
	/// "Text") gives "Hello". Any miss logs and returns an empty string.
	/// </summary>
	public string GetString (string ID_Value, string Target_Name) {
		
		//Check KeyName
		int key_num = GetIndex (KeyName);
		if (key_num < 0) {
			Debug.Log ("KeyName is Error");
			return string.Empty;
		}
		
		//Check ID
		int ID_num = GetIndexForKey (key_num, ID_Value);
		if (ID_num < 0) {
			Debug.Log ("ID_Value is not Found");
			return string.Empty;
		}
		
		//Check Target_Name
		int Target_num = GetIndex (Target_Name);
		if (Target_num < 0) {
			Debug.Log ("Target_Name is not Found");
			return string.Empty;
		}
		if(Array[ID_num].Length <= Target_num) {
			Debug.Log ("Target_Value is not Found");
			return string.Empty;
		}
		string Target_Value = Array[ID_num] [Target_num];

		return Target_Value;
	}	
}
