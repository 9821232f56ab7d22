// Issue 4: a room played from New Game: loading, story, search, bag, notebook, talk log, menu, room change.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
    /// <summary>
    /// The talk board's text object, which Say and the tests read for the current line.
    /// </summary>
    const string Board = "Root/TalkSys/Board/BG/Text";

    static string Say() { return Play.Text(Board); }

    /// <summary>Clicks a room object, then reads the talk it starts (completed by a click).</summary>
    static string Search(string item)
    {
        // Waits 1 s so the object's talk has started, then clicks once so its first line is shown
        // complete rather than half typed.
        Play.Do("click Root/Seek/Object/" + item);
        Play.Wait(1f);
        Play.Do("click Root/TalkSys/Click");
        Play.Wait(0.1f);
        // An object with no talk leaves the board hidden, so an empty string is returned instead
        // of reading a missing object.
        string said = Play.Shown(Board) ? Say() : string.Empty;
        // Clicks through any remaining lines so the next Search starts from the searching state.
        Play.TalkToSeek();
        return said;
    }

    static void UseItem(int slot)
    {
        // Slot 0 opens the bag and the slot number then picks that item. The later test expects
        // the bag panel back at y 446 after picking.
        Play.Slot(0);
        Play.Slot(slot);
    }

    [Fact]
    public void NewGameLoadsRoomOneAndPlaysItsStory()
    {
        Play.Start();
        Play.Wait(5f);
        Play.Do("click Title/Panel/NewGame");
        Play.Wait(0.2f);
        // 0.2 s after New Game the loading screen is up with one of the four characters. 1.2 s
        // later it must be gone.
        Assert.True(Play.Shown("Root/Loading/Loading/Chara"));
        Assert.Contains(Play.Text("Root/Loading/Loading/Name"), new[] { "陽介", "雅人", "管家", "小女孩" });
        Assert.True(Play.Shown("Root/BackGround"));
        Play.Wait(1.2f);
        Assert.False(Play.Shown("Root/Loading"));

        // Polls every 0.02 s, at most 1000 times (20 s), until the board shows any text.
        for (int n = 0; n < 1000 && (!Play.Shown(Board) || Say().Length == 0); n++) Play.Wait(0.02f);
        // The line is still being typed, so it differs from the full text until the click below
        // completes it.
        Assert.NotEqual("……這裡是哪裡？", Say());
        Play.Do("click Root/TalkSys/Click");
        Play.Wait(0.1f);
        Assert.Equal("……這裡是哪裡？", Say());
        // This second click moves to the next line; the 2 s wait lets it type out.
        Play.Do("click Root/TalkSys/Click");
        Play.Wait(2f);
        Assert.StartsWith("頭好痛", Say());

        Play.Next();
        Play.Next();
        // After two more lines the light mask sits at 0.7 alpha, and one line later it is fully
        // cleared.
        Assert.Equal(0.7f, Play.Get<CanvasGroup>("Root/Seek/LightMask").alpha);
        Play.Next();
        Assert.Equal(0f, Play.Get<CanvasGroup>("Root/Seek/LightMask").alpha);
        Assert.StartsWith("我去走廊看看", Say());
        // Two Skip presses, 0.1 s apart, jump past the remaining lines to the line where the
        // character leaves.
        Play.Do("click Root/TalkSys/Skip");
        Play.Wait(0.1f);
        Play.Do("click Root/TalkSys/Skip");
        Play.Wait(2f);
        Assert.Equal("雅人學長離開了房間。", Say());
        Play.TalkToSeek();
        Assert.True(Play.Seeking);
        Assert.Contains("<RoomST>999</RoomST>", File.ReadAllText(Path.Combine(Play.SaveDir, "GlobalData.xml")));
        // When TalkToSeek clicks through instead, the log's newest entry starts with 等等. The
        // skipped lines here must leave no such entry.
        Assert.DoesNotContain(Play.Core.TalkHistory.TalkItemList, t => t.charTalk.StartsWith("等等"));
    }

    [Fact]
    public void SearchingRunsEachActAndFlagsChangeTheRoom()
    {
        Play.NewGameToSeek();
        // Closes the item info panel, which is open when searching begins, so the clicks below
        // reach room objects.
        Play.Do("click Root/UserInterFace/Item_Info");
        Assert.Equal("插著枯萎的玫瑰。", Search("Item_108"));
        // The same drawer gives a different line after the talk with Chara_5, so that talk changes
        // which act the drawer runs.
        Assert.Equal("書桌的抽屜，上了鎖。", Search("Item_102"));
        Assert.StartsWith("書桌的抽屜？", Search("Chara_5"));
        Assert.True(Play.Shown("Root/Seek/Object/Chara_5"));
        Assert.Equal("抽屜上了鎖，要用鑰匙才打得開。", Search("Item_102"));
        Assert.False(Play.Shown("Root/Seek/Object/Item_103"));

        // With the key (101) in use, opening the drawer consumes it. The hand returns to 200, and
        // the list becomes 200 then 109, with index 0 holding the empty hand.
        UseItem(1);
        Assert.Equal("101", Play.Core.CD.iUsingItem);
        Assert.StartsWith("用鑰匙打開了抽屜", Search("Item_102"));
        Assert.Equal("200", Play.Core.CD.iUsingItem);
        Assert.Equal(new[] { "200", "109" }, Play.Core.GD.ItemFlag.Select(f => f.ID));
        Assert.Equal("Pic/Item/109", Play.Get<UnityEngine.UI.Image>("Root/UserInterFace/Bag/Panel/Item1").sprite.name);
        Assert.True(Play.Shown("Root/Seek/Object/Item_103"));

        // Item_105 switches to sub-room 1 and hides itself; Item_106 brings it back.
        Play.Do("click Root/Seek/Object/Item_105");
        Play.Wait(0.5f);
        Assert.Equal(1, Play.Core.GD.SubRoomID);
        Assert.False(Play.Shown("Root/Seek/Object/Item_105"));
        Play.Do("click Root/Seek/Object/Item_106");
        Play.Wait(0.5f);
        Assert.True(Play.Shown("Root/Seek/Object/Item_105"));
    }

    [Fact]
    public void BagPicksTheItemInUseAndShowsItsInfo()
    {
        Play.NewGameToSeek();
        Assert.Equal("小鑰匙", Play.Text("Root/UserInterFace/Item_Info/Name"));
        Play.Do("click Root/UserInterFace/Item_Info");
        Play.Wait(0.1f);
        Assert.False(Play.Shown("Root/UserInterFace/Item_Info"));
        Transform panel = Play.Find("Root/UserInterFace/Bag/Panel").transform;
        // The bag panel sits at y 0 when open and at 446 when closed; each Slot(0) toggles it.
        Play.Slot(0);
        Assert.Equal(0f, panel.localPosition.y);
        Play.Slot(0);
        Assert.Equal(446f, panel.localPosition.y);

        UseItem(1);
        Assert.Equal("101", Play.Core.CD.iUsingItem);
        Assert.Equal(446f, panel.localPosition.y);
        Assert.Equal("Pic/Item/101", Play.Get<UnityEngine.UI.Image>("Root/UserInterFace/Bag/Using").sprite.name);
        // Picking the item already in use puts it away again, leaving 200.
        UseItem(1);
        Assert.Equal("200", Play.Core.CD.iUsingItem);

        Play.Slot(0);
        // Holding slot 1 for 1.1 s shows the item's info instead of choosing it, so the hand stays
        // at 200.
        Play.Slot(1, hold: 1.1f);
        Assert.Equal("小鑰匙", Play.Text("Root/UserInterFace/Item_Info/Name"));
        Assert.Equal("200", Play.Core.CD.iUsingItem);
    }

    [Fact]
    public void NotebookShowsTwoNotesAPage()
    {
        Play.NewGameToSeek();
        Play.Do("click Root/UserInterFace/Note");
        // Page text is "  page  /  total  ". Two notes fill one page, left and right.
        Assert.Equal("  1  /  1  ", Play.Text("Root/UserInterFace/Notebook/Page"));
        Assert.Contains("309號房", Play.Text("Root/UserInterFace/Notebook/Left"));
        Assert.Contains("雅人學長", Play.Text("Root/UserInterFace/Notebook/Right"));
        Play.Do("click Root/UserInterFace/Notebook/Close");
        Assert.False(Play.Shown("Root/UserInterFace/Notebook"));
        // Adds notes 3 to 5 straight into the data. Five notes at two a page make three pages, and
        // the book reopens on the last page, with note 5 on the left and the right page empty.
        for (int i = 3; i <= 5; i++) Play.Core.GD.AddNote("note " + i, "text");
        Play.Do("click Root/UserInterFace/Note");
        Assert.Equal("  3  /  3  ", Play.Text("Root/UserInterFace/Notebook/Page"));
        Assert.Contains("note 5", Play.Text("Root/UserInterFace/Notebook/Left"));
        Assert.Equal(string.Empty, Play.Text("Root/UserInterFace/Notebook/Right"));
        // Next is hidden on the last page and Prev on the first; a middle page shows Next and
        // First.
        Assert.False(Play.Shown("Root/UserInterFace/Notebook/Next"));
        Play.Do("click Root/UserInterFace/Notebook/Prev");
        Assert.Contains("note 3", Play.Text("Root/UserInterFace/Notebook/Left"));
        Assert.True(Play.Shown("Root/UserInterFace/Notebook/Next") && Play.Shown("Root/UserInterFace/Notebook/First"));
        Play.Do("click Root/UserInterFace/Notebook/First");
        Assert.Equal("  1  /  3  ", Play.Text("Root/UserInterFace/Notebook/Page"));
        Assert.False(Play.Shown("Root/UserInterFace/Notebook/Prev"));
        Play.Do("click Root/UserInterFace/Notebook/Next", "click Root/UserInterFace/Notebook/Last");
        Assert.Equal("  3  /  3  ", Play.Text("Root/UserInterFace/Notebook/Page"));
        // Timestamps use yyyy/MM/dd HH:mm:ss. The newest note, index 4, must have been written
        // within a minute of now.
        Assert.Matches(@"\d{4}/\d\d/\d\d \d\d:\d\d:\d\d", Play.Core.GD.Notebook[0].noteTimestamp);
        System.DateTime written = System.DateTime.ParseExact(Play.Core.GD.Notebook[4].noteTimestamp, "yyyy/MM/dd HH:mm:ss", null);
        Assert.InRange((System.DateTime.Now - written).TotalMinutes, -1, 1);
    }

    [Fact]
    public void TalkLogListsTheStoryNewestFirst()
    {
        Play.NewGameToSeek();
        Play.Do("click Root/UserInterFace/TalkHistory");
        Play.Wait(0.1f);
        Transform content = Play.Find("Root/TalkReview/List/Content").transform;
        // Five story lines give five entries, newest first: item 0 carries index [5] and item 4 is
        // the first line spoken.
        Assert.Equal(5, content.childCount);
        Assert.Contains("[5]", Play.Get<TalkReviewItem>("Root/TalkReview/List/Content/TalkReviewItem_0").m_idx.text);
        Assert.StartsWith("等等", Play.Text("Root/TalkReview/List/Content/TalkReviewItem_0/Talk"));
        Assert.Equal("頭好痛……\n我怎麼會在飯店的房間裡？", Play.Text("Root/TalkReview/List/Content/TalkReviewItem_4/Talk"));
        Play.Do("click Root/TalkReview/Close");
        Play.Wait(0.1f);
        Assert.False(Play.Shown("Root/TalkReview"));
    }

    [Fact]
    public void InGameMenuSettingsAndBackToTheTitle()
    {
        Play.NewGameToSeek();
        Play.Do("click Root/UserInterFace/Menu");
        Assert.True(Play.Shown("Root/UserInterFace/MenuPanel"));
        // Fast moves the slider to x 300 and sets TextDspSpeed to 2; Sound Off clears bSE.
        Play.Do("click Root/UserInterFace/MenuPanel/TextSpeed/Fast", "click Root/UserInterFace/MenuPanel/Sound/Off");
        Assert.Equal(300f, Play.Find("Root/UserInterFace/MenuPanel/TextSpeed/Slider").transform.localPosition.x);
        Assert.Equal(2, Play.Core.GD.TextDspSpeed);
        Assert.False(Play.Core.aAudio.bSE);
        Play.Do("click Root/UserInterFace/Menu");
        Assert.False(Play.Shown("Root/UserInterFace/MenuPanel"));
        // The menu's title button needs the menu open first. The test expects the speed setting in
        // GlobalData.xml after the 3 s wait.
        Play.Do("click Root/UserInterFace/Menu", "click Root/UserInterFace/MenuPanel/GotoMainTitle");
        Play.Wait(3f);
        Assert.True(Play.Shown("Title/Panel/Continue"));
        Assert.False(Play.Shown("Root/UserInterFace"));
        Assert.Contains("<TextDspSpeed>2</TextDspSpeed>", File.ReadAllText(Path.Combine(Play.SaveDir, "GlobalData.xml")));
    }

    /// <summary>The editor's room one: an item's talk, then these script lines in its place.</summary>
    static CharaTalkBalance Script(params string[] lines)
    {
        // Starts the editor's room one at stage 999 and clicks Item_108 to open a talk. SetTalk
        // then replaces that talk with the given lines, each split on commas. A trailing comma
        // leaves an empty last field.
        Play.Editor();
        Play.Do("click Root/Seek/Object/Item_108");
        Play.Wait(1f);
        Play.Get<TalkSys>("Root/TalkSys").SetTalk(lines.Select(l => l.Split(',')).ToArray());
        Play.Wait(3f);
        return Play.Get<CharaTalkBalance>("Root/TalkSys/Chara");
    }

    [Fact]
    public void ScriptLinesThatCannotRunAreSkippedAndTheTalkEnds()
    {
        // Standard error is captured to look for logged exceptions. The finally block restores it
        // even when the script throws, so later tests write to the real stream.
        TextWriter saved = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            // Each line lacks fields, has an empty field or uses an unknown word. The talk must
            // still reach searching, with nothing logged as an exception.
            Script("IMG_PROCESS,ON", "IMG_PROCESS,X,Key", "IMG_PROCESS,ON,", "IMG_PROCESS,SPIN,Key", "IMG_PROCESS,ON,Key,0,0",
                "IMG_PROCESS,SCALE,Key,1", "IMG_PROCESS,ZOOM_FADE,Key,1", "TALK,陽介,1", "TALK,陽介,1,頭好痛@r", "EVENT,TextFile/Text/Event/NONE");
            Play.TalkToSeek();
        }
        finally { System.Console.SetError(saved); }
        Assert.True(Play.Seeking);
        Assert.DoesNotContain("Exception in", log.ToString());
    }

    [Fact]
    public void PortraitsKeepTheirSpeakerAndFaceAsOthersComeAndGo()
    {
        // Portraits enter, are replaced and leave around two spoken lines. C_O,LEF,9 names a
        // character not on stage.
        CharaTalkBalance stage = Script("C_I,LEF,1", "C_I,MID,2", "C_I,RIG,2", "C_I,RIG,3", "SETFACE,3,2", "TALK,梨乃,2,嗯。",
            "C_O,LEF,1", "C_P", "C_O,LEF,9", "TALK,雅人,3,走吧。", "C_I,RIG,5", "SETFACE,5,1", "C_I,RIG,7", "TALK,,7,……",
            "C_OA", "C_OA", "END");
        Play.Next();
        // After the first Next, slot 1 shows character 3 at scale 1, with the face set by
        // SETFACE,3,2 still on it.
        Assert.Equal("3", stage.iImage[1].name);
        Assert.Equal(1f, stage.iImage[1].transform.localScale.x);
        Assert.True(stage.iFace[1].gameObject.activeSelf);
        Assert.Equal("Pic/Chara/3_2", stage.iFace[1].sprite.name);
        Play.Next();
        // Character 7 replaced 5 on the right, so the face set for 5 does not carry over and is
        // hidden.
        Assert.Equal("7", stage.iImage[2].name);
        Assert.False(stage.iFace[2].gameObject.activeSelf);
        Play.TalkToSeek();
        Assert.True(Play.Seeking);
    }

    /// <summary>Room 1 to its door: the butler, the drawer with the key, then the door's code.</summary>
    internal static void PlayRoomOneToTheDoor()
    {
        Play.NewGameToSeek();
        Play.Do("click Root/UserInterFace/Item_Info");
        // The butler's talk sets the flag the drawer needs. The key is then picked, the drawer
        // opened and the info for the found item closed before the door (Item_104) is clicked.
        Search("Chara_5");
        UseItem(1);
        Search("Item_102");
        Play.Do("click Root/UserInterFace/Item_Info", "click Root/Seek/Object/Item_104");
        Play.Wait(1f);
        Play.Next();
        Play.Wait(3f);
    }

    [Fact]
    public void ChangeRoomSavesLoadsRoomTwoAndContinueResumesThere()
    {
        PlayRoomOneToTheDoor();
        // Enters 9, 4, 2, 7 on the door's keypad and then presses Check.
        foreach (string digit in new[] { "9", "4", "2", "7" }) Play.Do("click Root/TalkSys/Game/Game017/Key" + digit);
        Play.Do("click Root/TalkSys/Game/Game017/Check");
        Play.Wait(1f);
        Assert.Equal("密碼鎖打開了。", Say());
        Play.Next();
        Assert.Equal(2, Play.Core.GD.RoomID);
        Assert.True(Play.Shown("Root/Loading"));
        // The room change writes RoomID 2 to account.xml before room two's objects appear.
        Assert.Contains("<RoomID>2</RoomID>", File.ReadAllText(Path.Combine(Play.SaveDir, "account.xml")));
        Assert.True(Play.Shown("Root/Seek/Object/Item_201"));

        // Restarts with the same save folder so Continue loads that account and resumes in room
        // two.
        Play.Start(saveDir: Play.SaveDir);
        Play.Wait(5f);
        Play.Do("click Title/Panel/Continue");
        Play.Wait(5f);
        Assert.Equal(2, Play.Core.GD.RoomID);
        Assert.Contains("圖書館", Say());
    }
}
