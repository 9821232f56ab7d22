/*
 * Runs a line-based talk script as a state machine polled from Update. SetTalk, SetEvent,
 * SkipToNext or an EVENT line loads string arrays into sData and sets PROC. Each PROC frame runs
 * the line at iPo, whose first field is a command or, if it matches none, narration text, and
 * usually then advances. Lines that show text park in WAIT until ClickBoard sets CHECKEND. Tweens
 * and image steps hold EFFECT until their completion callbacks set CHECKEND, and GAME polls the
 * result that SetGame stores. CHECKEND returns to PROC or, past the last line, reports completion
 * through SendMSG2Ctrl, which also sets the next state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalkSys : MonoBehaviour
{
    /// <summary>
    /// Values that SetGame stores in iGameResult; the GAME state reacts only to COMP, FAIL and
    /// CANCEL, so PLAY and CLOSE leave it waiting.
    /// </summary>
    public enum GAMERESULT
    {
        CLOSE = 0,
        PLAY  = 1,
        COMP  = 2,
        FAIL = 3,
        CANCEL = 4
    }

    /// <summary>
    /// Phases of the script runner; they are kept as ints in state and compared through casts.
    /// </summary>
    enum STATE
    {
        CLOSE = 0,
        PROC = 1,
        WAIT = 2,
        GAME = 3,
        CHECKEND = 4,
        EFFECT = 5,
        FADEIN = 6,
        MAX
    }

    public GameObject gClickTalkHistory;
    public GameObject gClickTalkPoint;
    public GameObject gBG;
    public Transform tGame;
    public CharaTalkBalance cCharaBalance;
    public TalkBoard cTalkBoard;
    public BG2 cBG2;

    /// <summary>
    /// Images made by IMG_PROCESS lines, keyed by image name. Each stays under cBG2 and is reused
    /// by later lines until a DELETE line removes it.
    /// </summary>
    private Dictionary<string, GameObject> imgDictionary = new Dictionary<string, GameObject>();

    int state;
    /// <summary>
    /// Index into sData of the next script line to run; a value at or past sData.Count means the
    /// script is finished.
    /// </summary>
    public int iPo;
    GameObject gGame;
    GameObject gEffect;

    /// <summary>
    /// The loaded script, one string array per line; field 0 holds the command or the narration
    /// text.
    /// </summary>
    List<string[]> sData = new List<string[]>();
    /// <summary>
    /// Skip target set by a NEXT line and used by ClickTalkSkip. "SEEK" jumps to the last line, and
    /// any other value is read as a script file; empty means there is no skip.
    /// </summary>
    string sSkipToNext = string.Empty;

    bool bWait;
    int iGameResult;

    public Camera cCamera;

string IMG_PATH = "Pic/Img"; 

    /// <summary>
    /// Turns a state number into its name for log messages; a value outside STATE gives "NONE".
    /// </summary>
    public string STATE_DSP(int st)
    {
        switch (st)
        {
            case ((int)STATE.CLOSE): return "CLOSE";
            case ((int)STATE.PROC): return "PROC";
            case ((int)STATE.WAIT): return "WAIT";
            case ((int)STATE.GAME): return "GAME";
            case ((int)STATE.CHECKEND): return "CHECKEND";
            case ((int)STATE.EFFECT): return "EFFECT";
            case ((int)STATE.FADEIN): return "FADEIN";
            case ((int)STATE.MAX): return "MAX";
        }
        return "NONE";
    }


    public void SkipToNext()
    {
        // Example: with 12 lines, SEEK sets iPo to 11. If the state is WAIT and the board accepts
        // the click, ClickTalk moves through CHECKEND so PROC runs that last line.
        if (string.Compare("SEEK", sSkipToNext) == 0)
        {
            iPo = sData.Count - 1;
            ClickTalk();
        }
        else
        {
            // The target goes to GT.ReadFile as is, without the folder prefix SetEvent adds; the
            // new script starts from its first line, with the characters and board reset.
            MTextReader o = GT.ReadFile(sSkipToNext);
            SetTalk(o.Array);
            cCharaBalance.Reset();
            cTalkBoard.Reset();
            sSkipToNext = string.Empty;

        }
    }
    // Use this for initialization
    void Start()
    {
        gClickTalkPoint.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While a character animation runs the machine does not advance, so a CHECKEND set by a
        // character command holds the next line until the animation ends.
        if (bWait) return;
        if (cCharaBalance.IsAnimWorking()) return;
        switch (state)
        {
            case ((int)STATE.PROC):
                {
                    string dbgs = string.Empty;
                    // Reaching the end of the script reports completion and sets state to CLOSE,
                    // so Update does nothing more until SetTalk is called again.
                    if (iPo >= sData.Count)
                    {
                        SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                        return;
                    }

                    for (int i = 0; i < sData[iPo].Length; i++)
                    {
                        dbgs = dbgs + sData[iPo][i] + " ";
                    }
                    // Commands that end in return leave iPo unchanged, so the same line runs again
                    // on a later frame; commands that break move iPo on to the next line below.
                    switch (sData[iPo][0])
                    {
                        case ("CLOSE_LOADING"):
                            // The line repeats every frame until GT.CompTime(0, fLoadingSec)
                            // returns true.
                            if (!GT.CompTime(0, GlobalSetting.core.fLoadingSec))
                            {
                                return;
                            }
                            SendMSG2Ctrl("CLOSE_LOADING", (int)STATE.CHECKEND);
                            break;
                        case ("C_R"):
                            state = (int)STATE.CHECKEND;
                            cCharaBalance.RotateChara(int.Parse(sData[iPo][1]));
                            break;
                        case ("C_I"):
                            // When the text background is hidden the line is not advanced. The
                            // fade-in ends in EffectEnd, CHECKEND returns to PROC, and this same
                            // line runs again with the board shown; TALK and plain text lines do
                            // the same.
                            if (gBG.GetComponent<CanvasGroup>().alpha == 0f)
                            {
                                SetEffect("TEXTBOARD_FADEIN");
                                return;
                            }
                            else
                            {
                                state = (int)STATE.CHECKEND;
                                cCharaBalance.AddChara(0, sData[iPo][1], sData[iPo][2]);
                            }
                            break;
                        case ("C_IR"):
                            state = (int)STATE.CHECKEND;
                            // Same call as C_I but with 180 instead of 0, and with no fade-in
                            // check.
                            cCharaBalance.AddChara(180, sData[iPo][1], sData[iPo][2]);
                            break;
                        case ("C_O"):
                            state = (int)STATE.CHECKEND;
                            cCharaBalance.DelChara(sData[iPo][1], sData[iPo][2]);

                            break;
                        case ("C_OA"):
                            state = (int)STATE.CHECKEND;
                            cCharaBalance.DelChara();

                            break;
                        case ("C_P"):
                            state = (int)STATE.CHECKEND;
                            cCharaBalance.SetCharaPosition();
                            break;
                        case ("EFFECT"):
                            // SetEffect handles only TEXTBOARD_FADEIN; any other name leaves state
                            // at PROC, so the next line runs on the following frame.
                            SetEffect(sData[iPo][1]);
                            break;
                        case ("TALK"):

                            if (gBG.GetComponent<CanvasGroup>().alpha == 0f)
                            {
                                SetEffect("TEXTBOARD_FADEIN");
                                return;
                            }
                            else
                            {
                                state = (int)STATE.WAIT;
                                // A TALK line needs at least name, portrait and text fields. A
                                // short line is passed over: the script waits in WAIT, and a click
                                // moves on to the next line.
                                if (sData[iPo].Length < 4)
                                {
                                    dumpPrint("Update", " GState.m_State : " + STATE_DSP(state) + " , iPo( " + iPo + " ) , Error: TALK Format Error ");
                                    break;
                                }
                                // Field 1 is the shown name, field 2 is the key passed to Talk and
                                // given first to addTalk, and field 3 is the text.
                                cTalkBoard.SetData(sData[iPo][3]);
                                cCharaBalance.Talk(sData[iPo][2]);
                                cTalkBoard.SetCharaName(sData[iPo][1]);

                                // Lines go into the shared talk history only while the controller
                                // reports the SINARIO1 state.
                                if (((GameCtrl)GlobalSetting.core.GetController()).IsGameCtrlStateInSINARIO1())
                                {
                                    GlobalSetting.core.addTalk(sData[iPo][2], sData[iPo][1], sData[iPo][3]);
                                }
                                 
                            }

                            break;
                        case ("SETFACE"):
                            state = (int)STATE.CHECKEND;
                            cCharaBalance.SetFace(sData[iPo][1], sData[iPo][2]);
                            break;
                        case ("GAME"):
                            if (gGame != null)
                            {
                                Destroy(gGame);
                            }
                            // Only one mini-game runs at a time; the last one is destroyed before
                            // the new one is made. The result starts at PLAY until SetGame reports
                            // an outcome.
                            gGame = GT.Instantiate("Prefab/Game/" + sData[iPo][1], sData[iPo][1], tGame);
                            iGameResult = (int)GAMERESULT.PLAY;
                            cCharaBalance.gameObject.SetActive(false);
                            cTalkBoard.Reset();
                            cTalkBoard.gameObject.SetActive(false);
                            // SendMSG2Ctrl sets GAME, where Update checks iGameResult on every
                            // frame.
                            SendMSG2Ctrl("CallGame", (int)STATE.GAME);
                            break;
                        case ("IF"):
                            state = (int)STATE.CHECKEND;
                            // Each field after the command names a flag that must pass
                            // CheckActFlag, and the first one that fails ends the talk. Example:
                            // IF,A,B with B failing sends Talk_Compleate, sets CLOSE, and no later
                            // line runs.
                            for (int i = 1; i < sData[iPo].Length; i++)
                            {
                                if (!GlobalSetting.core.CheckActFlag(sData[iPo][i]))
                                {
                                    SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                                    return;
                                }
                            }
                            break;
                        case ("SETF"):
                            state = (int)STATE.CHECKEND;
                            // Every flag entry with a matching ID is set, not just the first. The
                            // value is parsed from field 2, and the data is saved before the room
                            // items refresh.
                            for (int i = 0; i < GlobalSetting.core.GD.Flag.Count; i++)
                            {
                                if (GlobalSetting.core.GD.Flag[i].ID == sData[iPo][1])
                                {
                                    GlobalSetting.core.GD.Flag[i].ST = int.Parse(sData[iPo][2]);
                                }
                            }
                            GlobalSetting.core.SaveUserData();
                            SendMSG2Ctrl("ResetRoomItem", (int)STATE.CHECKEND);
                            break;

                        case ("SAVE"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.SaveUserData();
                            break;
                        case ("GETITEM"):
                            // The message name carries the item from field 1 after the GETITEM_
                            // prefix; the controller handles it and state becomes CHECKEND before
                            // the save.
                            SendMSG2Ctrl("GETITEM_" + sData[iPo][1], (int)STATE.CHECKEND);
                            GlobalSetting.core.SaveUserData();
                            GlobalSetting.core.aAudio.PlaySE("12", 4f);

                            break;

                        case ("DELITEM"):
                            SendMSG2Ctrl("DELITEM_" + sData[iPo][1], (int)STATE.CHECKEND);
                            GlobalSetting.core.SaveUserData();
                            break;

                        case ("MUSIC"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.aAudio.FadeIn(sData[iPo][1], float.Parse(sData[iPo][2]));
                            break;
                        case ("MUSICSTOP"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.aAudio.StopMU();
                            break;


                        case ("SE"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.aAudio.PlaySE(sData[iPo][1], float.Parse(sData[iPo][2]));
                            break;

                        case ("LIGHTOFF"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.GD.isRoomLightOn = false;
                            SendMSG2Ctrl("LIGHTOFF", (int)STATE.CHECKEND);
                            break;
                        case ("LIGHTON"):
                            state = (int)STATE.CHECKEND;
                            GlobalSetting.core.GD.isRoomLightOn = true;
                            SendMSG2Ctrl("LIGHTON", (int)STATE.CHECKEND);
                            break;
                        case ("BGIN0"):
                            state = (int)STATE.CHECKEND;
                            // BG_BLACK only makes the black layer fully opaque. Any other name
                            // loads that background and sets its fade straight to 1, with no tween
                            // and no EFFECT wait.
                            if (sData[iPo][1] == "BG_BLACK")
							{
                                cBG2.SetBlackAlpha(1);
                            }
                            else
                            {
                                cBG2.SetBG(sData[iPo][1]);
                                cBG2.Fade(1);
                            }
                            SetBG2Active(true);
                            cTalkBoard.Reset();
                            cTalkBoard.SetVisible(false);

                            break;
                        case ("IMG_PROCESS"):
			                state = (int)STATE.EFFECT;
			                SetImageProcess(sData[iPo]);
							break;

                        case ("BGIN"):
                            // EFFECT holds the script while cBG2 fades from 0 to 1 over BG2FadeIn
                            // seconds; the completion callback restores CHECKEND.
                            state = (int)STATE.EFFECT;
                            cBG2.gameObject.SetActive(true);
                            cBG2.SetBG(sData[iPo][1]);
                            LeanTween.value(gameObject, updateBG2FadeIn, 0f, 1f, GlobalSetting.Config.BG2FadeIn).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                            {
                                state = (int)STATE.CHECKEND;
                                cBG2.SetBlackAlpha(1);
                                SetBG2Active(true);
                            });
                            cTalkBoard.Reset();
                            cTalkBoard.SetVisible(false);

                            break;
                        case ("BGOUT"):
                            state = (int)STATE.EFFECT;
                            // BGOUT and BG_NONE run the same fade backwards, from 1 to 0; BG_NONE
                            // first makes the black layer transparent and also resets the board.
                            LeanTween.value(gameObject, updateBG2FadeIn, 1f, 0f, GlobalSetting.Config.BG2FadeIn).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                            {
                                state = (int)STATE.CHECKEND;
                            });
                            cTalkBoard.SetVisible(false);
                            break;

                        case ("BG_NONE"):
                            state = (int)STATE.EFFECT;
                            cBG2.SetBlackAlpha(0);
                            LeanTween.value(gameObject, updateBG2FadeIn, 1f, 0f, GlobalSetting.Config.BG2FadeIn).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                            {
                                state = (int)STATE.CHECKEND;
                            });
                            cTalkBoard.Reset();
                            cTalkBoard.SetVisible(false);

                            break;


                        case ("NEXT"):
                            // Stores the skip target only; state stays PROC, so the next line runs
                            // on the following frame.
                            sSkipToNext = sData[iPo][1];
                            break;

                        case ("NOTE"):
                            GlobalSetting.core.GD.AddNote(sData[iPo][1], sData[iPo][2]);
                            GlobalSetting.core.SaveUserData();
							break;

                        case ("EVENT"):
                            // Returning before the increment matters: SetTalk has reset iPo to 0,
                            // and falling through would skip the new script's first line.
                            MTextReader om = GT.ReadFile(sData[iPo][1]);
                            SetTalk(om.Array);
                            cCharaBalance.Reset();
                            cTalkBoard.Reset();
                            return;


                        case ("TO_SEEK"):
                            SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                            return;

                        case ("RESETROOMITEM"):
                            SendMSG2Ctrl("ResetRoomItem", (int)STATE.CHECKEND);
                            break;

                        case ("CHANGEROOM"):
                            // Moving to another room zeroes the timer, stores the room number from
                            // field 1, advances TimePo and resets the sub-room and room state
                            // before the controller gets ChangeRoom.
                            GT.SetTime(0);
                            GlobalSetting.core.GD.RoomID = int.Parse(sData[iPo][1]);
                            GlobalSetting.core.GD.TimePo++;
                            GlobalSetting.core.GD.SubRoomID = 0;
                            GlobalSetting.core.GD.RoomST = 0;
                            SendMSG2Ctrl("ChangeRoom", (int)STATE.CLOSE);
                            break;

                        case ("END"):
                            SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                            break;

                        case ("GAMEOVER"):
                            SendMSG2Ctrl("Game_Over", (int)STATE.CLOSE);
                            break;


                        default:
                            // An unknown command is shown as narration: field 0 becomes the text
                            // with a blank name, and the script waits in WAIT for a click.
                            // SetTalk(string) depends on this to show a single string.
                            if (gBG.GetComponent<CanvasGroup>().alpha == 0f)
                            {
                                SetEffect("TEXTBOARD_FADEIN");
                                return;
                            }
                            else
                            {
                                state = (int)STATE.WAIT;
                                cTalkBoard.SetData(sData[iPo][0]);
                                cTalkBoard.SetCharaName(" ");
                            }

                            break;
                    }
                    iPo = iPo + 1;
                    break;
                }

            case ((int)STATE.GAME):
                // FAIL keeps the game open and waits. CANCEL ends the script. COMP removes the game
                // and brings back the talk UI.
                switch (iGameResult)
                {
                    case ((int)GAMERESULT.COMP):
                        {
                            state = (int)STATE.CHECKEND;
                            Destroy(gGame);
                            cCharaBalance.gameObject.SetActive(true);
                            cTalkBoard.gameObject.SetActive(true);
                            break;
                        }
                    case ((int)GAMERESULT.FAIL):
                        {
                            break;
                        }
                    case ((int)GAMERESULT.CANCEL):
                        {
                            SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                            break;
                        }
                }
                break;
            // WAIT does nothing here; a click through ClickBoard moves it to CHECKEND.
            case ((int)STATE.WAIT):
                break;
            case ((int)STATE.CHECKEND):
                // Moves to PROC for the next line; past the end it reports completion instead, and
                // SendMSG2Ctrl sets CLOSE.
                if (iPo >= sData.Count)
                {
                    SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                }
                else
                {
                    state = (int)STATE.PROC;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The image that SetImageProcess picked most recently; setSpriteAlpha and the OFF completion
    /// act on whatever this field names at the moment they run.
    /// </summary>
    private GameObject oImgObject = null;



	/// <summary>
	/// Tween callback for IMG_PROCESS fades: it writes val as the alpha of the Image on oImgObject,
	/// and does nothing when no image has been picked.
	/// </summary>
	public void setSpriteAlpha(float val)
	{
		if (oImgObject == null) {
			return;
		}

		Color c = oImgObject.GetComponent<Image> ().color;
		c.a = val;
		oImgObject.GetComponent<Image> ().color = c;
	}


	/// <summary>
	/// The fields are command, process type, image name and then parameters for that type. Images
	/// are stored by name in imgDictionary, so later lines can use the same object again. Each
	/// branch ends by setting CHECKEND, or the script stays in EFFECT; a line that can't run, or
	/// has a type with no branch, sets it at once.
	/// </summary>
	public void SetImageProcess(string[] sProcess)
    {
        bool isNew = true;
        if (sProcess.Length < 3)
        {
            state = (int)STATE.CHECKEND;
            return;
        }

        string processType = sProcess[1];
        Debug.Log("IMG_PROCESS  :" + processType);
        // The type must be one of the seven names handled below; any other value ends the line at
        // once.
        if (processType == null || processType.Length < 2 || System.Array.IndexOf(new[] { "ON", "OFF", "DELETE", "MOVE", "SCALE", "ZOOM_FADE", "STOP" }, processType) < 0)
        {
            state = (int)STATE.CHECKEND;
            return;
        }

        string sImgName = sProcess[2];
        if (sImgName == null || sImgName.Length < 1)
        {
            state = (int)STATE.CHECKEND;
            return;
        }

        Debug.Log("sImgName  :" + sImgName);
        // A known name reuses its object, puts it back under cBG2 and activates it; its position
        // and size stay as they were unless ZOOM_FADE sets them.
        if (imgDictionary.ContainsKey(sImgName))
        {
            oImgObject = imgDictionary[sImgName];
            oImgObject.transform.SetParent(cBG2.transform);
            oImgObject.SetActive(true);
            isNew = false;
        }
        else
        {
            // A new object gets an Image showing the sprite loaded from IMG_PATH plus the name. It
            // is stored before any parameter check, so it stays in imgDictionary even if the line
            // is rejected below.
            Sprite oTexture2D = ResourceTool.ImgPrefab.loadSprite(IMG_PATH + "/" + sImgName);
            Debug.Log("oTexture2D :" + oTexture2D);
            oImgObject = new GameObject();
            oImgObject.name = sImgName;
            oImgObject.transform.SetParent(cBG2.transform);


            Image oImage = oImgObject.AddComponent<Image>();
            oImage.overrideSprite = oTexture2D;

            imgDictionary.Add(sImgName, oImgObject);
        }

        Debug.Log("isNew  :" + isNew);
        Debug.Log("oImgObject  :" + oImgObject);

        if (oImgObject == null)
        {
            return;
        }
        int iX = 0, iY = 0;
        int iW = 0, iH = 0;
        float fAlphaFrom = 0;
        float fAlphaTo = 0;

        float fFadeTime = 1.0f;

        int iXto = 0, iYto = 0;
        float fxScale = 0, fyScale = 0;
        float fScaleFrom = 0, fScaleTo = 0;

        // Example: IMG_PROCESS,ON,door,0,0,200,100,0,1,0.5 has ten fields; it places a new image
        // at (0,0), sizes it 200×100 and fades it from alpha 0 to 1 over 0.5 seconds.
        if (processType == "ON")
        {
            // Each type needs an exact field count and parses all its numbers before acting; a
            // wrong count or a parse error ends the line with CHECKEND and starts no tween.
            if (sProcess.Length != 10)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            try
            {
                iX = int.Parse(sProcess[3]);
                iY = int.Parse(sProcess[4]);
                iW = int.Parse(sProcess[5]);
                iH = int.Parse(sProcess[6]);
                fAlphaFrom = float.Parse(sProcess[7]);
                fAlphaTo = float.Parse(sProcess[8]);
                fFadeTime = float.Parse(sProcess[9]);
            }
            catch (System.Exception)
            {
                state = (int)STATE.CHECKEND;
                return;
            }


            Debug.Log("alphaFrom :" + fAlphaFrom);
            Debug.Log("alphaTo :" + fAlphaTo);
            Debug.Log("fTime :" + fFadeTime);

            // Only a new image takes its position, size and unit scale from the line; a reused
            // image ignores fields 3 to 6 and only fades.
            if (isNew)
            {
                oImgObject.transform.localPosition = new Vector3(iX, iY, 0);
                oImgObject.transform.localScale = new Vector3(1, 1, 1);
                (oImgObject.transform as RectTransform).sizeDelta = new Vector2(iW, iH);
            }
            LeanTween.value(oImgObject.gameObject, setSpriteAlpha, fAlphaFrom, fAlphaTo, fFadeTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
                state = (int)STATE.CHECKEND;
            });
        }

        // OFF fades alpha from field 3 to field 4 over field 5 seconds and then hides the object;
        // the object stays in imgDictionary for later reuse.
        if (processType == "OFF")
        {
            if (sProcess.Length != 6)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            try
            {
                fAlphaFrom = float.Parse(sProcess[3]);
                fAlphaTo = float.Parse(sProcess[4]);
                fFadeTime = float.Parse(sProcess[5]);
            }
            catch (System.Exception)
            {
                state = (int)STATE.CHECKEND;
                return;
            }

            LeanTween.value(oImgObject.gameObject, setSpriteAlpha, fAlphaFrom, fAlphaTo, fFadeTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
            {
                state = (int)STATE.CHECKEND;
				oImgObject.SetActive (false);
            });
        }


        // DELETE removes the name from imgDictionary, so a later line with the same name builds a
        // fresh object.
        if (processType == "DELETE")
        {
            oImgObject.SetActive(false);
            imgDictionary.Remove(sImgName);
            Destroy(oImgObject);
            state = (int)STATE.CHECKEND;
        }


        if (processType == "MOVE")
        {
            if (sProcess.Length != 8)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            try
            {

                iXto = int.Parse(sProcess[3]);
                iYto = int.Parse(sProcess[4]);
                fxScale = float.Parse(sProcess[5]);
                fyScale = float.Parse(sProcess[6]);
                fFadeTime = float.Parse(sProcess[7]);
            }
            catch (System.Exception)
            {
                state = (int)STATE.CHECKEND;
                return;
            }

            Debug.Log("iXTo :" + iXto);
            Debug.Log("iYTo :" + iYto);
            Debug.Log("fxScale :" + fxScale);
            Debug.Log("fyScale :" + fyScale);
            Debug.Log("fTime :" + fFadeTime);

            // MOVE acts only on an image that already existed; for a name first seen here, the new
            // object keeps its defaults and the line ends. SCALE below does the same.
            if (isNew)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            // Scale and move run for the same time, and only the move's completion sets CHECKEND.
            LeanTween.scale(oImgObject.gameObject, new Vector3(fxScale, fyScale, 1), fFadeTime).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocal(oImgObject.gameObject, new Vector3(iXto, iYto, 0), fFadeTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
            {
                state = (int)STATE.CHECKEND;
            });
        }

        if (processType == "SCALE")
        {
            if (sProcess.Length != 6)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            try
            {

                fxScale = float.Parse(sProcess[3]);
                fyScale = float.Parse(sProcess[4]);
                fFadeTime = float.Parse(sProcess[5]);
            }
            catch (System.Exception)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            Debug.Log("fxScale :" + fxScale);
            Debug.Log("fyScale :" + fyScale);
            Debug.Log("fTime :" + fFadeTime);

            if (isNew)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            LeanTween.scale(oImgObject.gameObject, new Vector3(fxScale, fyScale, 1), fFadeTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
            {
                state = (int)STATE.CHECKEND;
            });
        }

        if (processType == "ZOOM_FADE")
        {
            if (sProcess.Length != 12)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            try
            {
                iX = int.Parse(sProcess[3]);
                iY = int.Parse(sProcess[4]);
                iW = int.Parse(sProcess[5]);
                iH = int.Parse(sProcess[6]);
                fAlphaFrom = float.Parse(sProcess[7]);
                fAlphaTo = float.Parse(sProcess[8]);
                fScaleFrom = float.Parse(sProcess[9]);
                fScaleTo = float.Parse(sProcess[10]);
                fFadeTime = float.Parse(sProcess[11]);
            }
            catch (System.Exception)
            {
                state = (int)STATE.CHECKEND;
                return;
            }
            Debug.Log("alpha From :" + fAlphaFrom + "   ,  To :" + fAlphaTo);
            Debug.Log("scale From :" + fScaleFrom + "   ,  To :" + fScaleTo);
            Debug.Log("fTime :" + fFadeTime);
            // ZOOM_FADE always sets position, size and starting scale, even on a reused image,
            // then tweens scale and alpha together; the alpha tween's completion ends the line.
            oImgObject.transform.localPosition = new Vector3(iX, iY, 0);
            oImgObject.transform.localScale = new Vector3(fScaleFrom, fScaleFrom, fScaleFrom);
            (oImgObject.transform as RectTransform).sizeDelta = new Vector2(iW, iH);

            LeanTween.scale(oImgObject.gameObject, new Vector3(fScaleTo, fScaleTo, fScaleTo), fFadeTime).setEase(LeanTweenType.easeOutQuad);
            LeanTween.value(oImgObject.gameObject, setSpriteAlpha, fAlphaFrom, fAlphaTo, fFadeTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
            {
                state = (int)STATE.CHECKEND;
            });
        }

        if (processType == "STOP")
        {
            // Pauses every running tween and resets LeanTween, so state is set here directly
            // instead of in a completion callback.
            LeanTween.pauseAll();
            LeanTween.reset();
            state = (int)STATE.CHECKEND;
        }
    }

    /// <summary>
    /// Stores a GAMERESULT value that the GAME state reads on its next Update.
    /// </summary>
    public void SetGame(int st)
    {
        iGameResult = st;
    }

    /// <summary>
    /// Wraps the message as a temporary GameObject named msg and passes it to the controller's
    /// BTNProc, as a button press would be; state is assigned after BTNProc returns.
    /// </summary>
    void SendMSG2Ctrl(string msg, int st)
    {
        GameObject oDummy = new GameObject("SendMSG2Ctrl.." + msg + ".." + st);
        oDummy.name = msg;
        GlobalSetting.core.GetController().BTNProc(oDummy);
        state = st;
        Destroy(oDummy);
    }

    /// <summary>
    /// Reads the event script from the TextFile/Text/Event folder. If the file is missing it only
    /// logs, and the current script and state stay as they were.
    /// </summary>
    public void SetEvent(string eventID)
    {
        MTextReader o = GT.ReadFile("TextFile/Text/Event/" + eventID);
        if (o == null)
		{
            dumpPrint("Update", " GState.m_State : " + STATE_DSP(state) + " , iPo( " + iPo + " ) ,  Error : ReadFile :  SetEvent File Not Found :TextFile/Text/Event/" + eventID);
        }
        else
        {
            SetTalk(o.Array);
        }
    }

    /// <summary>
    /// Starts EFFECT and fades gBG's CanvasGroup alpha from 0 to 1 over 0.3 seconds; the completion
    /// sets CHECKEND and shows the board.
    /// </summary>
    public void SetEffect(string command)
    {
        switch (command)
        {
            case ("TEXTBOARD_FADEIN"):
                {
                    state = (int)STATE.EFFECT;
                    LeanTween.value(gameObject, updateBGFadeIn, 0f, 1f, 0.3f)
                        .setEase(LeanTweenType.easeOutQuad)
                        .setOnComplete(() => {
                            EffectEnd();
                            cTalkBoard.SetVisible(true);
                        });
                }
                break;
        }
    }

    private void updateBG2FadeIn(float val)
    {
        cBG2.Fade(val);
    }

    public void updateBGFadeIn(float val)
    {

        gBG.GetComponent<CanvasGroup>().alpha = val;
    }

    public void EffectEnd()
    {
        state = (int)STATE.CHECKEND;
    }

    public void SetBG2Active(bool set)
    {
        cBG2.gameObject.SetActive(set);
    }

    /// <summary>
    /// Loading a script clears any pending skip target and starts again from the first line. A
    /// missing file (null) plays as an empty script, so the talk ends.
    /// </summary>
    public void SetTalk(string[][] data)
    {
        sSkipToNext = string.Empty;
        sData.Clear();
        for (int i = 0; data != null && i < data.Length; i++)
        {
            sData.Add(data[i]);
        }
        iPo = 0;

        state = (int)STATE.PROC;
        gClickTalkPoint.SetActive(false);
    }

    /// <summary>
    /// Loads one line whose only field is data; unless data equals a command name, PROC shows it as
    /// narration.
    /// </summary>
    public void SetTalk(string data)
    {
        gClickTalkPoint.SetActive(false);
        sSkipToNext = string.Empty;
        sData.Clear();
        string[] line = new string[1];
        line[0] = data;
        sData.Add(line);
        iPo = 0;
        state = (int)STATE.PROC;
    }

    /// <summary>
    /// Ignored entirely while loading. Otherwise the board decides through GetClick whether the
    /// click counts, and the click sound plays either way.
    /// </summary>
    public void ClickTalk()
    {
		if (GlobalSetting.core.isLoading) {
			return;
		}
        if (IsAcseptClick())
        {
            ClickBoard();
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1f);
    }

    /// <summary>
    /// With a skip target longer than one character the click jumps through SkipToNext; otherwise
    /// it acts as a normal board click.
    /// </summary>
    public void ClickTalkSkip()
    {
        if (IsAcseptClick())
        {
            if (sSkipToNext.Length > 1)
            {
                SkipToNext();
            }
            else
            {
                ClickBoard();
            }
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1f);
    }

    /// <summary>
    /// Only WAIT reacts; clicks during PROC, EFFECT or GAME are dropped, not queued.
    /// </summary>
    public void ClickBoard()
    {
        if (state == (int)STATE.WAIT)
        {
            state = (int)STATE.CHECKEND;
        }
    }

    public bool IsAcseptClick()
    {
        return cTalkBoard.GetClick();
    }
    /// <summary>
    /// Logs through the core printer, putting the current room and sub-room ids before the message.
    /// </summary>
    void dumpPrint(string sTag, string slog)
    {
        GlobalSetting.core.Print("########> TalkSys [" + sTag + "]  , Room( " + GlobalSetting.core.GD.RoomID.ToString() + " _ " + GlobalSetting.core.GD.SubRoomID + " )" + slog);
    }
}
