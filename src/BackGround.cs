/*
 * Shows a background sprite on iBg, loaded either by resource path or by room and sub-room
 * numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;     // List

public class BackGround : MonoBehaviour {
	public Image iBg;

	public void SetPic(string filename) {
		iBg.sprite = ResourceTool.ImgPrefab.loadSprite(filename);
	}

	public void SetPic(int id,int num) {
		// For example, id 3 and num 1 give "Pic/BG/BG_03_01".
		string sName = "Pic/BG/BG_"+ id.ToString("00") + "_" + num.ToString("00");
		
		iBg.sprite = ResourceTool.ImgPrefab.loadSprite(sName);
	}
}
