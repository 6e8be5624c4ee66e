using System;
using System.IO;
using System.Linq;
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

    /// <summary>
    /// English on the first run's language menu, Start, then a stage button, run until the battle is
    /// on. The test stages (11 on, tests/Resources/dat) have no button: Main is handed them as a
    /// button would.
    /// </summary>
    public void LoadStage(int aStageNo)
    {
        Do("click " + Menu + "BtnSel1", "click " + Menu + "BtnSel1");
        if (aStageNo <= 10) Do("click " + Stage + "PanBtn/BtnSel" + aStageNo);
        else Main.Ins.SetStage(aStageNo);
        for (int i = 0; i < 200 && Main.Ins.State != GValue.MState_Battle; i++) Do("wait 0.2");
    }

    /// <summary>A tap where the game looks for a unit (its position, 50 up) or a building (100 up).</summary>
    /// <summary>For a building, a point beside its centre is taken where no unit would be picked first.</summary>
    public void TapOn(UnitData aData)
    {
        Vector3 tPos = aData.Obj.transform.position + new Vector3(0, aData is BuildData ? 100 : 50, 0);
        for (int i = 0; aData is BuildData && i < 9; i++)
        {
            Vector3 tTry = tPos + new Vector3(new[] { 0, -80, 80 }[i % 3], new[] { 0, 40, -40 }[i / 3], 0);
            if (tTry.y > 190 && AnmMgr.Ins.Anm.All(a => (a.Obj.transform.position - tTry + new Vector3(0, 50, 0)).magnitude > 60))
            {
                tPos = tTry;
                break;
            }
        }
        Do(FormattableString.Invariant($"tap {tPos.x} {tPos.y}"));
    }

    /// <summary>The first building of that team and kind.</summary>
    public static BuildData Building(int aTeamNo, int aKind)
    {
        return BuildMgr.Ins.Build.First(b => b.TeamNo == aTeamNo && b.BuildKind == aKind);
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
