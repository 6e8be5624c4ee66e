/*
 * Runs capturable gold mines. Each mine is a BuildData made through BuildMgr and kept in a list.
 * Start clears that list and resets the timer, and it must run before Update. Each Update turns
 * the time elapsed since the last payout into whole units, pays the enemy team a flat amount and
 * pays each owned mine's team by level. It then moves each mine's HP up or down depending on which
 * single team has units within 250 of it. IsCanUpLv and DoUpLv let the owner spend a full mine on
 * its next level.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldMineMgr {
    private static GoldMineMgr FIns;
    public static GoldMineMgr  Ins{
        get {
            if (FIns == null) {
                FIns = new GoldMineMgr();
            }
            return GoldMineMgr.FIns;
        }
    }

    private List<BuildData> FGoldMineList = new List<BuildData>();
    public void Start() {
        FGoldMineList.Clear();
        FUpdateTime = Time.time;
    }

    /// <summary>
    /// Creates the mine through BuildMgr, passing 0 as the first argument, then assigns aTeamNo and
    /// a MaxHP of 100. If BuildMgr returns null, it records nothing and returns false.
    /// </summary>
    public bool AddGoldMine(int aTeamNo, float aX, float aY) {
        BuildData tData = BuildMgr.Ins.AddBuild(0, GValue.BuildKind_GoldMine, aX, aY);
        if (tData != null) {
            ChgTeam(tData, aTeamNo);
            tData.MaxHP = 100;

            FGoldMineList.Add(tData);
        } else {
            return false;
        }

        return true;
    }

    float FUpdateTime;
    public void Update() {
        // tAllGold counts whole tenths of a second since the last payout: 0.37 s gives 3. Below
        // 0.1 s the method returns without changing anything, so the time keeps adding up for the
        // next call.
        float tValue = Mathf.Abs(Time.time - FUpdateTime);
        int tAllGold = (int)(tValue * 10);
        if (tAllGold <= 0) return;
       
        List<AnmData> tAnmList = AnmMgr.Ins.GetAnmList();

        // The enemy team gets this flat amount on every payout, on top of any mine income.
        GoldMgr.Ins.AddGold(GValue.Team_Enemy, tAllGold);

        for (int i= 0; i < FGoldMineList.Count; i++) {
            BuildData tData = FGoldMineList[i];
            Vector3 tLocalPos = tData.Obj.transform.localPosition;
            if (tData.TeamNo > 0 && tData.Lv >0) {
                int tBaseLv = tData.Lv;
                if (tData.IsUping) tBaseLv--;
                // While upgrading, the previous level is used. Lv1 pays x1, Lv2 x1.5 and Lv3 x2,
                // times 10. Example: 1 at Lv2 gives 15.
                GoldMgr.Ins.AddGold(tData.TeamNo, (int)(tAllGold * (1f + (tBaseLv - 1) * 0.5f) * 10));
            }
            // tTeamNo ends as the team of the units within 250, or 0 when no unit is near or two
            // teams are mixed. The first mismatch stops the scan.
            int tTeamNo = 0;
            for (int k= 0; k < tAnmList.Count; k++) {
                AnmData tAnm = tAnmList[k];
                Vector3 tPos = (tAnm.Obj.transform.localPosition - tLocalPos);
                float tAnmMag = tPos.magnitude;
                if (tAnmMag <= 250f) {
                    if (tTeamNo != 0) {
                        if (tAnm.TeamNo != tTeamNo) {
                            tTeamNo = 0;
                            break;
                        }
                    } else {
                        tTeamNo = tAnm.TeamNo;
                    }
                }
            }
            if (tTeamNo > 0) {
                // A neutral mine is claimed as soon as a single team stands on it, and it then
                // fills from there.
                if (tData.TeamNo == 0) ChgTeam(tData, tTeamNo);
                if (tData.TeamNo == tTeamNo) {
                    // HP rises by tAllGold per payout, so from 0 HP a mine with MaxHP 100 needs
                    // 100 tenths, about 10 seconds of presence, to reach level 1.
                    tData.HP += tAllGold;
                    tData.SetHP(tData.HP);
                    if (tData.HP >= tData.MaxHP) {
                        if (tData.Lv == 0) tData.Lv ++;
                        tData.IsUping = false;
                    }
                } else {
                    // A single other team drains HP at the same rate; a level 1 mine that hits 0
                    // turns neutral, a higher one drops a level and refills.
                    tData.HP -= tAllGold;
                    tData.SetHP(tData.HP);
                    if (tData.HP <= 0) {
                        tData.Lv--;
                        tData.IsUping = false;
                        if (tData.Lv > 0) {
                            tData.HP = tData.MaxHP;
                        }   else {
                            tData.Lv = 0;
                            ChgTeam(tData, 0);
                        }
                    }
                }
            }
        }
        // The timer is set back by the unpaid fraction. With 0.37 s elapsed and 3 units paid, 0.07
        // s carries into the next call, so no time is lost to truncation.
        FUpdateTime = Time.time - (tValue - tAllGold / 10f);
    }

    /// <summary>
    /// Sets the owner and shows that team's flag texture when the team is above 0. A team of 0
    /// hides the flag instead.
    /// </summary>
    void ChgTeam(BuildData aData, int aTeamNo) {
        aData.TeamNo = aTeamNo;
        if (aTeamNo > 0) {
            aData.ImgFlag.gameObject.SetActive(true);
            aData.ImgFlag.texture = ResManager.Ins.GetImgFlag(aTeamNo);
        } else {
            aData.ImgFlag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Allowed only for the owning team, on an owned mine below Max_BuildLv (3), with HP at or
    /// above MaxHP. So only levels 1 and 2 can rise.
    /// </summary>
    public bool IsCanUpLv(BuildData aData, int aTeamNo) {
        if (aData.TeamNo != aTeamNo) return false;
        if (aData.Lv <= 0 || aData.Lv >= GValue.Max_BuildLv) return false;
        if (aData.HP < aData.MaxHP) return false;
        return true;
    }

    /// <summary>
    /// Raises Lv at once, zeroes HP and sets IsUping. Update then pays at the old level and refills
    /// HP until reaching MaxHP clears IsUping. This method checks nothing itself, so the conditions
    /// of IsCanUpLv hold only if the caller tested them.
    /// </summary>
    public void DoUpLv(BuildData aData, int aTeamNo) {
        aData.Lv++;
        aData.HP = 0;
        aData.IsUping = true;
    }
}
