/*
 * Runs the in-game HUD: the menu, item bag, notebook and talk-history buttons, plus the settings
 * knobs inside the pause menu. The bag panel slides open and closed through a small state machine.
 * Each item slot reacts to either a short tap (toggle the bag, or equip or unequip an item) or a
 * hold (open an Item_Info popup); MouseDown, Update and MouseUp share the target field to tell the
 * two apart. The notebook copies GlobalSetting.core.GD.Notebook each time it opens, shows two
 * notes per page and starts on the last page. The settings handlers use the same knob positions as
 * the title screen: 125 for on or slow, 210 for off or normal, 300 for fast.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class UserInterFace : MonoBehaviour
{

    public Text Text_Debug;

    public GameObject BTN_Menu;
    public GameObject gBag;
    public GameObject BTN_NOTE;
    public GameObject BTN_TalkHistory;
    public GameObject gMunu;
    public GameObject gNotebook;

    private int iItemNum = 0;
    /// <summary>
    /// Bag panel phase: START is closed, OPEN is sliding in, WAIT is fully open and CLOSE is
    /// sliding out. ClickBug accepts clicks only in START and WAIT.
    /// </summary>
    private STATE state;
    /// <summary>
    /// Bag slots. Index 0 shows the item in use; index 1 and up mirror the ItemFlag entry at the
    /// same index.
    /// </summary>
    public Image[] iItem = new Image[5];
    private enum STATE
    {
        START,
        OPEN,
        WAIT,
        CLOSE
    }
    public GameObject gPanel;

    public GameObject gSetBTN1;
    public GameObject gSetBTN2;
    public GameObject gSetBTN3;

    /// <summary>
    /// The most recently created Item_Info popup; CloseItemInfo destroys this one.
    /// </summary>
    private GameObject gInfo;

    /// <summary>
    /// Snapshot of the notebook, rebuilt each time the notebook opens. Notes added later appear
    /// only after it is reopened.
    /// </summary>
    public List<GlobalData.Note> m_NotebookItemsList;
    private int m_PageCount = 0;
    /// <summary>
    /// The 1-based page currently shown. Page n holds notes 2n-2 and 2n-1.
    /// </summary>
    private int m_PageIndex = 1;
    private int m_ItemsCount = 0;
    /// <summary>
    /// True when the note count is even. False means the last page has only a left-hand note.
    /// </summary>
    private bool isPageBothDsp = true;
    public Text m_PageDspText;
    public Text m_NoteDspLeftText;
    public Text m_NoteDspRightText;
    public GameObject m_BtnNext;
    public GameObject m_BtnPrev;
    public GameObject m_BtnFirst;
    public GameObject m_BtnLast;

    /// <summary>
    /// Writes the room id to the debug label if one is assigned; Unity's object truth test skips a
    /// missing or destroyed label.
    /// </summary>
    public void Room_Dsp(string roomid)
    {
        if (Text_Debug)
        {
            Text_Debug.text = roomid;
        }
    }
    #region TalkReview

    public void clickOpenTalkHistory()
    {
        // Each call creates a new TalkReview instance under core.Root and passes it the full talk
        // history list.
        GameObject TalkReivew = GT.Instantiate("Prefab/TalkReview", "TalkReview", GlobalSetting.core.Root);

        TalkReivew.GetComponent<TalkReview>().runTalkReview(GlobalSetting.core.TalkHistory.TalkItemList);
    }

    public void setTalkHistory_Button(bool isVisiable)
    {
    }
    #endregion

    // Use this for initialization
    void Start () {

        // Slot 0 first gets a sprite from the item picture path. ResetItemPicItem then reloads
        // every slot from the room's item text file.
        iItem[0].sprite = ResourceTool.ImgPrefab.loadSprite("Pic/Item/Item_" + GlobalSetting.core.CD.iUsingItem);
        ResetItemPicItem();

    }

    /// <summary>
    /// The id of the slot currently pressed, or empty. MouseDown sets it; Update clears it when a
    /// hold fires, and MouseUp clears it on release.
    /// </summary>
    private string target = "";
    // Update is called once per frame
    void Update () {

        // While a slot is held, GT.CompTime(2, 1f) is polled every frame. When it returns true,
        // the info popup opens and target is cleared, so the later MouseUp sees a mismatch and
        // skips the tap action. Ids other than "0" to "4" are ignored.
        switch (target)
        {
            case "0":
                if (GT.CompTime(2, 1f))
                {
                    OpenItemInfo(target);
                    target = "";
                }
                break;
            case "1":
                if (GT.CompTime(2, 1f))
                {
                    OpenItemInfo(target);
                    target = "";
                }
                break;
            case "2":
                if (GT.CompTime(2, 1f))
                {
                    OpenItemInfo(target);
                    target = "";
                }
                break;
            case "3":
                if (GT.CompTime(2, 1f))
                {
                    OpenItemInfo(target);
                    target = "";
                }
                break;
            case "4":
                if (GT.CompTime(2, 1f))
                {
                    OpenItemInfo(target);
                    target = "";
                }
                break;
        }

	}

    /// <summary>
    /// Hides the four HUD buttons. Seek shows all four; Sinario shows only the menu and talk
    /// history.
    /// </summary>
    public void SetInterface_Off()
    {
        BTN_Menu.SetActive(false);
        gBag.gameObject.SetActive(false);
        BTN_NOTE.SetActive(false);
        BTN_TalkHistory.gameObject.SetActive(false);
    }

    public void SetInterface_Seek()
    {
        BTN_Menu.SetActive(true);
        gBag.gameObject.SetActive(true);
        BTN_NOTE.SetActive(true);
        BTN_TalkHistory.gameObject.SetActive(true);
    }

    public void SetInterface_Sinario()
    {
        BTN_Menu.SetActive(true);
        gBag.gameObject.SetActive(false);
        BTN_NOTE.SetActive(false);
        BTN_TalkHistory.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles the bag. From START the panel's y is tweened from 446 to 0 over 0.5 s; from WAIT it
    /// goes back to 446 over 0.2 s. Calls during OPEN or CLOSE match no case and are ignored, so a
    /// running tween is never interrupted.
    /// </summary>
    public void ClickBug()
    {
        switch(state)
        {
            case STATE.START:
                state = STATE.OPEN;
                LeanTween.value(gameObject, MoveItemPanel, 446f, 0f, 0.5f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=> {
                    state = STATE.WAIT;
                });

                break;
            case STATE.WAIT:
                state = STATE.CLOSE;
                LeanTween.value(gameObject, MoveItemPanel, 0f, 446f, 0.2f).setEase(LeanTweenType.easeInExpo).setOnComplete(() => {
                    state = STATE.START;
                });
                break;
        }
    }

    /// <summary>
    /// Tween callback that moves only the panel's local y, keeping x and z.
    /// </summary>
    private void MoveItemPanel(float val)
    {
        Vector3 pos = gPanel.transform.localPosition;
        pos.y = val;
        gPanel.transform.localPosition = pos;
    }

    /// <summary>
    /// Slot taps count only while the bag is fully open. The bag then closes and the slot's item is
    /// equipped or unequipped.
    /// </summary>
    public void ClickItem( string id)
    {
        if (state != STATE.WAIT)
            return;
        ClickBug();
        SetItem(id);
    }

    /// <summary>
    /// Each sprite name is the string GT.GetText returns for the room's ItemName file, the item id
    /// and 3. Slot i is active only while i is less than ItemFlag.Count: with 3 flags, slots 1 and
    /// 2 show and slots 3 and 4 hide. ItemFlag[0] never gets a slot of its own.
    /// </summary>
    public void ResetItemPicItem()
    {
        iItem[0].sprite = ResourceTool.ImgPrefab.loadSprite(GT.GetText("TextFile/Text/Item/ItemName" + GlobalSetting.core.GD.RoomID, GlobalSetting.core.CD.iUsingItem, 3));

        for(int i = 1; i < iItem.Length; i++)
        {
            if(i < GlobalSetting.core.GD.ItemFlag.Count)
            {
                iItem[i].gameObject.SetActive(true);
                iItem[i].sprite = ResourceTool.ImgPrefab.loadSprite(GT.GetText("TextFile/Text/Item/ItemName" + GlobalSetting.core.GD.RoomID, GlobalSetting.core.GD.ItemFlag[i].ID, 3));
            }
            else
            {
                iItem[i].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Parses the slot id and compares that slot's ItemFlag id with iUsingItem. On a match
    /// iUsingItem becomes "200"; otherwise that item becomes the one in use. The slots are then
    /// redrawn. A non-numeric id makes int.Parse throw, and an id past the end of ItemFlag throws
    /// on the index.
    /// </summary>
    public void SetItem(string id)
    {
        //取得選到的道具數字
        int num = int.Parse(id);
        //判斷目前Using加進來的道具是否為同樣道具
        if(GlobalSetting.core.CD.iUsingItem == GlobalSetting.core.GD.ItemFlag[num].ID)
        {
            GlobalSetting.core.CD.iUsingItem = "200";
        }else
        {
            GlobalSetting.core.CD.iUsingItem = GlobalSetting.core.GD.ItemFlag[num].ID;
        }
        ResetItemPicItem();

    }


    public int GetItem()
    {
        return iItemNum;
    }


    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Closes the menu and the HUD. iRePlay is raised from 0 to 1 only on the first return. User
    /// data is saved before core is asked to go back to the title.
    /// </summary>
    public void GotoMainTitle()
    {
        gMunu.SetActive(false);
        SetInterface_Off();
        if (GlobalSetting.core.iRePlay == 0)
        { GlobalSetting.core.iRePlay++; }
        GlobalSetting.core.SaveUserData();
        GlobalSetting.core.ReGotoGoTitle();
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);

    }

    /// <summary>
    /// The speed and the knob change only when the value differs; the click sound always plays.
    /// </summary>
    public void DspTextSlow()
    {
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
    /// Toggles the pause menu. On open, the three knobs are aligned with the stored music, sound
    /// and text-speed values; an unknown text speed leaves its knob in place.
    /// </summary>
    public void ClickMenu()
    {
        if (!gMunu.activeSelf)
        {
            gMunu.SetActive(true);
            if (GlobalSetting.core.aAudio.bMU == false)
            {
                Vector2 pos = gSetBTN1.transform.localPosition;
                pos.x = 210.0f;
                gSetBTN1.transform.localPosition = pos;
            }
            else if (GlobalSetting.core.aAudio.bMU == true)
            {
                Vector2 pos = gSetBTN1.transform.localPosition;
                pos.x = 125.0f;
                gSetBTN1.transform.localPosition = pos;
            }

            if (GlobalSetting.core.aAudio.bSE == false)
            {
                Vector2 pos = gSetBTN2.transform.localPosition;
                pos.x = 210.0f;
                gSetBTN2.transform.localPosition = pos;
            }
            else if (GlobalSetting.core.aAudio.bSE == true)
            {
                Vector2 pos = gSetBTN2.transform.localPosition;
                pos.x = 125.0f;
                gSetBTN2.transform.localPosition = pos;
            }

            switch (GlobalSetting.core.GetTextSpeed())
            {
                case (int)GlobalSetting.TEXT_SPEED.SLOW:
                    {
                        Vector2 pos = gSetBTN3.transform.localPosition;
                        pos.x = 125.0f;
                        gSetBTN3.transform.localPosition = pos;
                    }
                    break;
                case (int)GlobalSetting.TEXT_SPEED.NORMAL:
                    {
                        Vector2 pos = gSetBTN3.transform.localPosition;
                        pos.x = 210.0f;
                        gSetBTN3.transform.localPosition = pos;
                    }
                    break;
                case (int)GlobalSetting.TEXT_SPEED.FAST:
                    {
                        Vector2 pos = gSetBTN3.transform.localPosition;
                        pos.x = 300.0f;
                        gSetBTN3.transform.localPosition = pos;
                    }
                    break;
            }

            GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        }
        else
        {
            gMunu.SetActive(false);
            GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        }
    }

    public void CloseMenu()
    {
        gMunu.SetActive(false);
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    /// <summary>
    /// Music on sets bMU, starts playback and moves the knob to 125; off stops playback and moves
    /// the knob to 210. Both play the click sound regardless.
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
    /// The sound-effect toggles only flip bSE and move the knob. No playback is started or stopped.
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
    /// A press on slot "0" to "4" records it as target and calls GT.SetTime(2), with the same 2
    /// that Update passes to GT.CompTime. Other ids do nothing.
    /// </summary>
    public void MouseDown(string id)
    {
        switch(id)
        {
            case "0":
                target = id;
                GT.SetTime(2);
                break;
            case "1":
                target = id;
                GT.SetTime(2);
                break;
            case "2":
                target = id;
                GT.SetTime(2);
                break;
            case "3":
                target = id;
                GT.SetTime(2);
                break;
            case "4":
                target = id;
                GT.SetTime(2);
                break;
        }
    }
    /// <summary>
    /// A release on a different slot, or after a hold has already opened the popup, only clears
    /// target. A matching release counts as a tap: slot 0 toggles the bag, and slots 1 to 4 go
    /// through ClickItem.
    /// </summary>
    public void MouseUp(string id)
    {
        if (target != id)
        {
            target = "";
            return;
        }
        target = "";
        switch (id)
        {
            case "0":
                ClickBug();
                break;
            case "1":
                ClickItem(id);
                break;
            case "2":
                ClickItem(id);
                break;
            case "3":
                ClickItem(id);
                break;
            case "4":
                ClickItem(id);
                break;
        }
    }

    public void GetItem_ShowInfo(string sID)
    {
        // Opens an Item_Info popup for an explicit item id and stores it in gInfo, replacing any
        // earlier reference.
        gInfo = GT.Instantiate("Prefab/Item_Info", "Item_Info", transform);
        gInfo.GetComponent<Item_Info>().SetItem(sID);

    }

    /// <summary>
    /// Slot "0" shows the item in use; slots "1" to "4" show the ItemFlag entry at that index.
    /// </summary>
    private void OpenItemInfo( string str)
    {
        gInfo = GT.Instantiate("Prefab/Item_Info", "Item_Info", transform);
        switch (str)
        {
            case "1":
            case "2":
            case "3":
            case "4":
                gInfo.GetComponent<Item_Info>().SetItem(GlobalSetting.core.GD.ItemFlag[int.Parse(str)].ID);
                break;
            case "0":
                gInfo.GetComponent<Item_Info>().SetItem(GlobalSetting.core.CD.iUsingItem);
                break;
        }

        
    }

    public void CloseItemInfo()
    {
        // Destroys the popup currently held in gInfo.
        Destroy(gInfo);
    }

    /// <summary>
    /// Opening rebuilds the pages from the current notebook data; closing hides the panel.
    /// </summary>
    public void ClickNotebook()
    {
        if (!gNotebook.activeSelf)
        {
            gNotebook.SetActive(true);

            initnotebookPages();
        }
        else
        {
            gNotebook.SetActive(false);
            GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    public void CloseNotebook()
    {
        gNotebook.SetActive(false);
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    private void InitTestNotebookItems()
    {
        for (int i = 0; i < UnityEngine.Random.Range(1, 1000); i++)
        {
            m_NotebookItemsList.Add(GlobalData.newNote((i + 1).ToString(), UnityEngine.Random.Range(0, 1000).ToString()));
        }
    }
    /// <summary>
    /// Hides the navigation and clears the text, then copies the notebook and sets the page count
    /// to half the note count, rounded up. For example, 5 notes give 3 pages with isPageBothDsp
    /// false, and 4 notes give 2 pages. The notebook opens on the last page.
    /// </summary>
    public void initnotebookPages()
    {
        // 每次打開初始化全部隱藏 接著在bind才dsp
        m_BtnNext.SetActive(false);
        m_BtnPrev.SetActive(false);
        m_BtnFirst.SetActive(false);
        m_BtnLast.SetActive(false);
        m_PageDspText.text = "";
        m_NoteDspLeftText.text = "";
        m_NoteDspRightText.text = "";
        m_NotebookItemsList = null;
        m_NotebookItemsList = new List<GlobalData.Note>(GlobalSetting.core.GD.Notebook);// 依照加入順序 FiFo  
        m_ItemsCount = m_NotebookItemsList.Count;

        // With 0 notes, the even branch sets m_PageCount to 0, so BindPage returns early and the
        // notebook stays blank.
        if (m_ItemsCount % 2 == 0)
        {
            isPageBothDsp = true;
            m_PageCount = m_ItemsCount / 2;
        }
        else
        {
            isPageBothDsp = false;
            m_PageCount = (m_ItemsCount / 2) + 1;
        }
        m_PageIndex = m_PageCount;
        BindPage(m_PageIndex);
    }
    /// <summary>
    /// The navigation handlers ignore an empty notebook and any move past either end. Only a real
    /// page change rebinds the page and plays the page sound.
    /// </summary>
    public void FirstPage()
    {
        if (m_PageCount <= 0)
        {
            return;
        }

        if (m_PageIndex <= 1)
        {
            return;
        }

        m_PageIndex = 1;
        BindPage(m_PageIndex);
        m_PageDspText.text = string.Format("  {0}  /  {1}  ", m_PageIndex.ToString(), m_PageCount.ToString());
        GlobalSetting.core.aAudio.PlaySE("page", 1.0f);
    }

    public void LastPage()
    {
        if (m_PageCount <= 0)
        {
            return;
        }

        if (m_PageIndex >= m_PageCount)
        {
            return;
        }

        m_PageIndex = m_PageCount;
        BindPage(m_PageIndex);
        m_PageDspText.text = string.Format("  {0}  /  {1}  ", m_PageIndex.ToString(), m_PageCount.ToString());
        GlobalSetting.core.aAudio.PlaySE("page", 1.0f);
    }
    public void NextPage()
    {
        if (m_PageCount <= 0)
        {
            return;
        }

        if (m_PageIndex >= m_PageCount)
        {
            return;
        }

        m_PageIndex = m_PageIndex + 1;
        if (m_PageIndex >= m_PageCount)
        {
            m_PageIndex = m_PageCount;
        }

        BindPage(m_PageIndex);
        m_PageDspText.text = string.Format("  {0}  /  {1}  ", m_PageIndex.ToString(), m_PageCount.ToString());
        GlobalSetting.core.aAudio.PlaySE("page", 1.0f);
    }

    public void PreviousPage()
    {
        if (m_PageCount <= 0)
        {
            return;
        }

        if (m_PageIndex <= 1)
        {
            return;
        }

        m_PageIndex = m_PageIndex - 1;
        if (m_PageIndex < 1)
        {
            m_PageIndex = 1;
        }

        BindPage(m_PageIndex);
        m_PageDspText.text = string.Format("  {0}  /  {1}  ", m_PageIndex.ToString(), m_PageCount.ToString());
        GlobalSetting.core.aAudio.PlaySE("page", 1.0f);
    }

    // item 依照Page顯示一個或兩個
    private string BindPageText(int idx)
    {
        // Builds rich text for note idx. The header has the 1-based number (idx 4 shows [ 5 ]) and
        // the label, followed by the body and a footer with the timestamp and noteAt. Sizes and
        // colors come from GlobalSetting.Config. Every "<br>" in the result, including those in
        // note data, becomes a newline.
        string pageData_str = "<b>" + "<size=" + GlobalSetting.Config.NOTEBOOK_HEAD_FONT_SIZE + "> <color=" + GlobalSetting.Config.NOTEBOOK_HEAD_FONT_COLOR + ">[ <color=" + GlobalSetting.Config.NOTEBOOK_HEAD_NUM_FONT_COLOR + ">" + (idx+1) + "</color> ] " + m_NotebookItemsList[idx].noteLabel + "</color> </size> </b>\n\n<size=" + GlobalSetting.Config.NOTEBOOK_CONTENT_FONT_SIZE + "><color=" + GlobalSetting.Config.NOTEBOOK_CONTENT_FONT_COLOR + ">" + m_NotebookItemsList[idx].noteData + "</color> </size>\n\n\n<size=" + GlobalSetting.Config.NOTEBOOK_FOOTER_FONT_SIZE + "> <color=" + GlobalSetting.Config.NOTEBOOK_FOOTER_FONT_COLOR + ">" + m_NotebookItemsList[idx].noteTimestamp + "\n@古董旅店( " + m_NotebookItemsList[idx].noteAt + " )</color> </size>";
        pageData_str = pageData_str.Replace("<br>", "\n");

        GlobalSetting.core.Print("########> BindPageText  :  " + pageData_str);
        return pageData_str;
    }

    private void BindPageData(int indexLeft, int indexRight)
    {

        // A negative index blanks that side, which is how a lone final note is shown.
        if (indexLeft >= 0)
        {
            m_NoteDspLeftText.text = BindPageText(indexLeft);
        }
        else
        {
            m_NoteDspLeftText.text = "";
        }

        if (indexRight >= 0)
        {
            m_NoteDspRightText.text = BindPageText(indexRight);
        }
        else
        {
            m_NoteDspRightText.text = "";
        }
    }
    private void BindPage(int index)
    {

        GlobalSetting.core.Print("########> BindPage [" + index + "]  , m_PageCount [  " + m_PageCount + " ]");
        m_PageDspText.text = "";
        // With no list or no notes, the page label is left empty and nothing is bound.
        if (m_NotebookItemsList == null || m_ItemsCount <= 0)
        {
            return;
        }

        if (index < 0 || index > m_ItemsCount)
        {
            return;
        }
        // A single page hides all navigation and binds note 0, plus note 1 only when the count is
        // even.
        if (m_PageCount == 1)
        {
            m_BtnNext.SetActive(false);
            m_BtnPrev.SetActive(false);
            m_BtnFirst.SetActive(false);
            m_BtnLast.SetActive(false);
            // 只有一頁 都沒action
            if (isPageBothDsp)
            {
                BindPageData(0, 1);
            }
            else
            {
                BindPageData(0, -1);
            }
        }
        else if (m_PageCount > 1)
        {
            // Page n binds notes (n-1)*2 and the next one; page 3 binds 4 and 5. On the last page
            // of an odd count, the right side is dropped.
            int idx_left = (index - 1) * 2;
            int idx_right = idx_left + 1;
            // 大於一頁
            if (index == m_PageCount)
            {
                m_BtnNext.SetActive(false);
                m_BtnPrev.SetActive(true);
                m_BtnFirst.SetActive(true);
                m_BtnLast.SetActive(false);
                if (!isPageBothDsp)
                {
                    idx_right = -1;
                }
            }
            else if (index == 1)
            {
                m_BtnNext.SetActive(true);
                m_BtnPrev.SetActive(false);
                m_BtnFirst.SetActive(false);
                m_BtnLast.SetActive(true);
            }
            else
            {
                m_BtnNext.SetActive(true);
                m_BtnPrev.SetActive(true);
                m_BtnFirst.SetActive(true);
                m_BtnLast.SetActive(true);
            }

            BindPageData(idx_left, idx_right);
        }

        // The label reads m_PageIndex rather than the index argument, producing text such as "  3
        // /  3  ".
        m_PageDspText.text = string.Format("  {0}  /  {1}  ", m_PageIndex.ToString(), m_PageCount.ToString());
    }
}
