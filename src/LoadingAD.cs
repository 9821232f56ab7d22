/*
 * Loading screen that also decides whether to show an advertisement. After picking a random
 * background and character, it opens one of three panels: a plain loading panel, an ad panel that
 * waits, or a notice panel that starts a rewarded ad after a configured delay. The choice uses a
 * test-mode override, a first-load flag, an account check and a static count of loads since the
 * last ad. Showing an ad ends in returnToGame, which sets the controller's DelLoading and the
 * shared close flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LoadingAD : MonoBehaviour {

		/// <summary>
		/// Static, so it keeps counting across loading screens; it grows in RunADToShowCheck and
		/// drops to 0 whenever showAD or showRewardedAD runs.
		/// </summary>
		static public int iLoadingADAndShowAD = 0;
		public Image iBG;
		public Image iChara;

		public CanvasGroup cGroup;

		public Text tName;
		public Text tHistory;

		public Text tTextShowADReward;

		public GameObject AdPanel;
		public GameObject LoadingPanel;
		public GameObject AdWillShowPanel;

		string[] sChar = {"1","3","5","7"};
		string[] sBG = {"BG_Hall","BG_01_00","BG_02_01","BG_03_00","BG_04_00","BG_05_00","BG_06_00","BG_Corridor01","BG_LIBRARY2F_01","BG_Memory01"};
		int iRandom = 1;

		void Start () {
				Init ();
				GlobalSetting.core.Print(" LoadingAD   ...................... , RoomID( "+GlobalSetting.core.GD.RoomID +" ) , SubRoomID( "+GlobalSetting.core.GD.SubRoomID +" ) , RoomST( "+GlobalSetting.core.GD.RoomST+" ) ,   isLoading : "+GlobalSetting.core.isLoading+" ,  isCloseADLoading : "+GlobalSetting.core.isCloseADLoading+" ,  isShowAd : "+GlobalSetting.core.isShowAd+" ,  iLoadingADAndShowAD : "+iLoadingADAndShowAD);
		}

		/// <summary>
		/// Counts this load when an ad is due and reports true once the count reaches
		/// AD_NEED_RUN_AFFER_SKIP_TIMES. With a threshold of 3 and a count of 0, the next two
		/// ad-due loads return false and the third returns true.
		/// </summary>
		bool RunADToShowCheck(){
				bool isLoadingADRunTimeEnough = true;
				if(GlobalSetting.core.isShowAd){
						iLoadingADAndShowAD += 1;
				}
				if(iLoadingADAndShowAD < GlobalSetting.core.AD_NEED_RUN_AFFER_SKIP_TIMES ){
						isLoadingADRunTimeEnough = false;
				}
				return isLoadingADRunTimeEnough;
		}

		void Init(){
				// BG
				iRandom = sBG.Length;
				// Random.value can be exactly 1, giving an index equal to the length, so it is
				// clamped to the last entry.
				int iRan = (int)(UnityEngine.Random.value * iRandom);
				if (iRan >= sBG.Length) {
						iRan = sBG.Length - 1;
				}
				iBG.sprite = ResourceTool.ImgPrefab.loadSprite("Pic/BG/"+sBG[iRan]);

				// Chara
				int iChara_ID = 1;
				iRandom = UnityEngine.Random.Range(0, sChar.Length);
				iChara_ID = int.Parse(sChar[iRandom]);
				iChara.sprite = ResourceTool.ImgPrefab.loadSprite("Pic/Chara/"+iChara_ID);

				// Text
				tName.text = GT.GetText("TextFile/Text/Chara",iChara_ID.ToString(),1);
				tHistory.text = GT.GetText("TextFile/Text/Chara",iChara_ID.ToString(),2);

				// Show
				GlobalSetting.core.isLoading = true;
				GlobalSetting.core.isCloseADLoading = false;
				switch (GlobalSetting.core.TestLoadingAD) {
				case TestLoadingADMode.test_no_ad:
						load_normal ();
						break;
				case TestLoadingADMode.test_skip_ad:
						load_ad ();
						break;
				case TestLoadingADMode.test_none_skip_ad:
						load_none_skip_ad ();
						break;
				case TestLoadingADMode.none:
						//isFirstLoadinfAD :	first time be false after prosser
						if(GlobalSetting.core.isFirstLoadinfAD){
								GlobalSetting.core.isShowAd = false;
								GlobalSetting.core.isFirstLoadinfAD = false;
								GlobalSetting.core.isCloseADLoading = true;
						}else{
								GlobalSetting.core.isShowAd = true;
								GlobalSetting.core.isCloseADLoading = false;

						}

						// Checks run in order: an account pass wins, then a reached counter forces
						// the non-skippable ad, then a due ad opens the ad panel. RunADToShowCheck
						// runs, and so counts, only when the account check fails.
						if(GlobalSetting.core.account.isPassShowADS()){
											load_normal();
						}else if(RunADToShowCheck()){  
								load_none_skip_ad();
						}else if(GlobalSetting.core.isShowAd){        																		
								load_ad();
						}else{
								load_normal();
						}
						break;
				}
		}

		public void close_loading(){
				LeanTween.value(gameObject,UpdateFadeIn,0f,1f,1f).setEase(LeanTweenType.easeOutCubic);
		}

		/// <summary>
		/// Plain loading panel with a faster half-second fade; it sets the shared close flag
		/// directly, unlike the ad paths.
		/// </summary>
		private void load_normal(){					
				AdWillShowPanel.SetActive(false);
				AdPanel.SetActive(false);
				LoadingPanel.SetActive(true);

				LeanTween.value(gameObject,UpdateFadeIn,0f,1f,0.5f).setEase(LeanTweenType.easeOutCubic);

				GlobalSetting.core.isCloseADLoading = true;
		}

		/// <summary>
		/// Opens the ad panel and leaves isCloseADLoading false, so the screen stays until showAD
		/// or returnToGame runs.
		/// </summary>
		private void load_ad(){
				AdWillShowPanel.SetActive(false);
				AdPanel.SetActive(true);
				LoadingPanel.SetActive(false);

				LeanTween.value(gameObject,UpdateFadeIn,0f,1f,1f).setEase(LeanTweenType.easeOutCubic);
		}

		/// <summary>
		/// Opens the notice panel, then after AD_NEED_SHOW_WAIT_SECONDS starts the rewarded ad
		/// through the coroutine below.
		/// </summary>
		private void load_none_skip_ad(){
				tTextShowADReward.text = "休息一下\n廣告後請繼續";
				AdPanel.SetActive(false);
				LoadingPanel.SetActive(false);
				AdWillShowPanel.SetActive(true);
				LeanTween.value(gameObject,UpdateFadeIn,0f,1f,1f).setEase(LeanTweenType.easeOutCubic);
				// wait n seconds
				StartCoroutine(ShowADWaitForSeconds(GlobalSetting.core.AD_NEED_SHOW_WAIT_SECONDS));
		}
		IEnumerator ShowADWaitForSeconds(int iWaitSecs)
		{
				GlobalSetting.core.Print("now time : "+Time.time);	
				yield return new WaitForSeconds(iWaitSecs);
				GlobalSetting.core.Print("now time : "+Time.time);	
				this.showRewardedAD(); 
		}

		void Update () {

		}

		/// <summary>
		/// Sets the controller's DelLoading and the shared close flag; the cast requires the
		/// controller to be a GameCtrl.
		/// </summary>
		public void returnToGame(){

				GlobalSetting.core.Print(" LoadingAD   returnToGame ..................... ");

				GameCtrl gc = (GameCtrl)GlobalSetting.core.GetController();
				gc.DelLoading = true;				
				GlobalSetting.core.isCloseADLoading = true;
		}

		void OnFinished() {
				Debug.Log(" ADS : OnFinished ");
		}
		void OnSkipped() {
				Debug.Log(" ADS : OnSkipped ");
		}
		void OnFailed() {
				Debug.Log(" ADS : OnFailed ");
		}
		void OnNoReadyVideo() {				
				Debug.Log(" ADS : OnNoReadyVideo ");
		}
		void OnNoReadyRewardVideo() {
				Debug.Log(" ADS : OnNoReadyRewardVideo ");
		}

		/// <summary>
		/// Each call adds the five handlers again, so after several ads each log line runs once per
		/// call.
		/// </summary>
		void initUnityADS(){
				unityADS.OnFinished += OnFinished;
				unityADS.OnSkipped += OnSkipped;
				unityADS.OnFailed += OnFailed;
				unityADS.OnNoReadyVideo += OnNoReadyVideo;
				unityADS.OnNoReadyRewardVideo += OnNoReadyRewardVideo;

				Debug.Log("initUnityADS  unityADS.OnFinished  ==>  "+unityADS.OnFinished );
				Debug.Log("initUnityADS  unityADS.OnFinished  ==>  "+unityADS.OnSkipped );
				Debug.Log("initUnityADS  unityADS.OnFinished  ==>  "+unityADS.OnFailed );
				Debug.Log("initUnityADS  unityADS.OnFinished  ==>  "+unityADS.OnNoReadyVideo );
				Debug.Log("initUnityADS  unityADS.OnFinished  ==>  "+unityADS.OnNoReadyRewardVideo );
		}

		/// <summary>
		/// Resets the counter, then plays the video only if it is ready; either way it ends with
		/// returnToGame, so a missing ad does not hold the loading screen.
		/// </summary>
		public void showAD(){
				iLoadingADAndShowAD = 0;
				GlobalSetting.core.Print(" LoadingAD   showAD ..................... ");
				if(unityADS.isReadyVideo()){
						initUnityADS ();
						unityADS.showAD ();
						LoadingPanel.SetActive(true);
						AdPanel.SetActive(false);
						AdWillShowPanel.SetActive(false);
						GlobalSetting.core.isShowAd = false;
				}

				this.returnToGame();
		}

		/// <summary>
		/// Same flow as showAD for the rewarded video: counter reset, playback and thank-you text
		/// only when ready, and returnToGame in every case.
		/// </summary>
		public void showRewardedAD(){
				iLoadingADAndShowAD = 0;
				GlobalSetting.core.Print(" LoadingAD   showRewardedAD .....................    ,  isShowAd ........."+GlobalSetting.core.isShowAd);
				if(unityADS.isReadyRewardVideo()){
						initUnityADS();
		  				unityADS.showRewardedAD ();		
						tTextShowADReward.text = "謝謝觀看\n<color=red><<古董旅店>></color>感謝你";					
						GlobalSetting.core.Print("showRewardedAD  Advertisement Show.........");				
						GlobalSetting.core.isShowAd = false;
				}

				this.returnToGame();
		}

		/// <summary>
		/// Every ShowResult ends in returnToGame; the switch cases take no action.
		/// </summary>
		private void HandleShowResult(ShowResult result) {
				GlobalSetting.core.Print("LoadingAD  HandleShowResult  .........result : "+result);
				switch (result) {
				case ShowResult.Finished:
						break;
				case ShowResult.Skipped:						
				case ShowResult.Failed:						
						break;						
				}

				this.returnToGame();
		}

		public void UpdateFadeIn(float val) {
				cGroup.alpha = val;
		}
}
