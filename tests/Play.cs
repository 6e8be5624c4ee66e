using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the game through the host's own start code, as a new process would make it: the
/// game's singletons are dropped first, and the save folder is a new empty one unless given.
/// </summary>
public class Play : IDisposable
{
    public const string Menu = "Canvas/MainUI/MainMenuUI/";
    public const string Stage = "Canvas/MainUI/StageUI/";
    public StringWriter Out = new StringWriter();
    public string SaveDir;
    public Host Host;
    private TextWriter FOldOut;

    public Play(string aSaveDir = null)
    {
        foreach (Type tType in typeof(Main).Assembly.GetTypes())
        {
            FieldInfo tField = tType.GetField("FIns", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (tField != null) tField.SetValue(null, null);
        }
        SaveDir = aSaveDir ?? Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = SaveDir;
        FOldOut = Console.Out;
        Console.SetOut(Out);
        Host = new Host(Out);
        Host.Start();
    }

    /// <summary>Runs the commands; false once the host has stopped.</summary>
    public bool Do(params string[] aLines)
    {
        foreach (string tLine in aLines)
        {
            if (!Host.Do(tLine)) return false;
        }
        return true;
    }

    /// <summary>English on the first run's language menu, Start, then a stage button, run until the battle is on.</summary>
    public void LoadStage(int aStageNo)
    {
        Do("click " + Menu + "BtnSel1", "click " + Menu + "BtnSel1", "click " + Stage + "PanBtn/BtnSel" + aStageNo);
        for (int i = 0; i < 200 && Main.Ins.State != GValue.MSTate_Battle; i++) Do("wait 0.2");
    }

    public static string Text(string aPath)
    {
        return Engine.FindExisting(aPath).GetComponent<Text>().text;
    }

    public static bool Shown(string aPath)
    {
        GameObject tObj = Engine.FindExisting(aPath);
        return tObj != null && tObj.activeInHierarchy;
    }

    public void Dispose()
    {
        Console.SetOut(FOldOut);
    }
}
