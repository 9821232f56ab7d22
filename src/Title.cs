/*
 * Drives the title screen: the background fades in, then the main button panel appears, and its
 * buttons lead to new game, continue, settings, quit or a hidden room picker. The panels gPanel,
 * gSetting, gReplayNewGame and gRoomChoice are switched with SetActive. Settings changes are
 * written to GlobalSetting.core and its audio object. Each settings knob is slid to an x position
 * that mirrors the current value: 125 for on or slow, 210 for off or normal, 300 for fast.
 * Starting or continuing a game is handed to GlobalSetting.core.StartGame, and most handlers end
 * with the same click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : Link_Base
{

    public RawImage iBG;

    public GameObject gPanel;
    public GameObject gSetting;
    public GameObject gReplayNewGame;

    public GameObject gRoomChoice;

    public GameObject gSetBTN1;
    public GameObject gSetBTN2;
    public GameObject gSetBTN3;

    public GameObject gNewGameBtn;
    public GameObject gContenuGameBtn;
    public Dropdown myDropdown;
    public Dropdown myDropdownSub;

    public Text oVersionText;

    public Text oDebugText;

    /// <summary>
    /// Tap counters for the hidden room picker. RoomChocie unlocks it once slots 1 and 2 each reach
    /// 20 taps and slot 3 reaches 2, in any order.
    /// </summary>
    private int iRoomChoiceClick1 = 0;
    private int iRoomChoiceClick2 = 0;
    private int iRoomChoiceClick3 = 0;
    /// <summary>
    /// Room ids offered in the picker. A dropdown index maps back to the id at the same position,
    /// so index 1 picks room 8.
    /// </summary>
    private int[] iRoomList = new int[] { 1, 8, 5, 4, 9, 10, 12, 2, 11, 13, 3, 14, 15, 16, 17, 18, 19, 23, 24, 20, 25, 26 };
    /// <summary>
    /// Sub-room ids for the second dropdown, mapped by index in the same way; index 7 yields 99.
    /// </summary>
    private int[] iSubRoomList = new int[] { 0, 1, 2, 3, 4, 5, 6, 99 };
    void Start()
    {
        
        // All panels start hidden. The fade tween below calls GameStart only when it completes, so
        // the main buttons stay hidden until the background is fully opaque.
        gPanel.SetActive(false);
        gSetting.SetActive(false);
        gReplayNewGame.SetActive(false);
        gRoomChoice.SetActive(false);
        // Buttons appear only after the background fade completes, in GameStart.
        LeanTween.value(gameObject, Alpha, 0f, 1.0f, GlobalSetting.Config.TitleSec).setOnComplete(GameStart);

        // The counters reset each time the title scene starts, so the hidden picker has to be
        // unlocked again.
        iRoomChoiceClick1 = 0;
        iRoomChoiceClick2 = 0;
        iRoomChoiceClick3 = 0;

        // The version label joins Application.version and the configured app version with an
        // underscore.
        string sVersionText = Application.version + "_" + GlobalSetting.Config.AhAppVersion;
        
        // Both text fields are optional in the scene; an unassigned one is simply skipped.
        if (oVersionText != null)
        {
            oVersionText.text = "版本~(" + sVersionText + ")";
        }

        if (oDebugText != null)
        {
            oDebugText.text = " persistentDataPath : " + Application.persistentDataPath +
                "\n dataPath : " + Application.dataPath +
                "\n isNewGame : " + GlobalSetting.core.isNewGame+"\n"+
                "\n account : " + GlobalSetting.core.account+"\n"+
                "\n account_Orders : " + GlobalSetting.core.account_Orders+"\n";
        }
    }

    /// <summary>
    /// Tween callback: receives the interpolated value from 0 to 1 and writes it into the
    /// background's alpha, leaving its RGB unchanged.
    /// </summary>
    private void Alpha(float aa)
    {
        Color c = iBG.color;
        c.a = aa;
        iBG.color = c;
        
    }

    public void OnRoomChocie()
    {
        // Dropdown values are indices. They are translated through the same arrays that RoomChocie
        // used to fill the options.
        int roomId = iRoomList[myDropdown.value];
        int subRoomID = iSubRoomList[myDropdownSub.value];
        GlobalSetting.core.StartGameWithChoiceRoom(roomId, subRoomID);        
    }

    /// <summary>
    /// Counts taps per hidden slot. An idx outside 1 to 3 changes no counter but still re-checks
    /// the unlock condition.
    /// </summary>
    public void RoomChocie(int idx)
    {
        if (idx == 1)
        {
            iRoomChoiceClick1++;
        }

        if (idx == 2)
        {
            iRoomChoiceClick2++;
        }

        if (idx == 3)
        {
            iRoomChoiceClick3++;
        }
        
        if (iRoomChoiceClick1 >= 20)
        {
            if (iRoomChoiceClick2 >= 20)
            {
                if (iRoomChoiceClick3 >= 2)
                {
                    gPanel.SetActive(false);
                    gSetting.SetActive(false);
                    gReplayNewGame.SetActive(false);
                    gRoomChoice.SetActive(true);
                    // Options are cleared before adding. Every tap after the unlock rebuilds both
                    // lists, so they never collect duplicates.
                    myDropdown.ClearOptions();
                    foreach (int room in iRoomList)
                    {
                        myDropdown.options.Add(new Dropdown.OptionData(room.ToString()));
                    }

                    myDropdownSub.ClearOptions();
                    foreach (int room in iSubRoomList)
                    {
                        myDropdownSub.options.Add(new Dropdown.OptionData(room.ToString()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when the fade finishes. The new-game button is shown in both branches; continue appears
    /// only when core.isNewGame is false.
    /// </summary>
    void GameStart()
    {
        gPanel.SetActive(true);
        gReplayNewGame.SetActive(false);
        if (GlobalSetting.core.isNewGame)
        {
            gNewGameBtn.SetActive(true);
            gContenuGameBtn.SetActive(false);
        }
        else
        {
            gNewGameBtn.SetActive(true);
            gContenuGameBtn.SetActive(true);
        }
    }

    public void cleanUserData()
    {
        GlobalSetting.core.CleanUserData();
    }


    public void ExitGame()
    {
        Application.Quit();
    }

    public void Back()
    {
        gPanel.SetActive(true);
        gSetting.SetActive(false);
        // Returns from settings to the main panel without touching gReplayNewGame.
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    /// <summary>
    /// The speed is stored and the knob moved only when the value actually changes; the log line
    /// and click sound happen either way. The normal and fast handlers follow the same pattern at x
    /// 210 and 300.
    /// </summary>
    public void DspTextSlow()
    {
        GlobalSetting.core.Print("DspTextSlow(" + GlobalSetting.core.GetTextSpeed() + ").................................");
        if (GlobalSetting.core.GetTextSpeed() != (int)GlobalSetting.TEXT_SPEED.SLOW)
        {
            GlobalSetting.core.SetTextSpeed((int)GlobalSetting.TEXT_SPEED.SLOW);
            Vector2 pos = gSetBTN3.transform.localPosition;
            pos.x = 125.0f;
            gSetBTN3.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    public void DspTextNormal()
    {
        GlobalSetting.core.Print("DspTextNormal(" + GlobalSetting.core.GetTextSpeed() + ").................................");
        if (GlobalSetting.core.GetTextSpeed() != (int)GlobalSetting.TEXT_SPEED.NORMAL)
        {
            GlobalSetting.core.SetTextSpeed((int)GlobalSetting.TEXT_SPEED.NORMAL);
            Vector2 pos = gSetBTN3.transform.localPosition;
            pos.x = 210.0f;
            gSetBTN3.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    public void DspTextFast()
    {
        GlobalSetting.core.Print("DspTextFast(" + GlobalSetting.core.GetTextSpeed() + ").................................");
        if (GlobalSetting.core.GetTextSpeed() != (int)GlobalSetting.TEXT_SPEED.FAST)
        {
            GlobalSetting.core.SetTextSpeed((int)GlobalSetting.TEXT_SPEED.FAST);
            Vector2 pos = gSetBTN3.transform.localPosition;
            pos.x = 300.0f;
            gSetBTN3.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }


    

    /// <summary>
    /// Turning music on both sets bMU and starts playback, then moves the knob to 125. MusicOff
    /// mirrors this at 210.
    /// </summary>
    public void MusicOn()
    {
        if (GlobalSetting.core.aAudio.bMU == false)
        {
            GlobalSetting.core.aAudio.bMU = true;
            GlobalSetting.core.aAudio.PlayMU();
            Vector2 pos = gSetBTN1.transform.localPosition;
            pos.x = 125.0f;
            gSetBTN1.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    public void MusicOff()
    {
        if (GlobalSetting.core.aAudio.bMU == true)
        {
            GlobalSetting.core.aAudio.bMU = false;
            GlobalSetting.core.aAudio.StopMU();
            Vector2 pos = gSetBTN1.transform.localPosition;
            pos.x = 210.0f;
            gSetBTN1.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    /// <summary>
    /// Only the bSE flag and the knob change here. Unlike the music toggles, nothing is started or
    /// stopped.
    /// </summary>
    public void SEOn()
    {
        if (GlobalSetting.core.aAudio.bSE == false)
        {
            GlobalSetting.core.aAudio.bSE = true;
            Vector2 pos = gSetBTN2.transform.localPosition;
            pos.x = 125.0f;
            gSetBTN2.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    public void SEOff()
    {
        if (GlobalSetting.core.aAudio.bSE == true)
        {
            GlobalSetting.core.aAudio.bSE = false;
            Vector2 pos = gSetBTN2.transform.localPosition;
            pos.x = 210.0f;
            gSetBTN2.transform.localPosition = pos;
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    /// <summary>
    /// Dismisses the new-game confirmation and restores the main panel.
    /// </summary>
    public void CancleReNewGame()
    {
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        gPanel.SetActive(true);
        gSetting.SetActive(false);
        gReplayNewGame.SetActive(false);
    }
    /// <summary>
    /// Confirms a new game by passing 1 to StartGame, then stops the title music.
    /// </summary>
    public void OkReNewGame()
    {
        GlobalSetting.core.StartGame(1);
        GlobalSetting.core.aAudio.StopMU();
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);

    }
    /// <summary>
    /// When isNewGame is true, the game starts immediately. Otherwise the gReplayNewGame
    /// confirmation is shown, and OkReNewGame or CancleReNewGame completes the choice.
    /// </summary>
    public void NewGame()
    {
        if (GlobalSetting.core.isNewGame)
        {
            GlobalSetting.core.aAudio.StopMU();
            OkReNewGame();
        }
        else
        {
            gPanel.SetActive(false);
            gSetting.SetActive(false);
            gReplayNewGame.SetActive(true);
        }
    }

    /// <summary>
    /// Continue passes 2 to StartGame, where a new game passes 1.
    /// </summary>
    public void Contenu()
    {
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        GlobalSetting.core.aAudio.StopMU();
        GlobalSetting.core.StartGame(2);

        
    }

    /// <summary>
    /// Opens settings and first aligns the three knobs with the stored values, because the toggle
    /// handlers move a knob only when a value changes. A text speed outside the three known values
    /// leaves that knob where it was.
    /// </summary>
    public void Setup()
    {
        gPanel.SetActive(false);
        gSetting.SetActive(true);

        Vector2 pos = gSetBTN1.transform.localPosition;
        if (GlobalSetting.core.aAudio.bMU == false)
        {
            pos.x = 210.0f;
            gSetBTN1.transform.localPosition = pos;
        }
        else if (GlobalSetting.core.aAudio.bMU == true)
        {
            pos.x = 125.0f;
            gSetBTN1.transform.localPosition = pos;
        }

        pos = gSetBTN2.transform.localPosition;
        if (GlobalSetting.core.aAudio.bSE == false)
        {
            pos.x = 210.0f;
            gSetBTN2.transform.localPosition = pos;
        }
        else if (GlobalSetting.core.aAudio.bSE == true)
        {
            pos = gSetBTN2.transform.localPosition;
            pos.x = 125.0f;
            gSetBTN2.transform.localPosition = pos;
        }


        GlobalSetting.core.Print("Setup DspTextSpeed(" + GlobalSetting.core.GetTextSpeed() + ").................................");
        pos = gSetBTN3.transform.localPosition;
        switch (GlobalSetting.core.GetTextSpeed())
        {
            case (int)GlobalSetting.TEXT_SPEED.SLOW:
                {
                    pos.x = 125.0f;
                    gSetBTN3.transform.localPosition = pos;
                }
                break;
            case (int)GlobalSetting.TEXT_SPEED.NORMAL:
                {
                    pos.x = 210.0f;
                    gSetBTN3.transform.localPosition = pos;
                }
                break;
            case (int)GlobalSetting.TEXT_SPEED.FAST:
                {
                    pos.x = 300.0f;
                    gSetBTN3.transform.localPosition = pos;
                }
                break;
        }


        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

}
