/*
 * Dialogue box wrapper that forwards text, speaker name, skip and click calls to its ShowText and
 * toggles its own background.
 */
using UnityEngine;

using UnityEngine.UI;


public class TalkBoard : MonoBehaviour {

		public ShowText cText;
		public RawImage iImg;

		public void Start () {

		}

		public void Skip(){
				cText.Skip();
		}

		public void Reset(){
				SetData(string.Empty);
				SetCharaName(" ");
		}

		public void SetCharaName(string str){
				cText.SetCharaName(str);			
		}

		public void SetData(string str){
				cText.SetData(str);
		}

		/// <summary>
		/// Hiding also clears the speaker name and zeroes the background group's alpha; showing
		/// leaves that alpha as it is.
		/// </summary>
		public void SetVisible(bool vis){
				iImg.enabled = vis;
				cText.SetVisible(vis);
				if(!vis){
						cText.SetCharaName(" ");
						iImg.gameObject.GetComponent<CanvasGroup>().alpha =0;
				}
		}

		public bool GetClick(){
				return cText.GetClick();
		}
}
