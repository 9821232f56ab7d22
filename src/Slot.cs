/*
 * Cycling digit picker: iNum runs from 0 to iMax - 1 and shows sprite Picture + iNum, wrapping at
 * both ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Slot : MonoBehaviour {

		public Image iNumber;
		public int iMax;
		public string Picture;
		public int iNum;

		void Start () {
				// With iMax 10, a roll of 9 gives (9 + 1) % 10 = 0.
				iNum = (UnityEngine.Random.Range(0,iMax)+1) % iMax;
				iNumber.overrideSprite = ResourceTool.ImgPrefab.loadSprite(Picture + iNum);
		}

		void Update () {

		}

		public void ClickUp(){
				iNum = (iNum + 1) % iMax;
				iNumber.overrideSprite = ResourceTool.ImgPrefab.loadSprite(Picture + iNum);
		}

		public void ClickDown(){
				// Adding iMax keeps the value non-negative: 0 steps down to 9 when iMax is 10.
				iNum = (iNum + iMax -1) % iMax;
				iNumber.overrideSprite = ResourceTool.ImgPrefab.loadSprite(Picture + iNum);
		}

		public int GetNum(){
				return iNum;
		}
}
