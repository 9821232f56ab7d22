// Plays the game as the host does (Host.Start, Host.Run), with its saves in a fresh folder.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string SaveDir;

    public static void Start(string scene = "Start", string saveDir = null)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Start(scene);
        Application.persistentDataPath = SaveDir;
        LoadingAD.iLoadingADAndShowAD = 0;
    }

    /// <summary>Runs host commands; returns what they printed. A command that finds nothing to
    /// press or call fails the test.</summary>
    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands) Host.Run(command, output);
        if (Regex.IsMatch(output.ToString(), "^(error: |nothing to press|no method)", RegexOptions.Multiline))
            throw new Xunit.Sdk.XunitException(string.Join("; ", commands) + " -> " + output);
        return output.ToString();
    }

    public static void Wait(float seconds) { Engine.RunSeconds(seconds); }

    public static GameObject Find(string path) { return Engine.Find(path, false); }

    public static bool Shown(string path) { return Find(path) != null; }

    public static T Get<T>(string path) { return Engine.Find(path, true).GetComponent<T>(); }

    public static GlobalSetting Core { get { return GlobalSetting.core; } }

    public static GameCtrl Ctrl { get { return (GameCtrl)GlobalSetting.core.GetController(); } }

    public static bool Seeking { get { return Ctrl.GetGameCtrlState() == (int)GameCtrl.STATE_START.SEEK; } }

    /// <summary>A text as shown, without rich-text tags.</summary>
    public static string Text(string path) { return Host.Plain(Get<UnityEngine.UI.Text>(path).text); }

    /// <summary>The editor's way into a room: built at that stage, no save loaded.</summary>
    public static void Editor(int room = 1, int stage = 999)
    {
        Start("Editor");
        Do("set GlobalSetting RoomID " + room, "set GlobalSetting RoomST " + stage);
        Wait(1.5f);
    }

    /// <summary>Title, New Game, then the story to its end.</summary>
    public static void NewGameToSeek()
    {
        Start();
        Wait(5);
        Do("click Title/Panel/NewGame");
        Wait(14);
        TalkToSeek();
    }

    /// <summary>Clicks through the talk (a click completes a line, the next moves on) until searching.</summary>
    public static void TalkToSeek()
    {
        for (int i = 0; i < 40 && !Seeking; i++) Next();
        Wait(0.5f);
    }

    public static void Next()
    {
        Do("click Root/TalkSys/Click");
        Wait(0.1f);
        if (Shown("Root/TalkSys/Click")) Do("click Root/TalkSys/Click");
        Wait(1.5f);
    }

    /// <summary>From the title: opens the hidden room picker and starts the room and stage at
    /// those places in its lists.</summary>
    public static void PickRoom(int room, int stage)
    {
        for (int i = 0; i < 20; i++) Do("click Title/Hidden1", "click Title/Hidden2");
        Do("click Title/Hidden3", "click Title/Hidden3");
        Do("set Title/RoomChoice/Room value " + room, "set Title/RoomChoice/SubRoom value " + stage, "click Title/RoomChoice/Start");
    }

    /// <summary>Presses and releases a bag slot (0 opens and closes the bag, 1 to 4 pick an item).</summary>
    public static void Slot(int slot, float hold = 0f)
    {
        Do("click Root/UserInterFace MouseDown " + slot);
        if (hold > 0) Wait(hold);
        Do("click Root/UserInterFace MouseUp " + slot);
        Wait(0.6f);
    }
}
