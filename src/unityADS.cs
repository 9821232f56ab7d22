/*
 * Wraps Unity Ads behind static calls for two placements, "video" and "rewardedVideo". Each show
 * call first checks that the SDK is initialized and the placement is ready; if not, it fires the
 * matching OnNoReady callback and returns without showing anything. Otherwise both placements
 * report through HandleShowResult, which logs the result and fires OnFinished, OnSkipped or
 * OnFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// https://docs.unity3d.com/ScriptReference/Advertisements.Advertisement.html
/// </summary>
public class unityADS {
    /// <summary>
    /// Single static callbacks set by callers. They are shared by both placements, so a handler
    /// cannot tell which placement finished.
    /// </summary>
    public static Action OnFinished = null;
    public static Action OnSkipped = null;
    public static Action OnFailed = null;
    public static Action OnNoReadyVideo = null;
    public static Action OnNoReadyRewardVideo = null;
    
    /// <summary>
    /// Private constructor: only the static members are meant to be used.
    /// </summary>
    private unityADS() {
    }
    
    public static bool isInitialized() {
        return Advertisement.isInitialized;
    }

    public static bool isReadyVideo() {
        return (Advertisement.isInitialized && Advertisement.IsReady("video"));
    }

    public static bool isReadyRewardVideo() {
        return (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"));
    }

    public static void showAD() {
        if (isReadyVideo() == false) {
            if (OnNoReadyVideo != null) {
                OnNoReadyVideo();
            }
            return;
        } // if

        ShowOptions options = new ShowOptions ();
        options.resultCallback = HandleShowResult;
            
        Advertisement.Show("video", options);
    }

    public static void showRewardedAD() {
        if (isReadyRewardVideo() == false) {
            if (OnNoReadyRewardVideo != null) {
                OnNoReadyRewardVideo();
            }
            return;
        } // if
        
        ShowOptions options = new ShowOptions ();
        options.resultCallback = HandleShowResult;
        
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// A result whose callback is null is skipped without error.
    /// </summary>
    static void HandleShowResult (ShowResult result) {
        GlobalSetting.core.Print("LoadingAD  HandleShowResult  .........result : " + result.ToString());
        switch (result)
        {
        case ShowResult.Finished:
            if (OnFinished != null) {
                OnFinished();
            }
            break;
        case ShowResult.Skipped:
            if (OnSkipped != null) {
                OnSkipped();
            }
            break;
        case ShowResult.Failed:
            if (OnFailed != null) {
                OnFailed();
            }
            break;
        }
    } // function
    
} // class unityADS
