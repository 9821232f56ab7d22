// Issue 5: the mini-games, reached in test-game mode (and the door's keypad from the room-1 story).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Reaches each game through the editor's test-game mode and then works it by clicks and drags on
/// paths under Games.
/// </summary>
public class GameTests
{
    const string Games = "Root/TalkSys/Game/";

    /// <summary>The editor with test-game mode: searching runs the game's test script.</summary>
    static void TestGame(string name)
    {
        // Test-game mode makes the editor's search run the chosen game's test script; Play.Next
        // advances one line so the game opens.
        Play.Start("Editor");
        Play.Do("set GlobalSetting bTestGame true", "set GlobalSetting testGame " + name);
        Play.Wait(1.5f);
        Play.Next();
        Play.Wait(0.5f);
        Assert.True(Play.Shown(Games + name));
    }

    /// <summary>The newest message box's text.</summary>
    static string Message(string game) { return Play.Find(Games + game).GetComponentsInChildren<MsgBox>().Last().Comment.text; }

    /// <summary>
    /// Clicks Up if the target is above the current value and Down otherwise, one step per click,
    /// until the slot reads the value or 26 clicks have been made; from 3 to 7 that is four Up
    /// clicks.
    /// </summary>
    static void Dial(string game, int slot, int value)
    {
        global::Slot s = Play.Get<global::Slot>(Games + game + "/Slot" + slot);
        for (int n = 0; n < 26 && s.GetNum() != value; n++) Play.Do("click " + Games + game + "/Slot" + slot + (value > s.GetNum() ? "/Up" : "/Down"));
    }

    [Theory]
    [InlineData("Game001", "1,2,0,6,1,9,9,1")]
    [InlineData("Game202", "4,1,8,1")]
    [InlineData("Game204", "0,1,0,13,3,14,13")]
    [InlineData("Game205", "4,5,3,2,6")]
    [InlineData("Game207", "5,1,3,2,4")]
    [InlineData("Game208", "11,8,11,8")]
    [InlineData("Game209", "5,0,8,11,8,13,6")]
    [InlineData("Game210", "0,2,1,3")]
    [InlineData("Game211", "1,6,2,0,0")]
    public void SlotLocksOpenOnTheirAnswerOnly(string game, string answer)
    {
        // The answer holds one comma-separated value per slot, in slot order.
        int[] digits = answer.Split(',').Select(int.Parse).ToArray();
        TestGame(game);
        global::Slot first = Play.Get<global::Slot>(Games + game + "/Slot0");
        int start = first.GetNum();
        Play.Do("click " + Games + game + "/Slot0/Down");
        // Down wraps below zero: with iMax 10, a slot at 0 goes to (0 + 10 - 1) % 10 = 9.
        Assert.Equal((start + first.iMax - 1) % first.iMax, first.GetNum());
        // Slot 0 is set one past its answer, modulo iMax, so the code is wrong in exactly one
        // place and Check must refuse it.
        Dial(game, 0, (digits[0] + 1) % first.iMax);
        for (int i = 1; i < digits.Length; i++) Dial(game, i, digits[i]);
        Play.Do("click " + Games + game + "/Check");
        Assert.Equal("答案好像不對……", Message(game));
        // Putting only slot 0 right must then open the lock, which closes the game within 2 s.
        Dial(game, 0, digits[0]);
        Play.Do("click " + Games + game + "/Check");
        Play.Wait(2f);
        Assert.False(Play.Shown(Games + game));
        Assert.StartsWith("遊戲完成", Play.Text("Root/TalkSys/Board/BG/Text"));
    }

    [Fact]
    public void KeypadFillsFromTheRightAndClears()
    {
        TestGame("Game017");
        string pad = Games + "Game017";
        // Digits fill from the right: after 9 and 4, Num6 shows 9, Num7 shows 4 and Num5 is still
        // empty.
        Play.Do("click " + pad + "/Key9", "click " + pad + "/Key4");
        Assert.False(Play.Shown(pad + "/Num5"));
        Assert.Equal("Pic/Common/e_num__9", Play.Get<UnityEngine.UI.Image>(pad + "/Num6").overrideSprite.name);
        Assert.Equal("Pic/Common/e_num__4", Play.Get<UnityEngine.UI.Image>(pad + "/Num7").overrideSprite.name);
        // After 9, 4, 2, 8, 7 the last slot shows 8, so the fifth key is not taken; the answer
        // 9427 is entered below.
        Play.Do("click " + pad + "/Key2", "click " + pad + "/Key8", "click " + pad + "/Key7", "click " + pad + "/Check");
        Assert.Equal("Pic/Common/e_num__8", Play.Get<UnityEngine.UI.Image>(pad + "/Num7").overrideSprite.name);
        Assert.Equal("答案好像不對……", Message("Game017"));
        Play.Do("click " + pad + "/Clear");
        Assert.False(Play.Shown(pad + "/Num7"));
        Play.Do("click " + pad + "/Key9", "click " + pad + "/Key4", "click " + pad + "/Key2", "click " + pad + "/Key7", "click " + pad + "/Check");
        Play.Wait(2f);
        Assert.False(Play.Shown(pad));
    }

    [Fact]
    public void KeypadLongerThanEightIsClampedBeforeItsFirstDraw()
    {
        Play.Start("Editor");
        Play.Do("set GlobalSetting bTestGame true", "set GlobalSetting testGame Game017");
        Play.Wait(1.5f);
        // Advances by clicking the talk box twice and then steps single frames, at most 500, so
        // that PassLong can be set before the keypad's first frame.
        Play.Do("click Root/TalkSys/Click");
        Play.Wait(0.1f);
        Play.Do("click Root/TalkSys/Click");
        for (int n = 0; n < 500 && !Play.Shown(Games + "Game017"); n++) Engine.Frame();
        Play.Do("set " + Games + "Game017 PassLong 12");
        Engine.Frame();
        // A length of 12 is expected to be cut to 8, and one key then fills only the rightmost
        // slot.
        Assert.Equal(8, Play.Get<Game017>(Games + "Game017").PassLong);
        Play.Do("click " + Games + "Game017/Key5");
        Assert.False(Play.Shown(Games + "Game017/Num6"));
        Assert.True(Play.Shown(Games + "Game017/Num7"));
    }

    [Fact]
    public void TileBoardSwapsSolvesAndComesBackAsItWasLeft()
    {
        TestGame("Game203");
        string board = Games + "Game203";
        // GetAns returns the board's tiles, so the swap can be read straight from them.
        Game203.Nod[] tiles = Play.Get<Game203>(board).GetAns();
        int a = tiles[0].Num, b = tiles[1].Num;
        Play.Do("click " + board + "/Pic0", "click " + board + "/Pic1");
        Assert.Equal(b, tiles[0].Num);
        Assert.Equal(a, tiles[1].Num);
        Play.Do("click " + board + "/Close");
        Play.Wait(0.5f);
        Assert.False(Play.Shown(board));
        // Closing keeps the tile order in CD.cG203, and reopening must restore it.
        Assert.Equal(new[] { b, a }, Play.Core.CD.cG203.Take(2).Select(n => n.Num));

        Play.Next();
        Play.Wait(0.5f);
        tiles = Play.Get<Game203>(board).GetAns();
        Assert.Equal(Play.Core.CD.cG203.Select(n => n.Num), tiles.Select(n => n.Num));
        // Sorts by swaps: each pass finds the tile numbered i and swaps it into place i, which
        // never moves the tiles already placed, so the 15 passes solve the board.
        for (int i = 0; i < 15; i++)
        {
            int at = System.Array.FindIndex(tiles, n => n.Num == i);
            if (at != i) Play.Do("click " + board + "/Pic" + i, "click " + board + "/Pic" + at);
        }
        Assert.Equal("解開了！", Message("Game203"));
        Assert.Equal(1, Play.Core.GD.Flag[Play.Core.GD.FindFlag("Game203")].ST);
        // Once solved, the flag Game203 is 1 and any further tile click only says it is already
        // solved.
        Play.Do("click " + board + "/MsgBox/BG/MsgBox_OK", "click " + board + "/Pic3");
        Assert.Equal("這個已經解開了。", Message("Game203"));
    }

    [Fact]
    public void DragDropTilesStayOnFreeSlotsAndTheRightFourSolveIt()
    {
        TestGame("Game299");
        string game = Games + "Game299";
        // Tile 1 dropped on a free slot moves there; tile 5 dropped on that taken slot stays where
        // it was.
        Play.Do("drag " + TilePath(game, 1) + " " + game + "/Answer/Slot0");
        Assert.Equal(game + "/Answer/Slot0/SlotItem_1", TilePath(game, 1));
        string from = TilePath(game, 5);
        Play.Do("drag " + from + " " + game + "/Answer/Slot0");
        Assert.Equal(from, TilePath(game, 5));
        // Two clicks send a placed tile back to the pick area and two more return it to its slot.
        Play.Do("click " + TilePath(game, 1), "click " + TilePath(game, 1));
        Assert.StartsWith(game + "/Pick/", TilePath(game, 1));
        Play.Do("click " + TilePath(game, 1), "click " + TilePath(game, 1));
        Assert.Equal(game + "/Answer/Slot0/SlotItem_1", TilePath(game, 1));
        // Tiles 2 to 4 go into slots 1 to 3, so tiles 1 to 4 fill slots 0 to 3 in order, which
        // solves the game.
        for (int i = 2; i <= 4; i++) Play.Do("drag " + TilePath(game, i) + " " + game + "/Answer/Slot" + (i - 1));
        Assert.Equal("解開了！", Message("Game299"));
        Play.Do("click " + game + "/Close");
        Play.Wait(0.5f);
        Assert.False(Play.Shown(game));
    }

    static string TilePath(string game, int tile)
    {
        // Finds the drag handler by its number, so First throws if no tile has that number, and
        // joins the names up to the root with "/".
        Transform t = Play.Find(game).GetComponentsInChildren<GameDragDrop.DragHandler>().First(d => d.iNum == tile).transform;
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
        return path;
    }

    [Fact]
    public void ClosingTheDoorsGameEndsItsScriptAndSearchingGoesOn()
    {
        // Closing the door's keypad from the room-1 story must end that script and leave the
        // player searching in room 1.
        RoomTests.PlayRoomOneToTheDoor();
        Assert.True(Play.Shown(Games + "Game017"));
        Play.Do("click " + Games + "Game017/Close");
        Play.Wait(0.5f);
        Assert.True(Play.Seeking);
        Assert.False(Play.Shown("Root/TalkSys"));
        Assert.Equal(1, Play.Core.GD.RoomID);
    }
}
