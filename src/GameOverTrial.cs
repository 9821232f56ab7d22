/*
 * Drives the trial ending screen. Start loads a sprite from Pic/Ending into DownAppImg when one is
 * assigned, turns on the title-buttons flag in GlobalSetting and switches to the ending music. The
 * rest are button handlers that open links held in GlobalSetting, load scene 0, quit the
 * application or hand off to unityADS for an ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverTrial : MonoBehaviour {
    AudioSource aMU;
    public UnityEngine.UI.Image DownAppImg;

    void Start () {
        string tPath = "Pic/Ending/googleplay";
        if (DownAppImg)
        {
            DownAppImg.sprite = ResourceTool.ImgPrefab.loadSprite(tPath);
        }
        GlobalSetting.core.isShowTitleAllBtn = true;
        
        GlobalSetting.core.aAudio.StopMU();
        GlobalSetting.core.aAudio.PlayMU("Memory");
    }
    
    void Update () {
	
	}

    public void BtnFBClick()
    {
        Application.OpenURL(GlobalSetting.URL_FB);
    }

    public void BtnWEIBOClick()
    {
        Application.OpenURL(GlobalSetting.URL_WEIBO);
    }

    public void BtnTitleClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        GlobalSetting.core.Print("########BtnTitleClick --------------------------------------------------------------------");
    }
    
    public void BtnCloseAppClick()
    {
        Application.Quit();
    }
    
    public void BtnClickAD()
    {
        unityADS.showAD();
    }

    /// <summary>
    /// [GameOver 首頁連結專用]跳到下載完整版頁面
    /// </summary>
    public void GotoDownloadReleaseButtonClick() { // GotoDownloadRelease
        Application.OpenURL(GlobalSetting.ReleaseURL);
    }

    /// <summary>
    /// [GameOver 首頁連結專用]跳到回到主選單
    /// </summary>
    public void GotoTitleMenuButtonClick() { //GotoTitleMenu
        // Loads the same scene 0 as BtnTitleClick, without the debug print.
        SceneManager.LoadScene(0);
    }
    
    /// <summary>
    /// [GameOver 首頁連結專用]結束遊戲
    /// </summary>
    public void GameOverBtnClick() {
        // Does the same as BtnCloseAppClick.
        Application.Quit();
    }

    public void ShowAD() {
        unityADS.showRewardedAD();
    }
}
