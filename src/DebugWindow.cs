/*
 * Keeps a rolling on-screen log: SetData appends a line, drops the oldest once iMax lines are
 * held, and redraws the whole Text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;     // List

public class DebugWindow : MonoBehaviour {
	public Text tText;
	public int iMax = 10;
	private List<string> sData = new List<string>();

	void Start () {
	}
	
	void ShowData() {
		tText.text = string.Empty;
		
		if (sData.Count <= 0) {
			return;
		}
		
		for(int i = 0; i < sData.Count; i++) {
			tText.text += sData[i] + "\n";
		} // for
		
	} // function ShowData()

	public void SetData(string str) {
		// With iMax 10, the eleventh line evicts the first.
		if (sData.Count >= iMax) {
			sData.RemoveAt(0);
		}
		sData.Add(str);
		ShowData();
	}
}
