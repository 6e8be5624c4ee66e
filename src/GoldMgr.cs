/*
 * A lazily created singleton that keeps each team's gold in an array indexed by team number. Start
 * seeds teams 1 and 2, and the other methods read, add to and spend from that array.
 */
using UnityEngine;

public class GoldMgr {
    private static GoldMgr FIns;
    public static GoldMgr  Ins{
        get {
            if (FIns == null) {
                FIns = new GoldMgr();
            }
            return GoldMgr.FIns;
        }
    }

    private int[] FGold = new int[5];

    /// <summary>
    /// Team 1 starts with 2000 and team 2 with 5000. A positive DataManager.Ins.Gold entry replaces
    /// the default; zero or less keeps it.
    /// </summary>
    public void Start(int aStage) {
        FGold[1] = 2000;
        FGold[2] = 5000;
        for (int i = 1; i <= 2; i++) {
            if (DataManager.Ins.Gold[i] > 0) {
                FGold[i] = DataManager.Ins.Gold[i];
            }
        }
    }

    public int GetGold(int aTeamNo) {
        return FGold[aTeamNo];
    }

    public void AddGold(int aTeamNo ,int aNum) {
        FGold[aTeamNo] += aNum;
    }
    public bool IsCanDelGold(int aTeamNo, int aNum) {
        return FGold[aTeamNo] >= aNum;
    }
    public bool DelGold(int aTeamNo, int aNum) {
        if (!IsCanDelGold(aTeamNo, aNum)) return false;
        FGold[aTeamNo] -= aNum;
        return true;
    }
}
