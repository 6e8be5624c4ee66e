/*
 * Drives whole battles through a Play session, which takes text commands such as "wait 1.5",
 * "click" with an object path, and "key Escape". The results are read back from the game's
 * singletons (AnmMgr.Ins, BuildMgr.Ins, GoldMgr.Ins, RoleData.Ins, Battle.Ins) and from UI objects
 * found by path. The damage rule is checked on its own by calling Battle.Ins.UnitAttack on
 * hand-built data. Waits that end on a condition poll in small steps with a cap, so a broken rule
 * fails an assertion instead of running on. The win and loss case reopens its first session's save
 * directory to check that progress is kept.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Combat, the computer opponent, the end of a battle, the battle menu and ads.</summary>
public class BattleTest
{
    private const string End = "Canvas/UI/BattleEndUI";

    [Fact]
    public void UnitsInRangeFightUntilOneExplodes()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(12);
        AnmData tEnemy = AnmMgr.Ins.Anm.Single(a => a.TeamNo == 2);
        tPlay.Do("wait 1.5");
        // Two infantry, one hit a second each: 5 attack less 1 defence.
        Assert.Contains(100 - tEnemy.HP, new[] { 4, 8, 12, 16 });
        // The health bar's x scale follows HP over 100, so 92 HP gives 0.92.
        Assert.Equal(tEnemy.HP / 100f, tEnemy.BloodEff.BloodNow.transform.localScale.x);

        // This runs at most 300 steps of 0.1 s, which is 30 s of play, and stops once the unit's
        // object is gone.
        for (int i = 0; i < 300 && tEnemy.Obj != null; i++) tPlay.Do("wait 0.1");
        Assert.True(tEnemy.Obj == null);
        Assert.True(tEnemy.IsDestroy);
        // A destroyed unit must also be cleared from the battle grid.
        Assert.DoesNotContain(tEnemy, Battle.Ins.GetGrid.Cast<GridData>());
        Assert.True(Play.Shown("Canvas/Scene/Anm/Explode_Anm2(Clone)"));
        // The explosion shown on death is removed again within 0.6 s.
        tPlay.Do("wait 0.6");
        Assert.Null(Engine.FindExisting("Canvas/Scene/Anm/Explode_Anm2(Clone)"));
    }

    [Fact]
    public void AttackRuleGivesFireKindsAShareOfMaxHPAndAtLeastOne()
    {
        // A fire vehicle with Attack 2 takes a 1000 HP building from 1000 to 980, although its
        // Defence of 50 is far above the attack.
        BuildData tBuild = new BuildData { MaxHP = 1000, HP = 1000, Defence = 50 };
        Battle.Ins.UnitAttack(new AnmData { AnmKind = GValue.AnmKind_FireCar, Attack = 2 }, tBuild);
        Assert.Equal(980, tBuild.HP);
        AnmData tAnm = new AnmData { MaxHP = 50, HP = 50, Defence = 1 };
        // A fire turret against 50 MaxHP still takes 1 (50 to 49), the minimum of one.
        Battle.Ins.UnitAttack(new BuildData { BuildKind = GValue.BuildKind_FireTurret, Attack = 1 }, tAnm);
        Assert.Equal(49, tAnm.HP);
        // An ordinary turret subtracts Defence: 20 less 1 takes 49 to 30.
        Battle.Ins.UnitAttack(new BuildData { BuildKind = GValue.BuildKind_Turret, Attack = 20 }, tAnm);
        Assert.Equal(30, tAnm.HP);
        // Attack 1 against Defence 1 nets 0, yet one point is still taken (30 to 29).
        Battle.Ins.UnitAttack(new AnmData { AnmKind = GValue.AnmKind_Gun, Attack = 1 }, tAnm);
        Assert.Equal(29, tAnm.HP);
        // Overkill stops HP at 0.
        Battle.Ins.UnitAttack(new AnmData { AnmKind = GValue.AnmKind_Tank, Attack = 100 }, tAnm);
        Assert.Equal(0, tAnm.HP);
    }

    [Fact]
    public void ComputerProducesBuildsTakesMinesAndResearches()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        tPlay.Do("wait 40");
        Assert.True(AnmMgr.Ins.AnmTeamNum[2] > 4);
        Assert.True(BuildMgr.Ins.BuildTeamNum[2] > 1);
        Assert.Contains(BuildMgr.Ins.Build, b => b.BuildKind == GValue.BuildKind_GoldMine && b.TeamNo == 2);
        // After 80 s more, a level past the first three entries of team 2's AnmLv or BuildLv must
        // have risen.
        tPlay.Do("wait 80");
        RRDCenterData tRD = RDCenterMgr.Ins.RDCenter[2];
        Assert.True(tRD.AnmLv.Skip(3).Sum() + tRD.BuildLv.Skip(3).Sum() > 0);
    }

    [Fact]
    public void ComputerPaysForALabOnlyWhereItPlacesOne()
    {
        // Its vehicle stands in a walled lane that opens 26 cells away, so every site in reach is too
        // far; ten units of its own keep its base from producing.
        using Play tPlay = new Play();
        tPlay.LoadStage(15);
        tPlay.Do("wait 40");
        Assert.DoesNotContain(BuildMgr.Ins.Build, b => b.TeamNo == 2 && b.BuildKind == GValue.BuildKind_RDCenter);
        // No lab appears, and the computer's gold stays within 5000 to 5410, so no lab price is
        // taken.
        Assert.InRange(GoldMgr.Ins.GetGold(2), 5000, 5410);
    }

    [Fact]
    public void WinUnlocksTheNextStageAndLossDoesNot()
    {
        // Keeps the first session's save directory so that the second session reopens it.
        string tDir;
        using (Play tPlay = new Play())
        {
            tPlay.LoadStage(13);
            // The load time is not paid out to the computer at the start.
            Assert.InRange(GoldMgr.Ins.GetGold(2), 5000, 5010);
            for (int i = 0; i < 300 && !Play.Shown(End); i++) tPlay.Do("wait 0.1");
            Assert.Equal("Win", Play.Text(End + "/LblInfo"));
            // Winning stage 13 leaves StageNo at 2. After Exit, the stage list offers button 2 but
            // not button 3.
            Assert.Equal(2, RoleData.Ins.StageNo);
            tDir = tPlay.SaveDir;
            tPlay.Do("click " + End + "/BtnExit");
            Assert.False(Play.Shown(End));
            Assert.True(Play.Shown(Play.Stage + "PanBtn/BtnSel2"));
            Assert.False(Play.Shown(Play.Stage + "PanBtn/BtnSel3"));
        }
        using (Play tPlay = new Play(tDir))
        {
            Assert.Equal(2, RoleData.Ins.StageNo);
            // Starts stage 14 directly, with no menu clicks, and polls for up to 60 s for the end
            // panel.
            Main.Ins.SetStage(14);
            for (int i = 0; i < 600 && !Play.Shown(End); i++) tPlay.Do("wait 0.1");
            Assert.Equal("Lost", Play.Text(End + "/LblInfo"));
            // The loss comes with no team 1 units left, and StageNo is not raised.
            Assert.Equal(0, AnmMgr.Ins.AnmTeamNum[1]);
            Assert.Equal(2, RoleData.Ins.StageNo);
        }
    }

    [Fact]
    public void EscapeTogglesTheBattleMenu()
    {
        const string Menu = "Canvas/UI/BattleMenuUI";
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        // The first Escape opens the menu and the second closes it. Back closes it and stays in
        // battle. Exit returns to the stage list and hides the map controls.
        tPlay.Do("key Escape");
        Assert.True(Play.Shown(Menu));
        Assert.Equal("Back", Play.Text(Menu + "/BtnReturn/LblSel"));
        tPlay.Do("key Escape");
        Assert.False(Play.Shown(Menu));
        tPlay.Do("key Escape", "click " + Menu + "/BtnReturn");
        Assert.False(Play.Shown(Menu));
        Assert.Equal(GValue.MState_Battle, Main.Ins.State);
        tPlay.Do("key Escape", "click " + Menu + "/BtnExit");
        Assert.Equal(GValue.MState_StageUI, Main.Ins.State);
        Assert.False(Play.Shown(Menu));
        Assert.False(Play.Shown("Canvas/UI/WarUI/PanMap/BtnMode"));
        Assert.True(Play.Shown(Play.Stage + "PanBtn/BtnSel1"));
    }

    [Fact]
    public void AdsAreHiddenForABattleAndShownAfterIt()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        tPlay.Do("key Escape", "click Canvas/UI/BattleMenuUI/BtnExit");
        // Keeps only the output lines that start with "Ad:". Trim drops a trailing carriage return
        // or spaces, so the sequence can be compared exactly.
        string[] tLines = tPlay.Out.ToString().Split('\n').Where(l => l.StartsWith("Ad:")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "Ad: banner Banner hidden", "Ad: interstitial Interstitial requested", "Ad: banner Banner shown", "Ad: interstitial Interstitial shown" }, tLines);
    }
}
