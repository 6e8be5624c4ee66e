/*
 * Exercises the battle controls on stage 1 through a Play session. It covers panning by drag,
 * tapping units and buildings, box selection in Select mode, moving and stopping a formation, and
 * producing units at the base. Units are found by grid cell with Unit, and positions are compared
 * through Battle.Ins.GetGridPos and GetPosGridXY. One case calls AStarPath.Ins directly on a bare
 * grid, with no session.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Battle controls on stage 1.</summary>
public class ControlTest
{
    private const string Force = "Canvas/UI/WarUI/PanForce";

    /// <summary>
    /// Returns the first unit of the team whose local position equals the cell's grid position
    /// exactly. First throws if none stands there.
    /// </summary>
    private static AnmData Unit(int aTeamNo, int aX, int aY)
    {
        Vector2 tPos = Battle.Ins.GetGridPos(new Vector2(aX, aY));
        return AnmMgr.Ins.Anm.First(a => a.TeamNo == aTeamNo && a.Obj.transform.localPosition == (Vector3)tPos);
    }

    [Fact]
    public void DragPansTheMapWithinItsBounds()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        Transform tScene = Engine.FindExisting("Canvas/Scene").transform;
        tPlay.Do("drag 300 400 400 450");
        // A drag of (100, 50) leaves the scene at (100, -600).
        Assert.Equal(new Vector3(100, -600, 0), tScene.localPosition);
        // Three large drags push past the edge, and the scene stops at (1600, 660).
        tPlay.Do("drag 300 200 900 620", "drag 300 200 900 620", "drag 300 200 900 620");
        Assert.Equal(new Vector3(1600, 660, 0), tScene.localPosition);
        // A drag that starts on the bottom UI strip doesn't move the map.
        tPlay.Do("drag 300 100 500 150");
        Assert.Equal(new Vector3(1600, 660, 0), tScene.localPosition);
    }

    [Fact]
    public void TapShowsTheUnitOrBuildingPanel()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        AnmData tMine = Unit(1, 8, 6);
        Vector3 tPos = tMine.Obj.transform.position;
        // A tap 150 below the unit's world position hits nothing, so no panel opens.
        tPlay.Do(FormattableString.Invariant($"tap {tPos.x} {tPos.y + 50 - 200}"));
        Assert.False(Play.Shown(Force));

        tPlay.TapOn(tMine);
        Assert.True(Play.Shown(Force));
        Assert.Equal("Infantry", Play.Text(Force + "/LblInfo"));
        // Setting the research level directly is enough for the next tapped infantry's label to
        // show Lv.2.
        RDCenterMgr.Ins.RDCenter[1].AnmLv[1] = 2;
        tPlay.TapOn(Unit(1, 8, 5));
        Assert.Equal("Infantry Lv.2", Play.Text(Force + "/LblInfo"));

        tPlay.TapOn(Play.Building(1, GValue.BuildKind_BaseBuild));
        Assert.False(Play.Shown(Force));
        Assert.True(Play.Shown("Canvas/UI/BaseBuildUI"));

        // Pan to the enemy's base: its unit and its building show the ID panel.
        tPlay.Do("drag 480 190 480 640", "drag 480 190 480 640", "drag 480 190 480 640");
        // After the pan, this picks an enemy unit of kind 1 lying above y 200 on screen.
        tPlay.TapOn(AnmMgr.Ins.Anm.First(a => a.TeamNo == 2 && a.AnmKind == 1 && a.Obj.transform.position.y > 200));
        Assert.True(Play.Shown("Canvas/UI/BuildIDUI"));
        Assert.False(Play.Shown("Canvas/UI/BaseBuildUI"));
        Assert.Equal("Infantry", Play.Text("Canvas/UI/BuildIDUI/LblInfo"));
        tPlay.TapOn(Play.Building(2, GValue.BuildKind_BaseBuild));
        Assert.Equal("Base", Play.Text("Canvas/UI/BuildIDUI/LblInfo"));
    }

    [Fact]
    public void BoxSelectCountsOwnUnitsPerKind()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        tPlay.Do("click Canvas/UI/WarUI/PanMap/BtnMode");
        // The mode button now reads Select, so a drag draws a box instead of panning.
        Assert.Equal("Select", Play.Text("Canvas/UI/WarUI/PanMap/BtnMode/Text"));
        tPlay.Do("drag 300 360 660 280");
        Assert.True(Play.Shown(Force));
        // Three infantry and one vehicle are counted per kind. BtnBuild shows because the vehicle
        // is in the selection, and LblInfo is empty for a mixed selection.
        Assert.Equal("3", Play.Text(Force + "/PanSel/BtnSel1/Text"));
        Assert.Equal("1", Play.Text(Force + "/PanSel/BtnSel2/Text"));
        Assert.False(Play.Shown(Force + "/PanSel/BtnSel3"));
        Assert.True(Play.Shown(Force + "/BtnBuild"));
        Assert.Equal(string.Empty, Play.Text(Force + "/LblInfo"));

        // The infantry button drops the infantry: the vehicle is left.
        tPlay.Do("click " + Force + "/PanSel/BtnSel1");
        Assert.Equal("1", Play.Text(Force + "/PanSel/BtnSel1/Text"));
        Assert.False(Play.Shown(Force + "/PanSel/BtnSel2"));
        Assert.Equal("Construction Vehicle", Play.Text(Force + "/LblInfo"));

        tPlay.Do("click " + Force + "/BtnCencel");
        Assert.False(Play.Shown(Force));
        // A box over nothing selects nothing.
        tPlay.Do("drag 100 600 200 500");
        Assert.False(Play.Shown(Force));
    }

    [Fact]
    public void SelectedUnitsMoveInFormationAroundTheWallAndStop()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        AnmData[] tUnits = { Unit(1, 8, 5), Unit(1, 8, 6), Unit(1, 8, 7) };
        // This box starts at x 500, so it takes only the three infantry and leaves the vehicle
        // out.
        tPlay.Do("click Canvas/UI/WarUI/PanMap/BtnMode", "drag 500 360 660 280", "click Canvas/UI/WarUI/PanMap/BtnMode");

        // Move and a tap beyond the wall at x 11, y 4-8: the first on the tap point, the next 50
        // above and below it. Stop halts them where they are.
        tPlay.Do("click " + Force + "/BtnMove", "tap 930 195");
        // The unit at (8, 5) gets the tap point (450, 525). The unit at (8, 6) gets 575, and the
        // unit at (8, 7) gets 475.
        Assert.Equal(new[] { new Vector3(450, 525, 0), new Vector3(450, 575, 0), new Vector3(450, 475, 0) }, tUnits.Select(a => a.MoveTarget));
        tPlay.Do("wait 0.5", "click " + Force + "/BtnStop");
        Vector3 tPos = tUnits[1].Obj.transform.localPosition;
        tPlay.Do("wait 0.2");
        Assert.All(tUnits, a => Assert.False(a.IsMove));
        // The middle unit has not moved in the 0.2 s after Stop.
        Assert.Equal(tPos, tUnits[1].Obj.transform.localPosition);

        // One unit sent on: it walks round the wall, never onto it, and reaches the point.
        tPlay.Do("click " + Force + "/BtnCencel");
        tPlay.TapOn(tUnits[1]);
        // Sent alone, the middle unit now targets the tap point itself, 525, not 575.
        tPlay.Do("click " + Force + "/BtnMove", "tap 930 195");
        bool tArrived = false;
        // Up to 400 steps of 0.02 s, which is 8 s. Every step checks that the unit's cell is off
        // the wall, at x 11 with y from 4 to 8.
        for (int i = 0; i < 400 && !tArrived; i++)
        {
            tPlay.Do("wait 0.02");
            Vector2 tCell = Battle.Ins.GetPosGridXY(tUnits[1].Obj.transform.localPosition);
            Assert.False((int)tCell.x == 11 && tCell.y >= 4 && tCell.y < 9, "the unit stands on the wall");
            tArrived = tUnits[1].Obj.transform.localPosition == new Vector3(450, 525, 0);
        }
        Assert.True(tArrived);
        // The arrived unit occupies GetGrid[13, 4].
        Assert.Same(tUnits[1], Battle.Ins.GetGrid[13, 4]);
    }

    [Fact]
    public void PathCostIsMinusOneWhenNoPathIsBuilt()
    {
        // An empty 5 by 5 block array. A path from (0, 0) to (3, 0) costs 3, while start equal to
        // end gives -1.
        AStarPath.Ins.Init(new AStarBlock[5, 5]);
        RResStarData tRes = new RResStarData();
        AStarPath.Ins.GetAToBPath(0, 0, 3, 0, tRes);
        Assert.Equal(3f, tRes.PathVal);
        AStarPath.Ins.GetAToBPath(1, 1, 1, 1, tRes);
        Assert.Equal(-1f, tRes.PathVal);
    }

    [Fact]
    public void BaseProducesUnitsForGold()
    {
        const string Base = "Canvas/UI/BaseBuildUI/";
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        tPlay.TapOn(Play.Building(1, GValue.BuildKind_BaseBuild));
        Assert.True(Play.Shown(Base + "PanBuild/BtnAnm2"));
        Assert.False(Play.Shown(Base + "PanBuild/BtnAnm3"));

        // Infantry costs 100 (2000 to 1900) and is queued as 1. Within 2 s it appears at grid
        // point (5, 7), 10 lower, and the count reaches 5/30.
        tPlay.Do("click " + Base + "PanBuild/BtnAnm1");
        Assert.Equal("1900", Play.Text("Canvas/UI/WarUI/PanMain/LblGold"));
        Assert.Equal("1", Play.Text(Base + "PanBar/LblNum"));
        tPlay.Do("wait 2");
        Assert.Equal("5/30", Play.Text("Canvas/UI/WarUI/PanMain/LblAnmNum"));
        Assert.Equal("0", Play.Text(Base + "PanBar/LblNum"));
        Assert.Contains(AnmMgr.Ins.Anm, a => a.TeamNo == 1 && a.Obj.transform.localPosition == (Vector3)Battle.Ins.GetGridPos(new Vector2(5, 7)) + new Vector3(0, -10, 0));

        // Cancel refunds the whole queue.
        tPlay.Do("click " + Base + "PanBuild/BtnAnm2", "click " + Base + "PanBuild/BtnAnm2");
        Assert.Equal("1600", Play.Text("Canvas/UI/WarUI/PanMain/LblGold"));
        tPlay.Do("click " + Base + "BtnCancel");
        Assert.Equal("1900", Play.Text("Canvas/UI/WarUI/PanMain/LblGold"));
        Assert.Equal("0", Play.Text(Base + "PanBar/LblNum"));

        // Too little gold: nothing is queued or taken.
        GoldMgr.Ins.DelGold(1, 1850);
        tPlay.Do("click " + Base + "PanBuild/BtnAnm1");
        Assert.Equal("50", Play.Text("Canvas/UI/WarUI/PanMain/LblGold"));
        Assert.Equal("0", Play.Text(Base + "PanBar/LblNum"));
    }
}
