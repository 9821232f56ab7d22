/*
 * Runs the ending as a timed slideshow. Start switches to the ending music, hides every step and
 * fades in the first, and Update advances one step each fCD seconds. Each advance hides the step
 * shown before, fades in the next through a LeanTween value tween that writes the shared
 * curCanvasGroup's alpha, and restarts the timer. After the last step the counter passes the array
 * end, so the final step stays visible. The buttons open a link, return to the first scene, quit
 * or show an ad.
 */
using UnityEngine;
/// <summary>
/// 
/// GameOver
/// 
/// </summary>
public class GameOver : MonoBehaviour
{
    AudioSource aMU;
    
    public GameObject[] EndSteps;
    public GameObject LastEndStep;

    public GameObject CurdStep;
    CanvasGroup curCanvasGroup;

    int iidx;

    float fCD = 2f;
    float SaveTime;//儲存時間

    void Start()
    {
        GlobalSetting.core.aAudio.StopMU();
        GlobalSetting.core.aAudio.PlayMU("Memory");

        iidx = 0;
        for (int i = 0; i < EndSteps.Length; i++){
            EndSteps[i].SetActive(false);
        }

        GlobalSetting.core.Print("GameOver : EndSteps.Length = " + EndSteps.Length );
        CurdStep = EndSteps[iidx];
        LastEndStep = EndSteps[iidx];

        fadeIn();
        SetTime();
    }


    public void fadeIn() {
        curCanvasGroup = CurdStep.GetComponent<CanvasGroup>();
        GlobalSetting.core.Print("GameOver : curCanvasGroup = " + curCanvasGroup);
        curCanvasGroup.alpha = 0;
        CurdStep.SetActive(true);

        // The fade lasts fCD - 0.3, which is 1.7 seconds, so it ends before the next step replaces
        // curCanvasGroup.
        LeanTween.value(gameObject, UpdateFadeIn, 0, 1, fCD - 0.3f);

    }

    public void UpdateFadeIn(float val) {
        curCanvasGroup.alpha = val;
    }

    void Update()
    {
        if (EndSteps.Length <= 0) return;
        if (iidx >= EndSteps.Length) return;
        if (CompTime(fCD))
        {
            iidx++;
            GlobalSetting.core.Print("GameOver (Update): iidx = " + iidx + " , " );
            if (iidx < EndSteps.Length)
            {
                if (LastEndStep)
                {
                    LastEndStep.SetActive(false);
                }
                CurdStep = EndSteps[iidx];
                fadeIn();

                LastEndStep = EndSteps[iidx];
                SetTime();
            }
        }
    }

    /// <summary>
    /// 紀錄時間
    /// </summary>
    public void SetTime()
    {
        SaveTime = Time.fixedTime;
    }

    /// <summary>
    /// 比較時間
    /// </summary>
    /// <param name="sec"></param>
    /// <returns></returns>
    public bool CompTime(float sec)
    {
        // Example: with SaveTime at 4.0, at a fixedTime of 6.0 the elapsed 2.0 meets fCD and the
        // slideshow advances.
        float fElapsed = Time.fixedTime - SaveTime;
        if (fElapsed >= sec)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public void BtnFBClick()
    {
        Application.OpenURL(GlobalSetting.URL_FB);
    }
    
    public void BtnTitleClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        GlobalSetting.core.Print ("########BtnTitleClick --------------------------------------------------------------------");
    }
    public void BtnCloseAppClick()
    {
        Application.Quit();
    }
    public void BtnClickAD()
    {
        unityADS.showAD();
    }

}
