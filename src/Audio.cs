/*
 * Plays background music through the AudioSource on this GameObject and plays each sound effect on
 * its own temporary GameObject, loading clips from Resources under Audio/MU and Audio/SE. The bMU
 * and bSE flags are checked only when a sound is played, so changing them affects later calls
 * only. aMU is fetched in Start, so the music methods need Start to have run first.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
    public bool bMU = true;
    public bool bSE = true;
    AudioSource aMU;

    public string[] BGMList = new string[] { "Title" , "Sinario", "Seek" , "Memory","huan" };
    public string[] SEList = new string[] { "1", "2", "5" , "6", "7" , "8", "9", "10", "11" , "12", "13", "14" , "15", "16", "17" , "18" };
    public string sCurMU;
    // Use this for initialization
    void Start()
    {
        aMU = GetComponent<AudioSource>();
    }

    void Updata()
    {
    }

    public bool isPlaying()
    {
        return aMU.isPlaying;
    }

    public void PlayMU(string id)
    {
        // The id is stored before the mute check, so sCurMU names the requested track even when
        // nothing plays.
        sCurMU = id;
        if (!bMU) {
            GlobalSetting.core.Print("Audio => Select Music But Mute");
            return;
        }
        aMU.clip = Resources.Load("Audio/MU/" + id) as AudioClip;
        PlayMU();
    }

    public void FadeIn(string id , float time)
    {
        // With music playing, the volume tweens from the configured maximum to 0 over time, then
        // the clip is swapped and tweened back up; for example, time 1 gives 2 seconds in total.
        // Otherwise the new track starts at once and only fades in.
        if (aMU.isPlaying)
        {
            LeanTween.value(gameObject, updateFade, GlobalSetting.Config.AudioMaxVelume, 0.0f, time).setEase(LeanTweenType.linear).setOnComplete(() =>
            {
                PlayMU(id);
                LeanTween.value(gameObject, updateFade, 0.0f, GlobalSetting.Config.AudioMaxVelume, time).setEase(LeanTweenType.linear);
            });
        }
        else {
            PlayMU(id);
            LeanTween.value(gameObject, updateFade, 0.0f, GlobalSetting.Config.AudioMaxVelume, time).setEase(LeanTweenType.linear);
        }
    }
    public void updateFade(float val)
    {
        aMU.volume = val;
    }

    public void PlayMU()
    {
        aMU.Play();
    }

    public void StopMU()
    {
        aMU.Stop();
    }

    public void PauseMU()
    {
        aMU.Pause();
    }

    public void PlaySE(string id, float time = 1f)
    {
        //============= SE音效=================
        if (!bSE) {
            GlobalSetting.core.Print("Audio => Select SE But Mute");
            return;
        }


        string sFileName = "Audio/SE/" + id;

        //將音效作成可以直接drop
        GameObject tmpSE = new GameObject();
        tmpSE.name = "AudioPlaySE";
        tmpSE.AddComponent<AudioSource>();

        //play se clip
        tmpSE.GetComponent<AudioSource>().clip = Resources.Load(sFileName) as AudioClip;
        tmpSE.GetComponent<AudioSource>().Play();

        // The temporary object is destroyed after time seconds, so a clip longer than that is cut
        // off.
        GameObject.Destroy(tmpSE, time);
    }
}
