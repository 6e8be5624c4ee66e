/*
 * Keeps the list of placed buildings and drives them each frame. AddBuild puts a finished building
 * on a grid-snapped cell at once. AddBuilding instead creates a construction site, which enters
 * the grid only through BuildingOK and then gains health from nearby builder units in Update. Both
 * paths share AddDBuild for prefab wiring and SetBuildAttr for stats. Each add and removal calls
 * UpdateBuild, which recounts buildings per team, tells the AI and checks for a win or loss.
 * Update also removes dead buildings, runs the unit queues of base buildings and lets turrets pick
 * and attack targets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class BuildMgr
{
    static BuildMgr   FIns;
    /// <summary>
    /// Parent of every building object, found in Init, so Init must run before AddBuild or
    /// AddBuilding.
    /// </summary>
    GameObject        FPan;

    /// <summary>
    /// Number of non-gold-mine buildings per team, indexed by TeamNo, so team numbers must stay
    /// below 10. UpdateBuild rebuilds it from FBuild.
    /// </summary>
    public int[] BuildTeamNum = new int[10];

    /// <summary>
    /// Time of the previous Update, used to scale construction progress by elapsed time.
    /// </summary>
    float UpdateTime;
    /// <summary>
    /// Prefabs Build0 to Build99, all loaded in Init.
    /// </summary>
    UnityEngine.Object[] ResBuild = new UnityEngine.Object[100];
    /// <summary>
    /// Every live building, including sites still under construction.
    /// </summary>
    List<BuildData>   FBuild = new List<BuildData>();
    /// <summary>
    /// Sites accepted by BuildingOK that are still gaining health; an entry leaves when it finishes
    /// or is destroyed.
    /// </summary>
    List<BuildData>   FBuilding = new List<BuildData>();

    ///////////////////////////////////////////
    public static BuildMgr Ins
    {
        get{
            if(FIns == null){
                FIns = new BuildMgr();
            }
            return FIns;
        }
    }

    public void Init()
    {
        FPan = GameObject.Find("Canvas/Scene/Anm");
        for (int i=0; i<ResBuild.Length; i++) {
            ResBuild[i] = ResManager.Ins.LoadRes("Build/Build" + i);
        }

        UpdateTime = Time.time;
    }

    /// <summary>
    /// Destroys every building in FBuild and empties it. IsDestroy is set first so any holder of a
    /// reference can tell the building is gone.
    /// </summary>
    public void Start()
    {
        for(int i=0; i<FBuild.Count; i++) {
            UnitData tData = FBuild[i];
            tData.IsDestroy = true;
            Object.Destroy(tData.Obj);
        }
        FBuild.Clear();
    }

    public List<BuildData> Build
    {
        get{ return FBuild; }
    }

    /// <summary>
    /// Moves the point 100 units down before measuring. Then it returns the nearest building whose
    /// local position lies within 100 units, or null if none does.
    /// </summary>
    public BuildData GetPosBuild(Vector3 aPos)
    {
        aPos.y -= 100;

        BuildData tBData = null;
        float tMaxDis = 0;
        for(int i=0; i<FBuild.Count; i++) {
            float tDis = (FBuild[i].Obj.transform.localPosition - aPos).magnitude;
            if(tDis < 100){
                if(tBData == null || tDis < tMaxDis) {
                    tBData = FBuild[i];
                    tMaxDis = tDis;
                }
            }
        }
        return tBData;
    }


    /// <summary>
    /// Snaps a point to its grid cell: the grid coordinates are cut to whole numbers with a cast,
    /// which truncates toward zero, and converted back to the cell's position.
    /// </summary>
    public Vector3 GetBuildPos(float tx, float ty)
    {
        Vector3 tPos = new Vector3(tx, ty, 0);
        Vector2 tGridXY = Battle.Ins.GetPosGridXY(tPos);
        tGridXY.x = (int)tGridXY.x;
        tGridXY.y = (int)tGridXY.y;
        tPos = Battle.Ins.GetGridPos(tGridXY);

        return tPos;
    }

    /// <summary>
    /// Creates nothing and returns null when the grid rejects the cell. Otherwise the building is
    /// registered in the grid at once and starts at full health, except a gold mine, whose health
    /// is set to 0 after AddDBuild.
    /// </summary>
    public BuildData AddBuild(int aTeamNo, int aNo, float tx, float ty)
    {
        Vector3 tPos = GetBuildPos(tx, ty);

        if(!Battle.Ins.IsCanAddGridBuild(tPos, aNo)) {
            return null;
        }


        BuildData tData = new BuildData();
        tData.Kind = GValue.GridMode_Build;
        tData.TeamNo = aTeamNo;
        tData.Obj = GetResBuild(aTeamNo, aNo);
        tData.BuildKind = aNo;

        tData.Obj.transform.parent = FPan.transform;
        tData.Obj.transform.localPosition = tPos;
        AddDBuild(tData);
        // The death checks in Update skip gold mines, so 0 health does not remove them.
        if(tData.BuildKind == GValue.BuildKind_GoldMine) {
            tData.SetHP(0);
        }

        tData.Obj.SetActive(true);
        FBuild.Add(tData);
        Battle.Ins.AddGridDataBuild(tData, tPos);

        UpdateBuild();
        return tData;
    }

    /// <summary>
    /// Example: team 2 and kind 3 give ResBuildNo 13; a team number of 0 adds only the kind.
    /// </summary>
    private void AddDBuild(BuildData aData)
    {
        if(aData.TeamNo > 0) {
            aData.ResBuildNo = (aData.TeamNo-1) * 10;
        }
        aData.ResBuildNo += aData.BuildKind;
        SetBuildAttr(aData);
        // SetBuildAttr must run before this line so that MaxHP is already set for the team's
        // research level.
        aData.HP = aData.MaxHP;
        if(aData.BuildKind == GValue.BuildKind_GoldMine) {
            aData.ImgFlag = aData.Obj.transform.Find("Image/ImgFlag").GetComponent<RawImage>();
        }
        ObjSortMgr.Ins.AddObj(aData.Obj);
        aData.Obj.transform.localScale = new Vector3(1, 1, 1);
        aData.ObjImg = aData.Obj.transform.Find("Image").gameObject;
        aData.ImgPic = aData.ObjImg.GetComponent<RawImage>();

        // The health bar sits 200 units above the building's origin, stretched to twice the width.
        GameObject tGObj = ResManager.Ins.GetBloodGObj();
        tGObj.transform.parent = aData.Obj.transform;
        tGObj.transform.localPosition = new Vector3(0, 200, 0);
        tGObj.transform.localScale = new Vector3(2, 1, 1);
        aData.BloodEff = tGObj.GetComponent<BloodEffect>();

        aData.SetSelect(false);
    }

    /// <summary>
    /// Kinds up to GValue.Max_TeamBuildID have one prefab per team, ten slots apart, and higher
    /// kinds share a single prefab. Example: team 3, kind 2 loads prefab 22.
    /// </summary>
    private GameObject GetResBuild(int aTeamNo, int aNo)
    {
        int tNo = aNo;
        if (tNo <= GValue.Max_TeamBuildID) {
            tNo += (aTeamNo - 1) * 10;
        }
        return (GameObject)Object.Instantiate(ResBuild[tNo]);
    }

    /// <summary>
    /// The site is not put in the grid here, and IsSeling stays true until BuildingOK accepts its
    /// position. Health starts at a tenth of MaxHP, and Update adds the other nine tenths as
    /// BuildRate rises.
    /// </summary>
    public BuildData AddBuilding(int aTeamNo, int aNo, float tx, float ty)
    {
        Vector3 tPos = GetBuildPos(tx, ty);

        BuildData tData = new BuildData();
        tData.Kind = GValue.GridMode_Build;
        tData.TeamNo = aTeamNo;
        tData.Obj = GetResBuild(aTeamNo, aNo);
        tData.BuildKind = aNo;
        tData.IsSeling = true;

        tData.Obj.transform.parent = FPan.transform;
        tData.Obj.transform.localPosition = tPos;
        AddDBuild(tData);

        tData.IsBuilding = true;
        tData.Obj.SetActive(true);
        FBuild.Add(tData);
        tData.SetHP(tData.MaxHP/10);

        UpdateBuild();
        return tData;
    }

    /// <summary>
    /// Returns false and leaves the site outside the grid when its cell is taken. On success the
    /// site is registered and starts receiving construction progress.
    /// </summary>
    public bool BuildingOK(BuildData aData)
    {
        Vector3 tPos = aData.Obj.transform.localPosition;
        if(!Battle.Ins.IsCanAddGridBuild(tPos, aData.BuildKind)) {
            return false;
        }
        aData.IsSeling = false;
        Battle.Ins.AddGridDataBuild(aData, tPos);
        FBuilding.Add(aData);

        return true;
    }

    private void BuildDead(BuildData aData)
    {
        ResManager.Ins.DoShowExplodeBuild(aData.TeamNo, aData.Obj);

        RemoveBuild(aData);
    }


    /// <summary>
    /// The building is removed from the grid, the sort list and FBuild, then team counts and
    /// win/loss are checked again. IsDestroy is set so that holders such as turret targets drop the
    /// building.
    /// </summary>
    public void RemoveBuild(BuildData aData)
    {
        Battle.Ins.DelBuild(aData);
        ObjSortMgr.Ins.DelObj(aData.Obj);
        aData.IsDestroy = true;
        Object.Destroy(aData.Obj);
        FBuild.Remove(aData);
        UpdateBuild();
    }

    /// <summary>
    /// Gold mines are left out of the counts; AIControl and ChkWinLost run only after the counts
    /// are rebuilt.
    /// </summary>
    private void UpdateBuild()
    {
        for(int i=0; i<BuildTeamNum.Length; i++) {
            BuildTeamNum[i] = 0;
        }
        for( int i=0; i<FBuild.Count; i++) {
            if(FBuild[i].BuildKind != GValue.BuildKind_GoldMine) {
                BuildTeamNum[FBuild[i].TeamNo]++;
            }
        }
        AIControl.Ins.UpdateBuild();

        Battle.Ins.ChkWinLost();
    }

    public void Update()
    {
        // Removes at most one dead building per call; the loop stops because RemoveBuild changes
        // FBuild while it is being walked.
        for(int i=0; i<FBuild.Count; i++) {
            if(FBuild[i].BuildKind != GValue.BuildKind_GoldMine && FBuild[i].HP <= 0) {
                BuildDead(FBuild[i]);
                break;
            }
        }
        if(FBuilding.Count > 0) {
            for(int i=0; i<FBuilding.Count; i++) {
                if(FBuilding[i].BuildKind != GValue.BuildKind_GoldMine && FBuilding[i].HP <= 0) {
                    BuildDead(FBuilding[i]);
                    break;
                }
            }
            List<AnmData> ListAnm = AnmMgr.Ins.GetAnmList();

            for (int i=0; i<FBuilding.Count; i++) {
                BuildData tBData = FBuilding[i];

                // A destroyed site is dropped and the loop ends, so the remaining sites wait for
                // the next call.
                if(tBData == null || tBData.IsDestroy) {
                    FBuilding.RemoveAt(i);
                    break;
                }
                Vector3 tPos = tBData.Obj.transform.localPosition;
                float tAddNum = 0;
                // Counts this team's builder units within 250 units of the site.
                for(int j=0; j<ListAnm.Count; j++) {
                    AnmData tAData = ListAnm[j];
                    if(tAData.TeamNo == tBData.TeamNo && tAData.AnmKind == GValue.AnmKind_Build) {
                        if((tAData.Obj.transform.localPosition - tPos).magnitude <= 250){
                            tAddNum++;
                        }
                    }
                }
                // Progress grows by a tenth per builder-second. Example: 2 builders and 0.5 s
                // since the last Update add 0.1, so two builders finish a site from zero in 5 s.
                // With no builder near, progress stays still.
                float tAddVal = tAddNum * Mathf.Abs(Time.time - UpdateTime) / 10;
                tBData.BuildRate += tAddVal;
                if(tBData.BuildRate > 1) {
                    tBData.BuildRate = 1;
                }
                // The health owed by construction is tracked in BuildAddHP, and only the
                // difference is added, so damage taken while building is not healed back. Example:
                // MaxHP 1000 at rate 0.5 gives 450 on top of the starting 100.
                int tBuildAdd = (int)((tBData.MaxHP - tBData.MaxHP/10) * tBData.BuildRate);
                int tAdd = tBuildAdd - tBData.BuildAddHP;
                if(tAdd > 0) {
                    tBData.SetHP(tBData.HP + tAdd);
                }
                tBData.BuildAddHP = tBuildAdd;
                // A finished site leaves FBuilding and the loop ends for this call.
                if(tBData.BuildRate >= 1) {
                    tBData.IsBuilding = false;
                    FBuilding.RemoveAt(i);
                    break;
                }
            }
        }

        // Each base building makes its queued units one at a time; each waits
        // GValue.Max_ProduceTime from when the previous one was placed.
        for(int i=0; i<FBuild.Count; i++) {
            BuildData tBData = FBuild[i];
            if(tBData.BuildKind == GValue.BuildKind_BaseBuild) {
                if(tBData.ProduceList.Count > 0) {
                    float tTimer = Mathf.Abs(Time.time - tBData.StartProduceTime) / GValue.Max_ProduceTime;
                    if(tTimer > 1) {
                        tTimer = 1;
                    }
                    if(tTimer >= 1) {
                        List<int> tList = tBData.ProduceList;
                        // If the unit cannot be placed, the entry stays at the front and is tried
                        // again on each later Update.
                        if(ProduceAnm(tBData, tList[0])) {
                            tList.RemoveAt(0);
                            tBData.StartProduceTime = Time.time;
                        }
                    }
                }
            }

        }

        // Only finished turrets and fire turrets take part.
        for (int i=0; i<FBuild.Count; i++) {
            BuildData tBData = FBuild[i];
            if(tBData.IsBuilding || 
                (tBData.BuildKind != GValue.BuildKind_FireTurret && tBData.BuildKind != GValue.BuildKind_Turret)) {
                continue;
            }
            // A turret without a target asks Battle for one within AttackRange. A target that is
            // destroyed or out of range is dropped, and a shot fires once MaxAttTime has passed
            // since the last one.
            if(tBData.AttObj == null) {
                tBData.AttObj = Battle.Ins.GetAttUnit(tBData, tBData.AttackRange);
            }
            else {
                if(tBData.AttObj.IsDestroy || 
                    tBData.GetDistance(tBData.AttObj) >= tBData.AttackRange) {
                    tBData.AttObj = null;
                }
                else if(Mathf.Abs(Time.time - tBData.AttTime) >= tBData.MaxAttTime) {
                    Vector3 tDir = (tBData.AttObj.Obj.transform.localPosition - tBData.Obj.transform.localPosition);
                    tBData.SetDirect(tDir);
                    tBData.AttTime = Time.time;
                    Battle.Ins.UnitAttack(tBData, tBData.AttObj);
                    tBData.Attacking = true;
                }
            }
            // Attack frames: AttPicNo moves past 0 after 0.1 s, and Attacking clears after 0.2 s.
            if(tBData.Attacking) {
                if(tBData.AttPicNo == 0){
                    if(Mathf.Abs(Time.time - tBData.AttTime) > 0.1f) {
                        tBData.AttPicNo++;
                    }
                }
                else{
                    if(Mathf.Abs(Time.time - tBData.AttTime) > 0.2f) {
                        tBData.Attacking = false;
                    }
                }
            }
        }

        // Recorded last so the next call measures construction time from this one.
        UpdateTime = Time.time;
    }

    /// <summary>
    /// Returns false without trying any cell when the team cannot add another unit. Otherwise it
    /// tries up to five spots around the building's cell: x-1, x and x+1 on row y+1, then x+1 on
    /// rows y and y-1. Each spot is placed 10 units lower, and the first one AnmMgr accepts ends
    /// the search.
    /// </summary>
    private bool ProduceAnm(BuildData aData, int aNo)
    {
        if(!AnmMgr.Ins.IsCanAdd(aData.TeamNo)) {
            return false;
        }

        Vector3 tPos = aData.Obj.transform.localPosition;
        Vector2 tXY = Battle.Ins.GetPosGridXY(tPos);

        for(int i=0; i<3; i++) {
            Vector2 tPos2 = tXY;
            tPos2.x += i - 1;
            tPos2.y++;
            Vector3 tPos3 = Battle.Ins.GetGridPos(tPos2);
            tPos3.y -= 10;

            if(AnmMgr.Ins.AddAnm(aData.TeamNo, aNo, tPos3.x, tPos3.y) != null) {
                return true;
            }
        }
        for(int i=0; i<2; i++) {
            Vector2 tPos2 = tXY;
            tPos2.x += 1;
            tPos2.y -= i;
            Vector3 tPos3 = Battle.Ins.GetGridPos(tPos2);
            tPos3.y -= 10;

            if(AnmMgr.Ins.AddAnm(aData.TeamNo, aNo, tPos3.x, tPos3.y) != null) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Turret stats come from the research level of category 2 for this kind, with a floor of 1.
    /// Example: a fire turret at level 3 gets MaxHP 3000, Attack 3 and Defence 6, and a turret at
    /// level 2 gets Attack 30. Kinds not listed keep their MaxHP unchanged.
    /// </summary>
    public  void SetBuildAttr(BuildData aBuild)
    {
        int tLv = RDCenterMgr.Ins.GetRDLv(aBuild.TeamNo, 2, aBuild.BuildKind);
        if(tLv <= 0) {
            tLv = 1;
        }
        if(aBuild.BuildKind == GValue.BuildKind_BaseBuild) {
            aBuild.MaxHP = 3000;
        }
        else if(aBuild.BuildKind == GValue.BuildKind_RDCenter) {
            aBuild.MaxHP = 3000;
        }
        else if(aBuild.BuildKind == GValue.BuildKind_FireTurret) {
            aBuild.MaxHP = 1000 * tLv;
            aBuild.Attack = 1 * tLv;
            aBuild.Defence = 2 * tLv;
            aBuild.AttackRange = 500;
            aBuild.MaxAttTime = 0.2f;
        }
        else if(aBuild.BuildKind == GValue.BuildKind_Turret) {
            aBuild.MaxHP = 1000 * tLv;
            aBuild.Attack = 10+10 * tLv;
            aBuild.Defence = 2 * tLv;
            aBuild.AttackRange = 500;

        }
    }
}
