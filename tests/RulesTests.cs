// The rules the jobs rest on: act and show flags, the text tables, orders and the bag.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Reset clears the scene first, so only the flags given here exist. The core is returned so a
    /// test can change a flag afterwards.
    /// </summary>
    static GlobalSetting CoreWithFlags(params (string id, int st)[] flags)
    {
        Engine.Reset();
        GlobalSetting core = new GameObject("GlobalSetting").AddComponent<GlobalSetting>();
        foreach (var f in flags) core.GD.Flag.Add(new GlobalData.FlagSet { ID = f.id, ST = f.st });
        return core;
    }

    [Fact]
    public void ActFlagsCompareEqualAboveAndBelow()
    {
        GlobalSetting core = CoreWithFlags(("F1", 2));
        // Flags are written as ID_op_value with =, > or <. The test expects a flag absent from the
        // list (F9) to pass, and an empty string to fail.
        Assert.True(core.CheckActFlag("F1_=_2"));
        Assert.False(core.CheckActFlag("F1_=_1"));
        Assert.True(core.CheckActFlag("F1_>_1"));
        Assert.False(core.CheckActFlag("F1_>_2"));
        Assert.True(core.CheckActFlag("F1_<_3"));
        Assert.False(core.CheckActFlag("F1_<_2"));
        Assert.True(core.CheckActFlag("F9_=_5"));
        Assert.False(core.CheckActFlag(string.Empty));
    }

    [Fact]
    public void ShowRowsCheckEveryFlagColumnUpToF3()
    {
        CoreWithFlags(("F1", 1), ("F2", 1), ("F3", 0));
        Seek seek = new GameObject("Seek").AddComponent<Seek>();
        // A six-column row has no flag columns and shows. Flags start at index 7, and each one
        // present must hold.
        Assert.True(seek.IsShow(new[] { "0", "101", "0", "0", "10", "10" }));
        Assert.True(seek.IsShow(new[] { "0", "101", "0", "0", "10", "10", "0", "F1_=_1", "F2_>_0" }));
        Assert.False(seek.IsShow(new[] { "0", "101", "0", "0", "10", "10", "0", "F1_=_1", "F2_=_1", "F3_=_1" }));
        Assert.True(seek.IsShow(new[] { "0", "101", "0", "0", "10", "10", "0", "F1_=_1", "F2_=_1", "F3_<_1" }));
        // The F1 column added after F3 holds, yet the test expects the row to be hidden.
        Assert.False(seek.IsShow(new[] { "0", "101", "0", "0", "10", "10", "0", "F1_=_1", "F2_=_1", "F3_<_1", "F1_=_1" }));
        Assert.True(seek.CheckShowFlag("F7_=_3"));
        Assert.False(seek.CheckShowFlag("F1_<_1"));
    }

    [Fact]
    public void ActsNeedTheirItemInUseAndTheirFlags()
    {
        GlobalSetting core = CoreWithFlags(("F2", 0));
        Seek seek = new GameObject("Seek").AddComponent<Seek>();
        // Each row lists the item that must be in use (-1 for none), an unread column, the object
        // ID, the act name and an optional flag.
        List<string[]> acts = new List<string[]>
        {
            new[] { "101", "0", "102", "EVENT_1_02" },
            new[] { "-1", "0", "102", "COMMON_1_01", "F2_=_1" },
            new[] { "-1", "0", "5", "EVENT_1_01" },
        };
        Assert.Equal("EVENT_1_01", seek.ActCheck("5", acts));
        // With F2 at 0 no row for object 102 qualifies, and ActCheck answers "0".
        Assert.Equal("0", seek.ActCheck("102", acts));
        // Flag[0] is F2, the only flag given, changed in place.
        core.GD.Flag[0].ST = 1;
        Assert.Equal("COMMON_1_01", seek.ActCheck("102", acts));
        core.CD.iUsingItem = "101";
        // With 101 in use both rows for 102 qualify, and the earlier row's act is returned.
        Assert.Equal("EVENT_1_02", seek.ActCheck("102", acts));
        Assert.Equal("0", seek.ActCheck("999", acts));
        Assert.Equal("SUBROOM_1", seek.IsAct(new[] { "-1", "0", "105", "SUBROOM_1" }));
    }

    [Fact]
    public void TextTablesDropCommentsAndShortLinesAndTrimQuotes()
    {
        // Points the resource folder at a fresh temp folder; the finally block puts the old path
        // back for later tests.
        string saved = Engine.ResourcesFolder;
        Engine.ResourcesFolder = Path.Combine(Path.GetTempPath(), "game-tests", "res" + System.Guid.NewGuid().ToString("N"));
        try
        {
            Directory.CreateDirectory(Engine.ResourcesFolder);
            // Five lines with mixed line ends. Only the quoted first line and 3,three survive: the
            // test expects the line starting with #, the one-field line x and the line containing
            // # to be dropped.
            File.WriteAllText(Path.Combine(Engine.ResourcesFolder, "Table.txt"), "\"1\",\"one\"\r\n# note,x\r\nx\n2,two # no\r\n3,three\r\n");
            MTextReader table = GT.ReadFile("Table");
            Assert.Equal(2, table.Array.Length);
            Assert.Equal(new[] { "1", "one" }, table.Array[0]);
            Assert.Equal("three", GT.GetText("Table", "3"));
            // A missing table gives a null Array, and GetText on it returns an empty string.
            Assert.Null(GT.ReadFile("Missing").Array);
            Assert.Equal(string.Empty, GT.GetText("Missing", "1"));
            // The first line is a title and the second names the columns, so GetString finds the
            // row whose ID is 7 and reads its Name column.
            File.WriteAllText(Path.Combine(Engine.ResourcesFolder, "Keyed.txt"), "Title\r\nName,ID\r\nkey,7\r\n");
            Assert.Equal("key", GT.ReadFile("Keyed").GetString("7", "Name"));
        }
        finally { Engine.ResourcesFolder = saved; }
    }

    [Fact]
    public void OrdersSetTheirFlagAndAreRecordedOnce()
    {
        Account account = new Account();
        Account_Orders orders = new Account_Orders();
        Assert.False(account.isPassShowADS());
        // Two orders for the same product and one unknown product. The flag counts once, and the
        // list records the first team-cafe order, stored as 2定食招待, and the unknown ID as given.
        orders.newOrder(account, "T1", IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
        orders.newOrder(account, "T2", IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
        orders.newOrder(account, "T3", "other");
        Assert.Equal(1, account.buy_team_cafe);
        Assert.Equal(0, account.buy_no_ads);
        // The team-cafe purchase alone passes the ad check, with buy_no_ads still 0.
        Assert.True(account.isPassShowADS());
        Assert.Equal(2, orders.buy_order_list.Count);
        Assert.Equal("2定食招待", orders.buy_order_list[0].order_product_id);
        Assert.Equal("other", orders.buy_order_list[1].order_product_id);
    }

    [Fact]
    public void DeletingAnItemKeepsTheEmptyHandAtIndexZero()
    {
        GlobalData gd = new GlobalData();
        // 101 is placed at index 0 by hand. Adding 101 again adds nothing, deleting 200 changes
        // nothing, and deleting 101 leaves index 0 in place.
        gd.ItemFlag.Add(new GlobalData.FlagSet { ID = "101" });
        gd.AddItem("102");
        gd.AddItem("101");
        gd.DelItem("101");
        gd.DelItem("200");
        Assert.Equal(new[] { "101", "102" }, gd.ItemFlag.ConvertAll(f => f.ID));
    }
}
