/*
 * Types dialogue text out one character at a time in Update. SetData resets the style and cursor
 * and enters SHOW. Each step reads any @ codes at the cursor, which set color, size, a time digit
 * or a line break, then appends the next character wrapped in rich-text tags. A click while typing
 * turns on skip, which drains up to about 500 characters per frame, and the state returns to START
 * when the text runs out.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShowText : MonoBehaviour {

		public int Text_Size1 = 20;
		public int Text_Size2 = 30;

		public enum STATE{
				START,
				SHOW,
		};
		public Text tText;
		public RawImage iName;
		public Text tName;

		string sColor = "w";
		string sSize = "x";
		int iCount;
		int iState;
		string sData;


		/// <summary>
		/// Frames left until the next character; Reset fills it from GetTextSpeed and later steps
		/// from GetTextSpeedCDN.
		/// </summary>
		int iCDN;
		bool bSkip;
		string sTime;
		void Start () {

		}

		public static string processText(string sText){
				int a = 0;
				string show_text = sText;
				while (show_text.Contains("@")) {	
						a = a + 1;
						if (a > 1000) {
								break;
						}
						if (show_text.Contains ("@n")) {
								show_text = show_text.Replace ("@n", "\n");
						} else {
								int index = show_text.IndexOf ("@");							
								string sCode = show_text.Substring (index, 2);								
								show_text = show_text.Replace (sCode, string.Empty);
						}

				}
				return show_text;
		}

		void Update () {

				switch(iState)
				{	
				case (int)ShowText.STATE.SHOW:

						// Without skip the loop exits after one countdown tick, so at most one
						// character is added per frame.
						int ShowText_for_protect = 0;
						for(;;){
							
								iCDN --;
								if(iCDN <= 0){
										// While skipping, the countdown is not refilled, so it
										// stays at or below zero and every pass emits a character.
										if(!bSkip){
												iCDN = GlobalSetting.core.GetTextSpeedCDN();
										}	
										int while_protect = 0;
										// Each code is two characters; up to six codes in a row
										// are read per step, and if another still follows, no
										// character is added this step.
										while(string.Compare(getData (iCount),"@")==0) // 判斷有沒有特殊字元
										{
												switch(sData[iCount + 1].ToString())
												{
												case "0":
												case "1":
												case "2":
												case "3":
												case "4":
												case "5":
														sTime = sData[iCount + 1].ToString();
														break;
	
												case "r":
														sColor = sData[iCount + 1].ToString();
														break;
												case "g":
														sColor = sData[iCount + 1].ToString();
														break;
												case "b":
														sColor = sData[iCount + 1].ToString();
														break;
												case "w":
														sColor = sData[iCount + 1].ToString();
														break;
												case "o":
														sColor = sData[iCount + 1].ToString();
														break;				
												case "x":
														sSize = sData[iCount + 1].ToString();
														break;
												case "y":
														sSize = sData[iCount + 1].ToString();
														break;
												case "z":
														sSize = sData[iCount + 1].ToString();
														break;
												case "n":
														tText.text += "\n";
														break;
												default:
														Debug.LogError ("*****ShowText key Set unknow command!!! :" + sData [iCount + 1].ToString ());
														break;
												}
												iCount = iCount + 2;

												//	protect
												while_protect += 1;
												if (while_protect > 5) {		
														Debug.LogError ("*****ShowText whileloop error!!! protect2:" + while_protect);					
														break;
												}

												if (iCount >= sData.Length) {		
														break;
												}
										}
										// 判斷有沒有特殊字元結束

										if(string.Compare(getData (iCount),"@")!=0){
												// Text that ends with a code is done here too.
												if(iCount >= sData.Length) {
														iState = (int)ShowText.STATE.START;
														break;
												}

												string addStr = sData[iCount].ToString();
												// An empty speaker name means narration, which gets
												// the configured self color; a color code then wraps
												// an outer tag around it.
												if(tName.text.Length<1){
												addStr = "<color=" + GlobalSetting.Config.CHAR_SELF_DSP_TEXT_COLOR + ">"+addStr+"</color>";
												}

												if(sColor!="w"){
														switch(sColor){
														case "r":
																addStr = "<color=red>"+addStr+"</color>";
																break;
														case "g":
																addStr = "<color=#00aa00ff>"+addStr+"</color>";
																break;
														case "b":
																addStr = "<color=blue>"+addStr+"</color>";
																break;
														case "h":  
																addStr = "<color=" + GlobalSetting.Config.CHAR_SELF_DSP_TEXT_COLOR + ">"+addStr+"</color>";
																break;
														case "o":
																addStr = "<color=#ffa500ff>"+addStr+"</color>";
																break;
														default:

																break;
														}
												}

												// Size codes: y uses Text_Size1 and z uses
												// Text_Size2, applied outside any color tags.
												if(sSize!="x")
												{

														switch(sSize){
														case "y":
																addStr = "<size="+Text_Size1+">"+addStr+"</size>";
																break;
														case "z":
																addStr = "<size="+Text_Size2+">"+addStr+"</size>";
																break;
														default:

																break;
														}
												}

												tText.text += addStr;		
												iCount += 1;

										}

								}
								//	protect
								if (iCount >= sData.Length) {
										// Ending here also covers text whose last characters were
										// codes.
										iState = (int)ShowText.STATE.START;
										break;
								}
								if(bSkip)
								{
										ShowText_for_protect += 1;
										// Caps a skipped drain at about 500 characters per frame;
										// the rest follows on later frames.
										if(ShowText_for_protect > 500){
												break;
										}
								}
								if(!bSkip)
								{
										break;
								}
								//	protect
						}
						break;
				}
		}

		/// <summary>
		/// Returns an empty string past the end, so the @ checks see no code there.
		/// </summary>
		string getData(int idx){
				string str = string.Empty;
				if(idx < sData.Length){
						str = sData[idx].ToString();

				}
				return str;	
		}

		/// <summary>
		/// A click during SHOW only turns on skip and reports false; once typing is done it reports
		/// true.
		/// </summary>
		public bool GetClick(){
				switch(iState)
				{

				case (int)ShowText.STATE.SHOW:
						bSkip = true;
						return false;
				}
				return true;
		}

		/// <summary>
		/// An empty or single-space name hides the name plate and clears tName, which Update treats
		/// as narration.
		/// </summary>
		public void SetCharaName(string name){
				switch(name){
				case "":
				case " ":
						iName.gameObject.SetActive(false);
						tName.text = String.Empty;
						break;
				default:
						iName.gameObject.SetActive(true);
						tName.text = name;
						break;
				}
		}

		public void Skip(){
				bSkip = true;
		}

		public void SetVisible(bool vis){
				tText.enabled = vis;             
		}

		public void SetText(string str){				
				tText.text = str;
		}

		/// <summary>
		/// Reset runs before sData is replaced, so the new text starts with default style and an
		/// empty box.
		/// </summary>
		public void SetData(string str){

				Reset ();
				sData = str;
				iState = (int)ShowText.STATE.SHOW;
		}

		private void Reset(){
				tText.text = string.Empty;
				sColor = "w";
				sTime = "0";
				sSize = "x";
				iCount = 0;
				iCDN = GlobalSetting.core.GetTextSpeed ();		
				bSkip = false;
		}

		public void FadeIn() {
		}
		public void updateFadeIn(float val) {
				Color temp = GetComponent<RawImage>().color;
				temp.a = val;
				GetComponent<RawImage>().color = temp;
		}

		public void FadeOut() {

		}

}
