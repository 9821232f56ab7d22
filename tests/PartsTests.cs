// Issue 7: screen parts that only a prefab holds, put into the scene with the host's spawn.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Starts the default Start scene, then runs 0.1 s of frames so its startup finishes before a
    /// prefab is spawned into it.
    /// </summary>
    static void Booted()
    {
        Play.Start();
        Play.Wait(0.1f);
    }

    [Fact]
    public void LoadingShowsACharactersBioAndFadesIn()
    {
        Booted();
        Play.Do("spawn Prefab/Loading");
        Play.Wait(0.5f);
        string name = Play.Text("Loading/Name");
        // The shown name picks the table row: column 1 holds the name, column 0 the picture number
        // and column 2 the history text. First throws when no row matches, so a name missing from
        // the table fails the test.
        string[] row = GT.ReadFile("TextFile/Text/Chara").Array.First(r => r[1] == name);
        Assert.Equal(row[2], Play.Text("Loading/History"));
        Assert.Equal("Pic/Chara/" + row[0], Play.Get<RawImage>("Loading/Chara").texture.name);
        Assert.StartsWith("Pic/BG/BG", Play.Get<RawImage>("Loading/BG").texture.name);
        // The fade is checked twice. At 0.5 s after the spawn, alpha must lie between 0.5 and
        // 0.99, so it is still fading. After 0.6 s more, 1.1 s in all, it must be exactly 1.
        float half = Play.Get<CanvasGroup>("Loading").alpha;
        Assert.InRange(half, 0.5f, 0.99f);
        Play.Wait(0.6f);
        Assert.Equal(1f, Play.Get<CanvasGroup>("Loading").alpha);
        Assert.True(Play.Core.isLoading);
    }

    [Fact]
    public void TalkCharaShowsAndHidesBySlot()
    {
        Booted();
        // The test expects MID to fill Middle, and expects TOP to create neither a Left nor a
        // Right object.
        Play.Do("spawn Prefab/TalkChara", "click TalkChara SetChara MID 3", "click TalkChara SetChara TOP 2");
        Assert.Equal("Pic/Chara/3", Play.Get<RawImage>("TalkChara/Middle").texture.name);
        Assert.True(Play.Shown("TalkChara/Middle"));
        // Find returns null for an object not in the scene, so null here means the slot was never
        // shown.
        Assert.Null(Play.Find("TalkChara/Left"));
        Assert.Null(Play.Find("TalkChara/Right"));
        Play.Do("click TalkChara DelChara MID");
        Assert.Null(Play.Find("TalkChara/Middle"));
    }

    [Fact]
    public void SelectItemShowsItsText()
    {
        Booted();
        Play.Do("spawn Prefab/Select_Item", "click Select_Item SetText 選項");
        Assert.Equal("選項", Play.Text("Select_Item/Text"));
    }

    [Fact]
    public void DebugWindowKeepsTheLastLines()
    {
        Booted();
        Play.Do("spawn Prefab/DebugWindow");
        // Sends twelve lines, one command each.
        for (int i = 1; i <= 12; i++) Play.Do("click DebugWindow SetData line" + i);
        // Range(3, 10) yields 3 to 12, so only the last ten lines remain, each ending in a
        // newline. line1 and line2 are dropped.
        Assert.Equal(string.Join("", Enumerable.Range(3, 10).Select(i => "line" + i + "\n")), Play.Text("DebugWindow/Text"));
    }

    [Fact]
    public void SlotItemLoadsItsNumbersPicture()
    {
        Booted();
        // Sets the field directly; the sprite must then be the picture named by that number.
        Play.Do("spawn Prefab/SlotItem", "set SlotItem iNum 3");
        Assert.Equal("Pics/3", Play.Get<Image>("SlotItem").sprite.name);
        Assert.Equal(3, Play.Get<GameDragDrop.SlotItem>("SlotItem").iNum);
    }
}
