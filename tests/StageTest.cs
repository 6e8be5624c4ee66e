/*
 * Starts the game through Play, loads stage 1 and checks that the battle state, map objects and
 * labels come up. It then closes the stage point panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTest
{
    [Fact]
    public void StageOneLoadsItsMapObjectsAndLabels()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        Assert.Contains("banner Banner hidden", tPlay.Out.ToString());
        Assert.Equal(GValue.MState_Battle, Main.Ins.State);
        // A full load bar shows loading ran to its end before the stage UI was hidden.
        Assert.Equal(1f, Engine.FindExisting(Play.Stage + "PanLoad/PanBar/ImgBar").GetComponent<Image>().fillAmount);
        Assert.False(Play.Shown("Canvas/MainUI/StageUI"));

        // Stage 1: a base, three infantry and a construction vehicle a side, four neutral mines.
        Assert.Equal(4, AnmMgr.Ins.AnmTeamNum[1]);
        Assert.Equal(4, AnmMgr.Ins.AnmTeamNum[2]);
        Assert.Equal(1, BuildMgr.Ins.BuildTeamNum[1]);
        Assert.Equal(1, BuildMgr.Ins.BuildTeamNum[2]);
        Assert.Equal(4, BuildMgr.Ins.Build.Count(b => b.BuildKind == GValue.BuildKind_GoldMine && b.TeamNo == 0));
        // A grid cell filled from the stage data shows the map was placed.
        Assert.True(Battle.Ins.GetGrid[11, 4] != null);

        // The labels are drawn on the first battle frame.
        tPlay.Do("wait 0.02");
        BuildData tBase = Play.Building(1, GValue.BuildKind_BaseBuild);
        Assert.Equal(new Vector3(480, 320, 0), tBase.Obj.transform.position);
        // The gold and unit-count labels have values only after a battle frame has run.
        Assert.Equal("2000", Play.Text("Canvas/UI/WarUI/PanMain/LblGold"));
        Assert.Equal("4/30", Play.Text("Canvas/UI/WarUI/PanMain/LblAnmNum"));

        Assert.True(Play.Shown("Canvas/UI/StagePointUI"));
        // Clicking BtnExit hides the panel that was shown at battle start.
        tPlay.Do("click Canvas/UI/StagePointUI/BtnExit");
        Assert.False(Play.Shown("Canvas/UI/StagePointUI"));
    }
}
