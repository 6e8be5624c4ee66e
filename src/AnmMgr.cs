/*
 * Keeps the live units on the battlefield. Init finds the scene panel and loads unit prefabs.
 * AddAnm spawns a unit with stats and a health bar and registers it with Battle and ObjSortMgr.
 * Update advances movement, removes dead units and runs targeting and attack timing each frame.
 * AddAnm and RemoveAnm both end in UpdateAnm, which recounts units per team and notifies
 * AIControl, WarUI and Battle.ChkWinLost. GetPosAnm and GetPosAnmList read the same unit list for
 * selection.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class AnmMgr
{
    private static AnmMgr FIns;

    public static AnmMgr Ins {
        // Created lazily on first access, and every caller shares this one instance.
        get { if (FIns == null) {  FIns = new AnmMgr(); } return FIns; }
    }

    private GameObject FPan;
    private GameObject FScenePan;
    /// <summary>
    /// Time of the previous Update, from which the next Update measures the frame gap.
    /// </summary>
    private float FUpdateTime;
    /// <summary>
    /// Prefab slots indexed by the number AddAnm computes from team and kind; Init fills slots 1 to
    /// 99, and slot 0 stays null.
    /// </summary>
    private UnityEngine.Object[] ResAnm = new UnityEngine.Object[100];
    private List<AnmData> FAnm = new List<AnmData>();

    public List<AnmData> Anm {
        get { return FAnm; }
    }
    /// <summary>
    /// Reused buffer returned by GetPosAnmList, so each call overwrites the previous result.
    /// </summary>
    private List<AnmData> FAnmList = new List<AnmData>();
    private Rect FSelectRect = new Rect();
    private System.Random rand = new System.Random();

    public void Init()
    {
        // Must run before AddAnm, which parents units under FPan and instantiates them from
        // ResAnm.
        FPan = GameObject.Find("Canvas/Scene/Anm");
        FScenePan = GameObject.Find("Canvas/Scene");
        FPan.transform.parent = FScenePan.transform;
        FPan.transform.localPosition = new Vector3(0f, 0f);

        for (int tNo = 1; tNo < ResAnm.Length; tNo++) {
            ResAnm[tNo] = ResManager.Ins.LoadRes("Anm/Anm" + tNo.ToString());
        }

        // Seeding the timestamp keeps the first Update's movement step from spanning the whole
        // time since startup.
        FUpdateTime = Time.time;
    }

    public void Start()
    {
        // Marks and destroys every unit object and empties the list directly, without going
        // through RemoveAnm.
        for (int tNo = 0; tNo < FAnm.Count; tNo++) {
            UnitData tAnm = FAnm[tNo];
            tAnm.IsDestroy = true;
            UnityEngine.Object.Destroy(tAnm.Obj);
        }
        FAnm.Clear();
    }

    public void Update()
    {
        // Seconds since the previous Update, scaled by 100 for MoveTeam: at a 0.02 s frame, a unit
        // with Speed 3 moves 0.02 * 100 * 3 = 6 units.
        float tTime = Mathf.Abs(Time.time - FUpdateTime);

        MoveTeam(tTime * 100);

        // Dead units are removed before targeting runs, so no unit below picks a target with zero
        // HP. RemoveAnm shrinks FAnm, so this loop walks it from the end.
        for (int i = FAnm.Count - 1; i >= 0; i--) {
            AnmData tAnm = FAnm[i];
            if (tAnm.HP <= 0) {
                AnmDead(tAnm);
            }
        }

        for (int i = 0; i < FAnm.Count; i++) {
            AnmData tAnm = FAnm[i];

            // Units of the build kind never look for targets or attack.
            if (tAnm.AnmKind == GValue.AnmKind_Build) {
                continue;
            }

            if (tAnm.AttObj == null) {
                // Battle does the target search; a found unit out of range is approached rather
                // than assigned.
                UnitData tAttAnm = Battle.Ins.GetAttUnit(tAnm, 700);
                if (tAttAnm != null) {
                    if (tAnm.GetDistance(tAttAnm) < tAnm.AttackRange) {
                        tAnm.AttObj = tAttAnm;
                        // Reaching range ends an attack-move so that MoveTeam stops carrying the
                        // unit onward.
                        if (tAnm.IsAttMove) {
                            tAnm.IsAttMove = false;
                            tAnm.IsMove = false;
                            tAnm.AttMoveData = null;
                        }
                    }
                    else
                    if (!tAnm.IsMove) {
                        // Only an idle unit is sent toward the target; a unit already moving keeps
                        // its course until it stops.
                        MoveObj(tAnm, tAttAnm.Obj, 250);
                        tAnm.IsAttMove = true;
                        tAnm.AttMoveData = tAttAnm;
                    }
                }
            }
            else 
            if (tAnm.AttObj.IsDestroy || tAnm.GetDistance(tAnm.AttObj) >= tAnm.AttackRange) {
                // Clearing the target when it is destroyed or out of range lets the search run
                // again on the next frame.
                tAnm.AttObj = null;
            } else
            if (Mathf.Abs(Time.time - tAnm.AttTime) >= tAnm.MaxAttTime) {
                // Fires once MaxAttTime seconds have passed since the last shot, turning toward
                // the target first; with MaxAttTime 0.2 that allows up to five attacks per second.
                Vector3 tP = tAnm.AttObj.Obj.transform.localPosition - tAnm.Obj.transform.localPosition;
                tAnm.SetDirect(tP);
                tAnm.AttTime = Time.time;
                Battle.Ins.UnitAttack(tAnm, tAnm.AttObj);
                tAnm.Attacking = true;
            }

            // Attack animation: while the frame number is 0 it advances after 0.1 s, and once it
            // is non-zero Attacking ends 0.2 s after the shot.
            if (tAnm.Attacking) {
                if (tAnm.AttPicNo == 0) {
                    if (Mathf.Abs(Time.time - tAnm.AttTime) > 0.1f) {
                        tAnm.AttPicNo++;
                    }
                }
                else {
                    if (Mathf.Abs(Time.time - tAnm.AttTime) > 0.2f) {
                        tAnm.Attacking = false;
                    }
                }
            }
        }

        FUpdateTime = Time.time;
    }

    void MoveObj(AnmData aData, GameObject aObj, int aRange)
    {
        // Aims at the object's position plus a random offset on each axis; with aRange 250 each
        // offset is Next(0,250) - 125, so from -125 to 124.
        aData.SetMove(aObj.transform.localPosition + new Vector3(rand.Next(0, aRange) - aRange / 2, rand.Next(0, aRange) - aRange / 2, 0));
    }

    /// <summary>
    /// Unit count per team number, rebuilt by UpdateAnm; team numbers must fall in 0 to 9 to index
    /// it.
    /// </summary>
    public int[] AnmTeamNum = new int[10];

    public AnmData AddAnm(int aTeamNo, int aNo, float tx, float ty)
    {
        Vector3 tPos = new Vector3(tx, ty, 0);
        // Returns null without creating anything when Battle rejects the grid position.
        if (!Battle.Ins.IsCanAddGrid(tPos)) {
            return null;
        }

        AnmData tAnm = new AnmData();
        tAnm.Kind = GValue.GridMode_Anm;
        tAnm.AnmKind = aNo;
        tAnm.TeamNo = aTeamNo;

        // Stats must be set before HP so that the unit starts at its full MaxHP.
        SetAnmAttr(tAnm);
        tAnm.HP = tAnm.MaxHP;

        // Prefab slot is the kind plus ten for each team after the first: team 2, kind 3 gives
        // slot 13.
        int tAnmNo = aNo + (aTeamNo - 1) * 10;
        tAnm.ResAnmNo = tAnmNo;
        tAnm.Obj = (GameObject)UnityEngine.Object.Instantiate(ResAnm[tAnmNo]);
        tAnm.Obj.transform.parent = FPan.transform;
        tAnm.Obj.transform.localPosition = tPos;
        tAnm.Obj.transform.localScale = new Vector3(1, 1, 1);
        
        tAnm.ObjImg = tAnm.Obj.transform.Find("Image").gameObject;
        tAnm.ImgPic = tAnm.ObjImg.GetComponent<UnityEngine.UI.RawImage>();

        GameObject tBlood = ResManager.Ins.GetBloodGObj();
        tBlood.transform.parent = tAnm.Obj.transform;
        // The health bar is a child placed 110 units above the unit's origin, so it follows the
        // unit.
        tBlood.transform.localPosition = new Vector3(0, 110, 0);
        tBlood.transform.localScale = new Vector3(1, 1, 1);
        tAnm.BloodEff = tBlood.GetComponent<BloodEffect>();

        // An unselected unit's bar starts at half opacity.
        tAnm.SetSelect(false);
        tAnm.Obj.SetActive(true);
        FAnm.Add(tAnm);

        Battle.Ins.AddGridData(tAnm, tPos);

        ObjSortMgr.Ins.AddObj(tAnm.Obj);

        // The recount runs after the unit is listed so that the team totals and the win check
        // include it.
        UpdateAnm();

        return tAnm;
    }

    public void RemoveAnm(AnmData aData)
    {
        Battle.Ins.DelAnm(aData);
        ObjSortMgr.Ins.DelObj(aData.Obj);
        // IsDestroy is set before the object is destroyed so that units targeting or chasing this
        // one drop it.
        aData.IsDestroy = true;
        UnityEngine.Object.Destroy(aData.Obj);
        FAnm.Remove(aData);
        UpdateAnm();
    }

    private void AnmDead(AnmData aData)
    {
        ResManager.Ins.DoShowExplodeAnm(aData.TeamNo, aData.Obj);
        RemoveAnm(aData);
    }

    public void UpdateAnm()
    {
        // Zeroes and then recounts every team's total from the live list, so the counts stay
        // correct after both adds and removals.
        AIControl.Ins.UpdateAnm();
        WarUI.Ins.UpdateAnmList();
        for (int i = 0; i < AnmTeamNum.Length; i++) {
            AnmTeamNum[i] = 0;
        }
        for (int i = 0; i < FAnm.Count; i++) {
            AnmTeamNum[FAnm[i].TeamNo]++;
        }
        WarUI.Ins.UpdateAnmNum();
        Battle.Ins.ChkWinLost();
    }

    public bool IsCanAdd(int aTeamNo)
    {
        // Uses the counts from the last UpdateAnm, so a spawn is allowed while the team is below
        // Battle's cap.
        return AnmTeamNum[aTeamNo] < Battle.Ins.MaxAnmNum;
    }

    public AnmData GetPosAnm(Vector3 tPos)
    {
        // The click point is lowered by the unit height to match unit origins; the first unit in
        // list order within 50 units is returned, or null if none is.
        tPos.y -= GValue.Anm_Height;
        for (int i = 0; i < FAnm.Count; i++) {
            if ((tPos - FAnm[i].Obj.transform.localPosition).magnitude <= 50) {
                return FAnm[i];
            }
        }
        return null;
    }

    public List<AnmData> GetPosAnmList(Vector3 tLPos, Vector3 tRPos)
    {
        tLPos.y -= GValue.Anm_Height;
        tRPos.y -= GValue.Anm_Height;

        FAnmList.Clear();
        
        // The rect assumes tLPos is the upper-left corner and tRPos the lower-right, padded by 25
        // on each side: L (0,100) and R (200,0) give x -25 to 225 and y -25 to 125. Only the
        // player's team is collected.
        FSelectRect.Set(tLPos.x-25, tRPos.y-25, tRPos.x-tLPos.x+50, tLPos.y-tRPos.y+50);

        for (int i = 0; i < FAnm.Count; i++) {
            if (FAnm[i].TeamNo == GValue.Team_My && FSelectRect.Contains(FAnm[i].Obj.transform.localPosition)) {
                 FAnmList.Add(FAnm[i]);
            }
        }

        return FAnmList;
    }

    public List<AnmData> GetAnmList()
    {
        // Returns the same list as the Anm property, not a copy.
        return FAnm;
    }

    void MoveTeam(float aRate)
    {
        for (int i = 0; i < FAnm.Count; i++) {
            if (!FAnm[i].IsMove)
                continue;

            Vector3 tPos = FAnm[i].MoveTarget;

            AnmData tAnm = FAnm[i];
            // An attack-move is dropped once its target is gone, which leaves the unit where it
            // stands.
            if (tAnm.IsAttMove) {
                if (tAnm.AttMoveData == null || tAnm.AttMoveData.IsDestroy || tAnm.AttMoveData.Obj == null ) {
                    tAnm.IsAttMove = false;
                    tAnm.AttMoveData = null;
                    tAnm.IsMove = false;
                    continue;
                }
            }

            Vector3 tSPos = tAnm.Obj.transform.localPosition;

            if (FAnm[i].MovePathList.Count > 0) {
                Vector3 tP = FAnm[i].MovePathList[0] - tSPos;
                // Attacking units keep facing their target while they move.
                if (FAnm[i].AttObj == null) {
                    FAnm[i].SetDirect(tP);
                }

                // Step length is aRate times Speed; if the step would reach or pass the waypoint,
                // the unit snaps onto it instead of overshooting.
                tPos = tP.normalized * aRate * FAnm[i].Speed;
                bool tClearPath = false;
                if (tPos.magnitude >= tP.magnitude) {
                    tPos = FAnm[i].MovePathList[0];
                    tClearPath = true;
                }
                else {
                    tPos = tSPos + tPos;
                }
                // The waypoint is removed only when Battle accepts the move, so a blocked unit
                // retries the same point on the next frame.
                if (Battle.Ins.AnmMove(tAnm, tPos) && tClearPath) {
                    FAnm[i].MovePathList.RemoveAt(0);
                }
            } else {
                // An empty path ends movement.
                FAnm[i].IsMove = false;
            }
        }
    }

    void CountMovePath(AnmData aAnm)
    {
    }

    public void SetAnmAttr(AnmData aAnm)
    {
        // Stats scale with the research level: a tank at level 2 gets MaxHP 50 + 400 = 450, Attack
        // 30 and Defence 4. Kinds not listed here keep the UnitData defaults.
        int tLv = RDCenterMgr.Ins.GetRDLv(aAnm.TeamNo, 1, aAnm.AnmKind);
        if (aAnm.AnmKind == GValue.AnmKind_GunCar) {
            aAnm.MaxHP = 200 * tLv;
            aAnm.Attack = 10 * tLv;
            aAnm.Defence = 2 * tLv;
            aAnm.Speed = 3;
        }
        else
        if (aAnm.AnmKind == GValue.AnmKind_FireCar) {
            aAnm.MaxHP = 100 * tLv;
            aAnm.Attack = 1 * tLv;
            aAnm.Defence = 1 * tLv;
            // Only this kind shortens the attack interval; the others keep a MaxAttTime of 1.
            aAnm.MaxAttTime = 0.2f;
            aAnm.Speed = 2;
        }
        else
        if (aAnm.AnmKind == GValue.AnmKind_Tank) {
            aAnm.MaxHP = 50 + 200 * tLv;
            aAnm.Attack = 10 + 10 * tLv;
            aAnm.Defence = 2 * tLv;
            // Only tanks reach farther than the default range of 300.
            aAnm.AttackRange = 400;
            aAnm.Speed = 1.5f;
        }
    }

}
