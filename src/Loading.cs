/*
 * Loading screen that marks the game as loading, shows a random background and a random character
 * with that character's name and history, then fades the whole group in over one second.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

		public RawImage iBG;
		public RawImage iChara;
		public Text tName;
		public Text tHistory;

		public CanvasGroup cGroup;

		string[] s = {"BG","BG_01_00","BG_02_00","BG","BG_03_00","BG_04_00","BG","BG_05_00","BG_06_00","BG_07_00","BG","BG_08_00"};
		string[] sChar = {"1","2","3","5","7"};
		int iRandom = 1;

		void Start () {
				GlobalSetting.core.isLoading = true;
				Init ();
		}

		void Init(){

				iRandom = s.Length;
		// Random.value can return exactly 1, so with 12 entries the index can reach 12; the check
		// below clamps it to 11.
		int iRan = (int)(UnityEngine.Random.value * iRandom);
		if (iRan >= s.Length) {
			iRan = s.Length - 1;
		}
		iBG.texture = Resources.Load ("Pic/BG/" + s [iRan]) as Texture;

				int iChara_ID = 1;

				iRandom = UnityEngine.Random.Range(0, sChar.Length);
				iChara_ID = int.Parse(sChar[iRandom]);
				Debug.Log(" Loadin ( 48 ) ,    iRandom = "+ iRandom+ "    , id = "+ iChara_ID);
				iChara.texture = Resources.Load("Pic/Chara/"+iChara_ID) as Texture;

				tName.text = GT.GetText("TextFile/Text/Chara",iChara_ID.ToString(),1);
				tHistory.text = GT.GetText("TextFile/Text/Chara",iChara_ID.ToString(),2);

				LeanTween.value(gameObject,UpdateFadeIn,0f,1f,1f).setEase(LeanTweenType.easeOutCubic);
		}

		public void UpdateFadeIn(float val) {
				cGroup.alpha = val;
		}
}
