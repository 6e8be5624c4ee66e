/*
 * Checks construction, research and gold mines through a Play session. Each case loads a stage and
 * acts through clicks, taps, drags and timed waits. Gold is read from the main panel's label and
 * progress from the fill of an ImgBar image. Every charge and refund is checked as a change in
 * that gold. Buildings are looked up with Play.Building by team and kind, and the stage 11 mine
 * starts with team 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Construction, research and gold mines.</summary>
public class BuildTest
{
    private const string Gold = "Canvas/UI/WarUI/PanMain/LblGold";

    [Fact]
    public void VehicleConstructsAnRDCentre()
    {
        const string Place = "Canvas/UI/BuildingUI";
        using Play tPlay = new Play();
        tPlay.LoadStage(1);
        // A box of infantry and the vehicle: Build hands the vehicle on.
        AnmData tVehicle = AnmMgr.Ins.Anm.First(a => a.TeamNo == 1 && a.AnmKind == GValue.AnmKind_Build);
        // Switches to Select mode, drags a box over the units, then switches back.
        tPlay.Do("click Canvas/UI/WarUI/PanMap/BtnMode", "drag 300 360 660 280", "click Canvas/UI/WarUI/PanMap/BtnMode");
        tPlay.Do("click Canvas/UI/WarUI/PanForce/BtnBuild");
        Assert.True(Play.Shown("Canvas/UI/SelectBuildUI"));
        Assert.False(Play.Shown("Canvas/UI/SelectBuildUI/PanBuild/BtnBuild3"));
        // A base costs more than the 2000 there is: refused.
        tPlay.Do("click Canvas/UI/SelectBuildUI/PanBuild/BtnBuild1");
        Assert.False(Play.Shown(Place));
        Assert.Equal("2000", Play.Text(Gold));

        tPlay.Do("click Canvas/UI/SelectBuildUI/PanBuild/BtnBuild2");
        // The lab's 600 is taken as soon as its site is chosen: 2000 falls to 1400.
        Assert.Equal("1400", Play.Text(Gold));
        Assert.Equal("Select a building site (R & D Center)", Play.Text(Place + "/LblInfo"));
        // The site starts on the vehicle's own cell: OK is greyed, and pressing it does nothing.
        Image tOK = Engine.FindExisting(Place + "/BtnOK").GetComponent<Image>();
        BuildData tSite = Play.Building(1, GValue.BuildKind_RDCenter);
        Assert.Equal(tVehicle.Obj.transform.localPosition, tSite.Obj.transform.localPosition);
        // The red channel of OK's image is 0.5 while it is greyed and 1 once it is usable.
        Assert.Equal(0.5f, tOK.color.r);
        tPlay.Do("click " + Place + "/BtnOK");
        Assert.True(Play.Shown(Place));

        // A tap moves it onto that grid point, where it can stand.
        tPlay.Do("tap 200 400");
        Assert.Equal((Vector3)Battle.Ins.GetGridPos(new Vector2(1, 7)), tSite.Obj.transform.localPosition);
        Assert.Equal(1f, tOK.color.r);
        tPlay.Do("click " + Place + "/BtnOK", "click Canvas/UI/WarUI/PanForce/BtnCencel");
        Assert.False(Play.Shown(Place));
        // Once confirmed and the selection is cancelled, the site occupies GetGrid[0, 6].
        Assert.Same(tSite, Battle.Ins.GetGrid[0, 6]);

        tPlay.TapOn(tSite);
        Assert.Equal("Building (R & D Center)", Play.Text("Canvas/UI/BuildInfoUI/LblInfo"));
        // The bar is about half full after 5 s and the site is finished after 11 s, with full HP.
        // The panel then switches to the lab's own.
        tPlay.Do("wait 5");
        Assert.InRange(Engine.FindExisting("Canvas/UI/BuildInfoUI/PanBar/ImgBar").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
        tPlay.Do("wait 6");
        Assert.False(tSite.IsBuilding);
        Assert.Equal(tSite.MaxHP, tSite.HP);
        Assert.True(Play.Shown("Canvas/UI/RDCenterUI"));

        // A second site, cancelled: removed and refunded.
        tPlay.TapOn(AnmMgr.Ins.Anm.First(a => a.TeamNo == 1 && a.AnmKind == GValue.AnmKind_Build));
        // A second site charges 600 again (1400 to 800). Cancel refunds it, so only the first lab
        // remains.
        tPlay.Do("click Canvas/UI/WarUI/PanForce/BtnBuild", "click Canvas/UI/SelectBuildUI/PanBuild/BtnBuild2");
        Assert.Equal("800", Play.Text(Gold));
        tPlay.Do("click " + Place + "/BtnCancel");
        Assert.Equal("1400", Play.Text(Gold));
        Assert.Single(BuildMgr.Ins.Build, b => b.TeamNo == 1 && b.BuildKind == GValue.BuildKind_RDCenter);
    }

    [Fact]
    public void ResearchRaisesLevelsForGold()
    {
        const string RD = "Canvas/UI/RDCenterUI/";
        using Play tPlay = new Play();
        tPlay.LoadStage(11);
        tPlay.TapOn(Play.Building(1, GValue.BuildKind_RDCenter));
        Assert.Equal("500", Play.Text(RD + "PanBuild/BtnBuild1/Text"));

        // While one research runs another is refused; Cancel refunds it.
        tPlay.Do("click " + RD + "PanBuild/BtnBuild1", "click " + RD + "PanBuild/BtnBuild2", "wait 5");
        Assert.Equal("1500", Play.Text(Gold));
        Assert.InRange(Engine.FindExisting(RD + "PanBar/ImgBar").GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        tPlay.Do("click " + RD + "BtnCancel");
        Assert.Equal("2000", Play.Text(Gold));

        tPlay.Do("click " + RD + "PanBuild/BtnBuild1", "wait 10.1");
        // Level 1 shows "+1" and raises the next price to 5000.
        Assert.Equal(1, RDCenterMgr.Ins.GetRDLv(1, 1, GValue.AnmKind_GunCar));
        Assert.Equal("+1", Play.Text(RD + "PanBuild/BtnBuild1/Text2"));
        Assert.Equal("5000", Play.Text(RD + "PanBuild/BtnBuild1/Text"));

        // The new kind can be produced; level 2 gives the existing ones their new stats.
        tPlay.TapOn(Play.Building(1, GValue.BuildKind_BaseBuild));
        Assert.True(Play.Shown("Canvas/UI/BaseBuildUI/PanBuild/BtnAnm3"));
        // After the research, the base offers a third unit kind, which is produced within 2.1 s at
        // 200 MaxHP.
        tPlay.Do("click Canvas/UI/BaseBuildUI/PanBuild/BtnAnm3", "wait 2.1");
        AnmData tCar = AnmMgr.Ins.Anm.First(a => a.AnmKind == GValue.AnmKind_GunCar);
        Assert.Equal(200, tCar.MaxHP);
        // Covers the prices of the next two levels.
        GoldMgr.Ins.AddGold(1, 20000);
        tPlay.TapOn(Play.Building(1, GValue.BuildKind_RDCenter));
        tPlay.Do("click " + RD + "PanBuild/BtnBuild1", "wait 10.1");
        // Level 2 raises both MaxHP and HP of the car that already exists.
        Assert.Equal(400, tCar.MaxHP);
        Assert.Equal(400, tCar.HP);
        tPlay.Do("click " + RD + "PanBuild/BtnBuild1", "wait 10.1");
        // At the top level the labels read MAX and "---". A further click takes no gold and starts
        // no research.
        Assert.Equal("MAX", Play.Text(RD + "PanBuild/BtnBuild1/Text2"));
        Assert.Equal("---", Play.Text(RD + "PanBuild/BtnBuild1/Text"));
        int tGold = GoldMgr.Ins.GetGold(1);
        tPlay.Do("click " + RD + "PanBuild/BtnBuild1");
        Assert.Equal(tGold, GoldMgr.Ins.GetGold(1));
        Assert.False(Play.Building(1, GValue.BuildKind_RDCenter).IsRDing);
    }

    [Fact]
    public void MineIsCapturedPaysAndUpgrades()
    {
        const string Mine = "Canvas/UI/GoldMineUI/";
        using Play tPlay = new Play();
        tPlay.LoadStage(11);
        BuildData tMine = Play.Building(0, GValue.BuildKind_GoldMine);
        // The three infantry, box-selected and sent to just above the mine.
        tPlay.Do("click Canvas/UI/WarUI/PanMap/BtnMode", "drag 100 300 220 200", "click Canvas/UI/WarUI/PanMap/BtnMode");
        tPlay.Do("click Canvas/UI/WarUI/PanForce/BtnMove", "tap 680 200", "click Canvas/UI/WarUI/PanForce/BtnCencel", "wait 5");
        // After 5 s the mine is still level 0. After 17 s it belongs to team 1 at level 1 and
        // shows team 1's flag.
        Assert.Equal(0, tMine.Lv);
        tPlay.Do("wait 12");
        Assert.Equal(1, tMine.TeamNo);
        Assert.Equal(1, tMine.Lv);
        Assert.True(tMine.ImgFlag.gameObject.activeSelf);
        Assert.Same(ResManager.Ins.GetImgFlag(1), tMine.ImgFlag.texture);

        tPlay.TapOn(tMine);
        Assert.Equal("Lv.1", Play.Text(Mine + "LblLv"));
        Assert.Equal("1000", Play.Text(Mine + "BtnOK/Text"));
        int tGold = GoldMgr.Ins.GetGold(1);
        tPlay.Do("wait 2");
        int tIncome1 = GoldMgr.Ins.GetGold(1) - tGold;
        // This is the income of a level 1 mine over 2 s.
        Assert.InRange(tIncome1, 150, 200);

        // The cost is taken; the click's frame may bring one payout of 10.
        tPlay.Do("click " + Mine + "BtnOK");
        // The gold before the click was tGold + tIncome1. A drop of 990 to 1000 is the price of
        // 1000 less at most one payout.
        Assert.InRange(tGold + tIncome1 - GoldMgr.Ins.GetGold(1), 990, 1000);
        Assert.Equal("Lv.1", Play.Text(Mine + "LblLv"));
        Assert.True(Play.Shown(Mine + "ImgUping"));
        // While the upgrade fills up, no further upgrade is offered.
        Assert.False(Play.Shown(Mine + "BtnOK"));
        // After 10.5 s the mine is level 2, the bar is full, and income over 2 s exceeds the level
        // 1 figure.
        tPlay.Do("wait 10.5");
        Assert.Equal("Lv.2", Play.Text(Mine + "LblLv"));
        Assert.Equal(1f, Engine.FindExisting(Mine + "PanBar/ImgBar").GetComponent<Image>().fillAmount);
        tGold = GoldMgr.Ins.GetGold(1);
        tPlay.Do("wait 2");
        Assert.True(GoldMgr.Ins.GetGold(1) - tGold > tIncome1);

        // Too little gold for the next level: nothing changes.
        GoldMgr.Ins.DelGold(1, GoldMgr.Ins.GetGold(1) - 100);
        tPlay.Do("click " + Mine + "BtnOK");
        Assert.Equal(2, tMine.Lv);
    }

    [Fact]
    public void RivalTakesAMineDownOneLevelAtATime()
    {
        using Play tPlay = new Play();
        tPlay.LoadStage(11);
        // A level 2 mine of the computer's, nearly drained, with one of the player's infantry beside it.
        BuildData tMine = Play.Building(0, GValue.BuildKind_GoldMine);
        // Fields are set directly to give team 2 a level 2 mine with 20 HP.
        tMine.TeamNo = 2;
        tMine.Lv = 2;
        tMine.HP = 20;
        Vector2 tPos = Battle.Ins.GetGridPos(new Vector2(10, 8));
        AnmMgr.Ins.AddAnm(1, GValue.AnmKind_Gun, tPos.x, tPos.y);
        tPlay.Do("wait 2.5");
        // After 2.5 s beside the player's infantry, the mine drops to level 1 with HP refilled to
        // 90 to 100, and team 2 keeps it.
        Assert.Equal(1, tMine.Lv);
        Assert.Equal(2, tMine.TeamNo);
        Assert.InRange(tMine.HP, 90, 100);
    }
}
