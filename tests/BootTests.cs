// Issue 3: boot, logo and title; settings; new game and continue; the room picker; the save rules.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh run with Play.Start and then drives it by game time (Play.Wait) and
/// text commands (Play.Do), checking what is shown, the core's state and the files in Play.SaveDir.
/// </summary>
public class BootTests
{
    [Fact]
    public void FirstStartWritesTheSaveShowsTheLogoThenTheTitle()
    {
        Play.Start();
        // The three save files must already exist 0.1 s after the first start, before the logo has
        // finished.
        Play.Wait(0.1f);
        Assert.True(Play.Shown("LOGO"));
        foreach (string file in new[] { "GlobalData.xml", "account.xml", "account_orders.xml" })
            Assert.True(File.Exists(Path.Combine(Play.SaveDir, file)));
        // The logo is still expected at 2.4 s (0.1 + 2.3) and gone by 2.7 s, so its time on screen
        // falls between those two marks.
        Play.Wait(2.3f);
        Assert.True(Play.Shown("LOGO"));
        Play.Wait(0.3f);
        Assert.False(Play.Shown("LOGO"));
        Play.Wait(2f);
        Assert.True(Play.Shown("Title/Panel/NewGame"));
        // A first run has no save, so the title offers only New Game.
        Assert.False(Play.Shown("Title/Panel/Continue"));

        // Passing the same directory makes the second run read the files the first one wrote,
        // which is what brings Continue onto the title.
        Play.Start(saveDir: Play.SaveDir);
        Play.Wait(5f);
        Assert.True(Play.Shown("Title/Panel/Continue"));
    }

    [Fact]
    public void TitleSettingsPlaceTheSlidersAndKeepTheTextSpeed()
    {
        Play.Start();
        Play.Wait(5f);
        Play.Do("click Title/Panel/Setup");
        Assert.True(Play.Shown("Title/Setting"));
        // The tests only ever see the sliders at x 125 or 210; Slow text speed is saved as 0 and
        // later reappears as the slider at 125.
        Assert.Equal(125f, Play.Find("Title/Setting/Music/Slider").transform.localPosition.x);
        Assert.Equal(210f, Play.Find("Title/Setting/TextSpeed/Slider").transform.localPosition.x);
        Play.Do("click Title/Setting/Music/Off", "click Title/Setting/Sound/Off", "click Title/Setting/TextSpeed/Fast");
        Assert.False(Play.Core.aAudio.bMU);
        Assert.False(Play.Core.aAudio.bSE);
        // Sound Off is expected to move the sound slider to 210.
        Assert.Equal(210f, Play.Find("Title/Setting/Sound/Slider").transform.localPosition.x);
        Play.Do("click Title/Setting/Music/On", "click Title/Setting/TextSpeed/Slow", "click Title/Setting/Back");
        Assert.True(Play.Core.aAudio.bMU);
        Assert.True(Play.Shown("Title/Panel"));
        // Clicking Back is expected to write GlobalData.xml at once, with the text speed chosen
        // last (Slow, saved as 0).
        Assert.Contains("<TextDspSpeed>0</TextDspSpeed>", File.ReadAllText(Path.Combine(Play.SaveDir, "GlobalData.xml")));

        Play.Start(saveDir: Play.SaveDir);
        Play.Wait(5f);
        Play.Do("click Title/Panel/Setup");
        // After the restart the saved speed 0 comes back as the slider at 125, not the 210 a fresh
        // run showed.
        Assert.Equal(125f, Play.Find("Title/Setting/TextSpeed/Slider").transform.localPosition.x);
        Play.Do("click Title/Setting/ExitGame");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NewGameOnASaveAsksFirstAndContinueLoadsIt()
    {
        // NewGameToSeek leaves a save behind; its RoomST 999 and flag F1 at 1 are what Continue is
        // expected to bring back.
        Play.NewGameToSeek();
        string dir = Play.SaveDir;
        Play.Start(saveDir: dir);
        Play.Wait(5f);
        Play.Do("click Title/Panel/NewGame");
        Assert.True(Play.Shown("Title/ReplayNewGame"));
        // Cancel must leave the save untouched, so Continue is still offered.
        Play.Do("click Title/ReplayNewGame/Cancel");
        Assert.True(Play.Shown("Title/Panel/Continue"));
        Play.Do("click Title/Panel/Continue");
        Play.Wait(2f);
        Assert.True(Play.Seeking);
        Assert.Equal(999, Play.Core.GD.RoomST);
        Assert.Equal(1, Play.Core.GD.Flag[Play.Core.GD.FindFlag("F1")].ST);

        Play.Start(saveDir: dir);
        Play.Wait(5f);
        // Confirming New Game over a save resets RoomST and flag F1 to 0 and hands control to a
        // GameCtrl.
        Play.Do("click Title/Panel/NewGame", "click Title/ReplayNewGame/Ok");
        Play.Wait(2f);
        Assert.Equal(0, Play.Core.GD.RoomST);
        Assert.Equal(0, Play.Core.GD.Flag[Play.Core.GD.FindFlag("F1")].ST);
        Assert.IsType<GameCtrl>(Play.Core.GetController());
    }

    [Fact]
    public void HiddenRoomPickerStartsInTheChosenRoom()
    {
        Play.Start();
        Play.Wait(5f);
        // The picker needs Hidden1 and Hidden2 clicked alternately 20 times and then Hidden3
        // twice; one click of Hidden3 is checked not to open it.
        for (int i = 0; i < 20; i++) Play.Do("click Title/Hidden1", "click Title/Hidden2");
        Play.Do("click Title/Hidden3");
        Assert.False(Play.Shown("Title/RoomChoice"));
        Play.Do("click Title/Hidden3");
        Assert.True(Play.Shown("Title/RoomChoice"));
        Assert.Equal(22, Play.Get<UnityEngine.UI.Dropdown>("Title/RoomChoice/Room").options.Count);
        // SubRoom option 7 is expected to read "99".
        Assert.Equal("99", Play.Get<UnityEngine.UI.Dropdown>("Title/RoomChoice/SubRoom").options[7].text);
        Play.Do("set Title/RoomChoice/Room value 7", "click Title/RoomChoice/Start");
        Play.Wait(5f);
        // Picker entry 7 starts room 2, so the dropdown index is not the room id.
        Assert.Equal(2, Play.Core.GD.RoomID);
        Assert.Contains("圖書館", Play.Text("Root/TalkSys/Board/BG/Text"));
    }

    [Fact]
    public void HiddenRoomPickerBuildsARoomWithNoStoryAndSearches()
    {
        Play.Start();
        Play.Wait(5f);
        // Entry 1 gives room 8 and, with sub-room 0, goes straight to searching with the room's
        // background and item 200 in the bag.
        Play.PickRoom(1, 0);
        Play.Wait(3f);
        Assert.Equal(8, Play.Core.GD.RoomID);
        Assert.True(Play.Seeking);
        Assert.Equal("Pic/BG/BG_08_00", Play.Get<UnityEngine.UI.Image>("Root/BackGround/BG").sprite.name);
        Assert.Equal("Pic/Item/Item_200", Play.Get<UnityEngine.UI.Image>("Root/UserInterFace/Bag/Using").sprite.name);
        Assert.False(Play.Shown("Root/Loading"));
    }

    [Fact]
    public void SaveRules()
    {
        Play.Start();
        Play.Wait(0.1f);
        GlobalSetting core = Play.Core;
        string account = Path.Combine(Play.SaveDir, "account.xml");
        // An account naming room 0 with stage 7 is expected to load as room 1 while keeping stage
        // 7.
        core.account.RoomID = 0;
        core.account.RoomST = 7;
        GT.Seialize_a(account, core.account);
        core.LoadUserData();
        Assert.Equal(1, core.GD.RoomID);
        Assert.Equal(7, core.GD.RoomST);

        core.GD.RoomID = 5;
        core.SaveUserData();
        // With account.xml gone, loading is expected to take room 5 from GlobalData.xml and write
        // account.xml again.
        File.Delete(account);
        core.GD.RoomID = 9;
        core.LoadUserData();
        Assert.Equal(5, core.GD.RoomID);
        Assert.True(File.Exists(account));

        core.GD.RoomID = 3;
        core.SaveUserData();
        File.Delete(account);
        // A restart without account.xml also rebuilds it from GlobalData.xml (room 3) and treats
        // the run as not new.
        Play.Start(saveDir: Play.SaveDir);
        Play.Wait(0.1f);
        Assert.False(Play.Core.isNewGame);
        Assert.Equal(3, Play.Core.GD.RoomID);
        Assert.Contains("<RoomID>3</RoomID>", File.ReadAllText(account));
        Play.Core.SaveUserData();
        // CleanUserData is expected to mark the game new and write room 1 into both files, even
        // right after room 3 was saved.
        Play.Core.CleanUserData();
        Assert.True(Play.Core.isNewGame);
        Assert.Contains("<RoomID>1</RoomID>", File.ReadAllText(Path.Combine(Play.SaveDir, "GlobalData.xml")));
        Assert.Contains("<RoomID>1</RoomID>", File.ReadAllText(account));
    }
}
