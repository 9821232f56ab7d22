using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Debug1()
    {
        string dir = Path.Combine(Path.GetTempPath(), "scr" + Guid.NewGuid());
        Host.Start("Start");
        Application.persistentDataPath = dir;
        Engine.RunSeconds(5);
        Host.Run("click Title/Panel/NewGame", Console.Out);
        for (int i = 0; i < 60; i++)
        {
            Engine.RunSeconds(0.2f);
            var ts = GameObject.Find("Root/TalkSys").GetComponent<TalkSys>();
            var st = typeof(TalkSys).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ts);
            var bw = typeof(TalkSys).GetField("bWait", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ts);
            o.WriteLine(Time.time + " iPo=" + ts.iPo + " state=" + st + " wait=" + bw + " anim=" + ts.cCharaBalance.IsAnimWorking() + " alpha=" + ts.gBG.GetComponent<CanvasGroup>().alpha);
        }
    }
}
