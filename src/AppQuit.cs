/*
 * Handles the buttons of an in-game dialog: opening two external app links, quitting, returning to
 * the title screen, closing itself, and starting a rewarded ad. Both closing paths clear the
 * shared wait-popup flag on GlobalSetting.core and then destroy this dialog's GameObject. ShowAD
 * attaches logging handlers to the unityADS events before requesting the ad, and OnDestroy
 * detaches them when the dialog goes away.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppQuit : MonoBehaviour {
    string sCurMU;
	// Use this for initialization
	void Start () {
        sCurMU = GlobalSetting.core.aAudio.sCurMU;
    }
	
	void Update () {

    }

    public void BtnFBClick()
    {
        Application.OpenURL("fb://page/100000000000001");
    }

    public void BtnWEIBOClick()
    {
        Application.OpenURL("sinaweibo://userinfo?uid=1000000001");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void GotoMainTitle()
    {
        // The flag is cleared here and in ReturnGame, the two paths that destroy this dialog.
        GlobalSetting.core.isShowApplicationWaitPopUp = false;
        // iRePlay is raised only from 0 to 1; any other value is left unchanged. The user data is
        // saved after this change, so the save includes it.
        if (GlobalSetting.core.iRePlay == 0)
        {
            GlobalSetting.core.iRePlay++;
        }
        GlobalSetting.core.SaveUserData();
        GlobalSetting.core.ReGotoGoTitle();
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        Destroy(gameObject);
    }

    public void ReturnGame()
    {
        GlobalSetting.core.isShowApplicationWaitPopUp = false;
        Destroy(gameObject);
    }

    void OnFinished()
    {
        Debug.Log(" ADS : OnFinished ");

    }

    void OnSkipped()
    {
        Debug.Log(" ADS : OnSkipped ");

    }

    void OnFailed()
    {
        Debug.Log(" ADS : OnFailed ");

    }

    void OnNoReadyVideo()
    {
        Debug.Log(" ADS : OnNoReadyVideo ");

    }

    void OnNoReadyRewardVideo()
    {
        Debug.Log(" ADS : OnNoReadyRewardVideo ");

    }

    /// <summary>
    /// Adds the handlers, once for this dialog however often ShowAD runs; OnDestroy takes them off.
    /// </summary>
    void initUnityADS()
    {
        // Removing a handler that was never added leaves a C# delegate unchanged, so this call
        // does nothing on the first run.
        OnDestroy();
        unityADS.OnFinished += OnFinished;
        unityADS.OnSkipped += OnSkipped;
        unityADS.OnFailed += OnFailed;
        unityADS.OnNoReadyVideo += OnNoReadyVideo;
        unityADS.OnNoReadyRewardVideo += OnNoReadyRewardVideo;

        Debug.Log("initUnityADS  unityADS.OnFinished  ==>  " + unityADS.OnFinished);
        Debug.Log("initUnityADS  unityADS.OnFinished  ==>  " + unityADS.OnSkipped);
        Debug.Log("initUnityADS  unityADS.OnFinished  ==>  " + unityADS.OnFailed);
        Debug.Log("initUnityADS  unityADS.OnFinished  ==>  " + unityADS.OnNoReadyVideo);
        Debug.Log("initUnityADS  unityADS.OnFinished  ==>  " + unityADS.OnNoReadyRewardVideo);
    }

    void OnDestroy()
    {
        unityADS.OnFinished -= OnFinished;
        unityADS.OnSkipped -= OnSkipped;
        unityADS.OnFailed -= OnFailed;
        unityADS.OnNoReadyVideo -= OnNoReadyVideo;
        unityADS.OnNoReadyRewardVideo -= OnNoReadyRewardVideo;
    }

    // 播放獎勵廣告
    public void ShowAD()
    {
        // The LoadingAD counter is reset to 0 before the handlers are attached and the ad is
        // requested.
        LoadingAD.iLoadingADAndShowAD = 0;
        GlobalSetting.core.Print(" LoadingAD   showAD ..................... ");
        initUnityADS();
        unityADS.showRewardedAD();

    }

}
