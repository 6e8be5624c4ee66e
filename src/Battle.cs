/*
 * Runs one battle stage: it loads the stage, places its objects, turns pointer input into panning,
 * picking and box selection, and keeps the map's occupancy grid. Start must run before anything
 * else in a stage; it fills the grid through the managers, and they call back into AddGridData,
 * AddGridDataBuild, AnmMove and the Del methods. FGrid is the shared state: a null cell is free,
 * and a cell holding a GridData is taken. FCMode decides which branch of FixedUpdate reads the
 * pointer. FIsMouseDown tells the first frame of a press from a drag in every mode. ChkWinLost
 * ends the stage by setting EndState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle
{
    private static Battle FIns;

    private int FCMode;
    private bool FIsMouseDown;
    /// <summary>
    /// Screen position of the pointer on the previous frame of a drag, used to work out how far to
    /// pan.
    /// </summary>
    private Vector3 FMovePos = new Vector3();
    private GameObject FScenePan;
    private RectTransform ImgSelectTrans;
    private bool FIsSelect;
    private Vector3 FSelectL = new Vector3();
    private Vector3 FSelectR = new Vector3();
    private System.Random rand = new System.Random();

    /// <summary>
    /// World height, measured on camera ray origins, at or below which presses are ignored; Init
    /// sets it to 29% of the way from the bottom edge of the screen to the top.
    /// </summary>
    private float MaxPointMoveY;
    /// <summary>
    /// Set to 0 while a stage is running; ChkWinLost sets 1 when the enemy has nothing left and 2
    /// when the player has nothing left.
    /// </summary>
    private int FEndState;
    private bool IsLoading;

    /// <summary>
    /// Occupancy grid indexed [x, y]. A unit fills one cell, a building fills a 2x2 block, and a
    /// blocker is an empty GridData; null means free.
    /// </summary>
    GridData[,] FGrid = new GridData[GValue.Max_MapWidth, GValue.Max_MapHeight];

    GridData FSideGrid = new GridData();

    BuildData FSelBuild;

    public int MaxAnmNum = 30;

    private int FStageNo = 1;

    public Battle()
    {
    }

    #region refdata
    /// <summary>
    /// Created on first access and then shared; there is one battle for the whole game.
    /// </summary>
    public static Battle Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new Battle();
            }
            return FIns;
        }
    }

    public GridData[,] GetGrid
    {
        get
        {
            return FGrid;
        }
    }

    private int EndState
    {
        get
        {
            return FEndState;
        }

        // Setting 1 moves the saved progress on only when the player's furthest stage is not past
        // this one. For example, StageNo 3 winning stage 3 saves 4, but winning stage 2 leaves 3.
        // Both outcomes show the end panel.
        set
        {
            FEndState = value;
            if (FEndState == 1)
            {
                if (RoleData.Ins.StageNo <= FStageNo)
                {
                    RoleData.Ins.StageNo++;
                    RoleData.Ins.Save();
                }
            }

            BattleEndUI.Ins.SetState(FEndState);
            BattleEndUI.Ins.Show();
        }
    }

    /// <summary>
    /// Counts units plus buildings per team. The player's count is checked first, so if both sides
    /// reach zero on the same check the result is a loss.
    /// </summary>
    public void ChkWinLost()
    {
        // While Start is placing objects the counts can still be zero, which would end the stage
        // at once.
        if (IsLoading) return;

        int[] tAnm = AnmMgr.Ins.AnmTeamNum;
        int[] tBuild = BuildMgr.Ins.BuildTeamNum;

        int tMyNum = tAnm[GValue.Team_My] + tBuild[GValue.Team_My];
        int tComputerNum = tAnm[GValue.Team_Enemy] + tBuild[GValue.Team_Enemy];

        if (tMyNum == 0)
        {
            EndState = 2;
        }
        else if (tComputerNum == 0)
        {
            EndState = 1;
        }
    }
    #endregion refdata

    #region 控制
    public void Init()
    {
        FScenePan = GameObject.Find("Canvas/Scene");
        FSideGrid.Kind = -1;

        SceneMgr.Ins.Init();
        AnmMgr.Ins.Init();
        BuildMgr.Ins.Init();
        RDCenterMgr.Ins.Init();

        AStarPath.Ins.Init(FGrid);
        // Ray origins at the bottom-left and top-right screen corners give the vertical span used
        // for MaxPointMoveY.
        SetCMode(GValue.CMode_Map);

        ImgSelectTrans = GameObject.Find("Canvas/Scene/ImgSelect").GetComponent<RectTransform>();
        Ray tRayL = Camera.main.ScreenPointToRay(new Vector3(0, 0, 0));
        Ray tRayR = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0));
        MaxPointMoveY = tRayL.origin.y + (tRayR.origin.y - tRayL.origin.y) * 0.29f;
        ImgSelectTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// The force panel is always hidden. The button bar is hidden only when isWarHide is true, so
    /// SetWarState can switch panels and keep the buttons.
    /// </summary>
    public void AllHide(bool isWarHide)
    {
        WarUI.Ins.HideForce();
        BaseBuildUI.Ins.Hide();
        BuildInfoUI.Ins.Hide();
        RDCenterUI.Ins.Hide();
        BuildIDUI.Ins.Hide();
        GoldMineUI.Ins.Hide();
        SelectBuildUI.Ins.Hide();
        if (isWarHide)
        {
            WarUI.Ins.HideBtnMode();
        }
    }

    /// <summary>
    /// Hides every panel and then shows at most one, the one matching aState; WarState_None leaves
    /// them all hidden.
    /// </summary>
    private void SetWarState(int aState)
    {
        AllHide(false);
        if (aState == GValue.WarState_None)
        {
        }
        else if (aState == GValue.WarState_Force)
        {
            WarUI.Ins.ShowForce();
        }
        else if (aState == GValue.WarState_BaseBuild)
        {
            BaseBuildUI.Ins.Show();
        }
        else if (aState == GValue.WarState_BuildInfo)
        {
            BuildInfoUI.Ins.Show();
        }
        else if (aState == GValue.WarState_RDCenter)
        {
            RDCenterUI.Ins.Show();
        }
        else if (aState == GValue.WarState_BuildID)
        {
            BuildIDUI.Ins.Show();
        }
        else if (aState == GValue.WarState_GoldMine)
        {
            GoldMineUI.Ins.Show();
        }
    }

    public float GetLoadRate()
    {
        return SceneMgr.Ins.LoadLandRate;
    }
    //关卡
    public IEnumerator Start(int aStageNo)
    {
        SceneMgr.Ins.LoadLandRate = 0;

        // Yields one frame before any reset work.
        yield return null;
        FSelBuild = null;

        // Blocks ChkWinLost until the stage is fully placed at the end of this coroutine.
        IsLoading = true;
        FEndState = 0;
        WarUI.Ins.ClearAnm();

        ObjSortMgr.Ins.Clear();

        BuildMgr.Ins.Start();
        AnmMgr.Ins.Start();

        // The grid must be emptied before the stage data loads and the managers start
        // re-registering units and buildings.
        ClearGrid();
        FStageNo = aStageNo;
        DataManager.Ins.LoadStageData(aStageNo);

        AIControl.Ins.Start();


        yield return SceneMgr.Ins.LoadLand();


        // Started after the load, so the first payout counts from here.
        GoldMineMgr.Ins.Start();
        RDCenterMgr.Ins.Start();

        // Each Kind is split into a type (hundreds) and a kind (the rest); 205 gives type 2, kind
        // 5. Types 1 and 2 are buildings, 3 is a gold mine, and 4 and 5 are units added with 1 or
        // 2 as the first argument.
        List<RStageObjData> tObjData = DataManager.Ins.GetStageObjData();

        RStageObjData tStData = null;
        for (int i = 0; i < tObjData.Count; i++)
        {
            RStageObjData tData = tObjData[i];
            int tTp = tData.Kind / 100;
            int tKind = tData.Kind % 100;

            Vector2 tPos = GetGridPos(tData.Pos);
            // Type 1, kind 1 wins the camera focus even over a type 4 unit found earlier. A type 4
            // unit is used only when nothing has been picked yet.
            if (tTp == 1 || tTp == 2)
            {
                BuildMgr.Ins.AddBuild(tTp, tKind, tPos.x, tPos.y);
                if (tTp == 1 && tKind == 1)
                {
                    tStData = tData;
                }
            }
            else if (tTp == 3)
            {
                GoldMineMgr.Ins.AddGoldMine(tKind, tPos.x, tPos.y);
            }
            else if (tTp == 4 || tTp == 5)
            {
                if (tTp == 4 && tStData == null)
                {
                    tStData = tData;
                }
                AnmMgr.Ins.AddAnm(tTp - 3, tKind, tPos.x, tPos.y);
            }
        }

        if (tStData != null)
        {
            Vector2 tGridPos = GetGridPos(tStData.Pos);
            // The scene is moved by the negated world position, which brings that object toward
            // the view origin.
            Vector3 tPos = tGridPos * -1f;
            SceneMgr.Ins.MoveSceneTo(tPos);
        }


        GoldMgr.Ins.Start(aStageNo);

        SetWarState(GValue.WarState_None);

        WarUI.Ins.ShowBtnMode();
        WarUI.Ins.SetMode(GValue.CMode_Map);
        WarUI.Ins.UpdateAnmNum();

        Main.Ins.State = GValue.MState_Battle;

        if (FStageNo == 1)
        {
            StagePointUI.Ins.Show();
        }
        IsLoading = false;
    }

    //UI坐标和世界坐标转换
    public static Vector2 WorldToUI(RectTransform r, Vector3 pos)
    {
        // Viewport coordinates run 0..1. Taking away the pivot and doubling gives -1..1 for a
        // centred pivot, which is then scaled by half the rect size. For example, viewport x 0.75
        // on an 800-wide rect with pivot 0.5 gives (0.25*2)*400 = 200.
        Vector2 tViewPos = Camera.main.WorldToViewportPoint(pos);
        Vector2 tUIPos = new Vector2
        {
            x = (tViewPos.x - r.pivot.x) * 2f,
            y = (tViewPos.y - r.pivot.y) * 2f
        };
        float halfW = r.rect.width / 2f;
        float halfH = r.rect.height / 2f;
        tUIPos.x *= halfW;
        tUIPos.y *= halfH;
        return tUIPos;
    }

    public static Vector3 UIToWorld(RectTransform r, Vector3 uiPos)
    {
        // Assumes a centred origin, so it undoes WorldToUI when the pivot is 0.5: 200 on an
        // 800-wide rect gives (0.5+1)/2 = 0.75. The z value is passed through as the viewport
        // depth.
        float halfW = r.rect.width / 2;
        float halfH = r.rect.height / 2;

        Vector3 tViewPos = new Vector3();
        tViewPos.x = (uiPos.x / halfW + 1) / 2;
        tViewPos.y = (uiPos.y / halfH + 1) / 2;
        tViewPos.z = uiPos.z;

        return Camera.main.ViewportToWorldPoint(tViewPos);
    }

    private Vector3 GetPointToScenePos(Vector3 aPos)
    {
        // Converts a screen point to the scene panel's local space: viewport scaled to the Main
        // size, re-centred, then the panel offset taken away. With the pointer in the middle and
        // the panel at x 100, the result x is -100. The halves use integer division.
        int tWidth = Main.Ins.Width;
        int tHeight = Main.Ins.Height;
        aPos = Camera.main.ScreenToViewportPoint(aPos);
        aPos.x = aPos.x * tWidth - (tWidth / 2 + FScenePan.transform.localPosition.x);
        aPos.y = aPos.y * (tHeight) - (tHeight / 2 + FScenePan.transform.localPosition.y);
        return aPos;
    }

    public void Update()
    {
    }

    public void ShowDebug(string aMsg)
    {
        Text txtDebug = GameObject.Find("Canvas/Debug/Text").GetComponent<Text>();
        txtDebug.text = aMsg;
    }

    private bool IsCanMouseMove()
    {
        // Tests only the vertical ray origin, so horizontal position never blocks a press.
        Vector3 tmPos = Input.mousePosition;       //屏幕坐标

        Ray tRayL = Camera.main.ScreenPointToRay(tmPos);
        return tRayL.origin.y > MaxPointMoveY;
    }

    /// <summary>
    /// Uses three input modes. Map pans on drag and picks on the first frame of a press. Select
    /// draws a selection box and applies it on release. Building moves the placement preview and
    /// pans.
    /// </summary>
    public void FixedUpdate()
    {
        if (FCMode == GValue.CMode_Map)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 tmPos = Input.mousePosition;
                if (IsCanMouseMove())
                {
                    if (FIsMouseDown)
                    {
                        // On the first frame of a press FMovePos may be stale, so no pan is
                        // applied; FMovePos is only updated below.
                        Vector3 tChgPos = tmPos - FMovePos;
                        SceneMgr.Ins.MoveScene(tChgPos);
                    }
                    FMovePos = tmPos;
                    if (!FIsMouseDown)
                    {
                        // Picking happens once per press, on the frame before FIsMouseDown turns
                        // true, so a drag does not keep re-selecting.
                        Vector3 tmPos2 = GetPointToScenePos(tmPos);

                        // When the force panel is in move mode, the press becomes a move target
                        // and is not used for picking. Units are checked before buildings at the
                        // same point.
                        if (!WarUI.Ins.GetIsAnmMove())
                        {
                            AnmData tAnmData = AnmMgr.Ins.GetPosAnm(tmPos2);
                            if (tAnmData != null)
                            {
                                if (tAnmData.TeamNo == GValue.Team_My)
                                {
                                    SetWarState(GValue.WarState_Force);
                                    WarUI.Ins.SetAnm(tAnmData);
                                }
                                else
                                {
                                    ShowAnm(tAnmData);
                                }
                            }
                            else
                            {
                                BuildData tBuildData = BuildMgr.Ins.GetPosBuild(tmPos2);
                                if (tBuildData != null)
                                {
                                    WarUI.Ins.ClearAnm();
                                    ShowBuild(tBuildData);
                                }
                            }
                        }
                        else
                        {
                            WarUI.Ins.MovePos(tmPos2);
                        }

                        FIsMouseDown = true;
                    }
                }
            }
            else
            {
                // Releasing outside the allowed band still ends the press, because this branch
                // depends only on the button.
                FIsMouseDown = false;
            }
        }
        else if (FCMode == GValue.CMode_Select)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 tmPos = Input.mousePosition;
                if (IsCanMouseMove())
                {
                    Vector3 tmPos2 = GetPointToScenePos(tmPos);
                    if (FIsMouseDown)
                    {
                        SetImgSelectEnd(tmPos2);
                    }
                    else
                    {
                        SetImgSelectStart(tmPos2);
                    }
                    FIsMouseDown = true;
                }
            }
            else
            {
                // The box is applied once, on the first frame after release, and only when a press
                // was tracked.
                if (FIsMouseDown)
                {
                    SetImgSelectSel();
                }
                FIsMouseDown = false;
            }
        }
        else if (FCMode == GValue.CMode_Building)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 tmPos = Input.mousePosition;
                if (IsCanMouseMove())
                {
                    Vector3 tmPos2 = GetPointToScenePos(tmPos);
                    BuildingUI.Ins.SetMovePos(tmPos2);
                    if (FIsMouseDown)
                    {
                        Vector3 tChgPos = tmPos - FMovePos;
                        SceneMgr.Ins.MoveScene(tChgPos);
                    }
                    FMovePos = tmPos;
                    FIsMouseDown = true;
                }
            }
            else
            {
                FIsMouseDown = false;
            }
        }
    }

    //显示人物信息
    public void ShowAnm(AnmData aData)
    {
        SetWarState(GValue.WarState_BuildID);
        BuildIDUI.Ins.SetAnm(aData);
    }
    //显示建筑信息
    public void ShowBuild(BuildData aData)
    {
        // Enemy buildings that are not gold mines get only the read-only ID panel. Own buildings
        // and any gold mine are routed by kind, and a building under construction shows the
        // construction panel whatever its kind.
        if (aData.BuildKind != GValue.BuildKind_GoldMine && aData.TeamNo != GValue.Team_My)
        {
            SetWarState(GValue.WarState_BuildID);
            BuildIDUI.Ins.SetBuild(aData);
        }
        else
        {
            if (aData.IsBuilding)
            {
                SetWarState(GValue.WarState_BuildInfo);
                BuildInfoUI.Ins.SetBuild(aData);
            }
            else if (aData.BuildKind == GValue.BuildKind_BaseBuild)
            {
                SetWarState(GValue.WarState_BaseBuild);
                BaseBuildUI.Ins.SetBuild(aData);
            }
            else if (aData.BuildKind == GValue.BuildKind_RDCenter)
            {
                SetWarState(GValue.WarState_RDCenter);
                RDCenterUI.Ins.SetBuild(aData);
            }
            else if (aData.BuildKind == GValue.BuildKind_Turret || aData.BuildKind == GValue.BuildKind_FireTurret)
            {
                SetWarState(GValue.WarState_BuildID);
                BuildIDUI.Ins.SetBuild(aData);
            }
            else if (aData.BuildKind == GValue.BuildKind_GoldMine)
            {
                SetWarState(GValue.WarState_GoldMine);
                GoldMineUI.Ins.SetBuild(aData);
            }
        }
        // Clears every unit and building selection, then marks only this building, so one building
        // stays highlighted.
        ClearSelect();
        aData.SetSelect(true);
        FSelBuild = aData;
    }

    public void SetCMode(int aMode)
    {
        FCMode = aMode;
    }

    /// <summary>
    /// The box starts with zero size at the press point; FSelectL stays fixed while FSelectR
    /// follows the drag.
    /// </summary>
    private void SetImgSelectStart(Vector3 tPos)
    {
        FSelectL = tPos;
        FSelectR = tPos;

        ImgSelectTrans.gameObject.SetActive(true);
        ImgSelectTrans.localPosition = new Vector3(tPos.x, tPos.y, 0);

        ImgSelectTrans.sizeDelta = new Vector2(0, 0);
    }

    private void SetImgSelectEnd(Vector3 tPos)
    {
        if (!ImgSelectTrans.gameObject.activeSelf)
        {
            return;
        }
        FSelectR = tPos;
        float sx = FSelectR.x - FSelectL.x;
        // The y span is negated and the box is centred between the two corners. L (0,0) and R
        // (100,-50) give position (50,-25) and size (100,50). Dragging left or up makes the size
        // negative.
        float sy = -(FSelectR.y - FSelectL.y);
        ImgSelectTrans.localPosition = new Vector3(FSelectL.x + sx / 2, FSelectL.y - sy / 2, 0);
        ImgSelectTrans.sizeDelta = new Vector2(sx, sy);
    }

    /// <summary>
    /// The unit list is sent to the force panel even when it is empty. The building selection is
    /// dropped only when at least one unit was caught.
    /// </summary>
    private void SetImgSelectSel()
    {
        if (!ImgSelectTrans.gameObject.activeSelf)
        {
            return;
        }
        List<AnmData> tList = AnmMgr.Ins.GetPosAnmList(FSelectL, FSelectR);
        if (tList.Count > 0)
        {
            SetWarState(GValue.WarState_Force);
            if (FSelBuild != null)
            {
                FSelBuild.SetSelect(false);
                FSelBuild = null;
            }

        }
        WarUI.Ins.SetAnmList(tList);
        ImgSelectTrans.gameObject.SetActive(false);
    }

    //取坐网格标XY,ptPos世界坐标
    public Vector2 GetPosGridXY(Vector3 tPos)
    {
        Vector2 pos = new Vector2();
        // Inverse of GetGridPos for the isometric layout; it returns fractional cells, and callers
        // truncate them with an int cast. World (W, MaxH-3H) gives x (1+3)/2 = 2 and y -(1-2) = 1,
        // which is cell (2,1).
        pos.x = ((tPos.x / GValue.Grid_Width) - ((tPos.y - GValue.Map_MaxH) / GValue.Grid_Height)) / 2;
        pos.y = -((tPos.x / GValue.Grid_Width) - pos.x);
        return pos;
    }
    //取网格的坐标
    public Vector2 GetGridPos(Vector2 tPos)
    {
        Vector2 pos = new Vector2();
        // Grid to world: x grows with gx-gy and y falls from Map_MaxH as gx+gy grows. Cell (2,1)
        // gives (W, MaxH-3H).
        pos.x = ((tPos.x - tPos.y) * GValue.Grid_Width);
        pos.y = ((GValue.Map_MaxH - (tPos.y + tPos.x) * GValue.Grid_Height));
        return pos;
    }

    /// <summary>
    /// Anything below 0 is rejected before the int cast, so -0.5 fails and does not truncate to
    /// cell 0.
    /// </summary>
    public bool IsCanAddGrid(Vector3 tPos)
    {
        Vector2 tgPos = GetPosGridXY(tPos);
        if (tgPos.x < 0 || tgPos.y < 0 || tgPos.x >= GValue.Max_MapWidth || tgPos.y >= GValue.Max_MapHeight)
        {
            return false;
        }
        GridData tData = FGrid[(int)tgPos.x, (int)tgPos.y];
        return tData == null;
    }

    //加格子数据,tPos 是中心点的世界坐标                 tPos是大小为1的占位
    public void AddGridData(GridData aData, Vector3 tPos)
    {
        // Writes without a bounds check; callers are expected to have passed IsCanAddGrid first.
        Vector2 tgPos = GetPosGridXY(tPos);

        FGrid[(int)tgPos.x, (int)tgPos.y] = aData;
    }

    public bool AnmMove(GridData aAnm, Vector3 tPos)
    {
        // Re-registers the unit in its current cell first. If the move is refused it stays
        // recorded there, and moving within the same cell passes the check.
        Vector3 tPos2 = aAnm.Obj.transform.localPosition;

        Vector2 tgPos = GetPosGridXY(tPos2);
        FGrid[(int)tgPos.x, (int)tgPos.y] = aAnm;

        tPos2 = tPos;
        Vector2 tgPos2 = GetPosGridXY(tPos2);

        if (!IsCanAnmMove(aAnm, tPos2))
        {
            return false;
        }
        aAnm.Obj.transform.localPosition = tPos;

        // The old cell is cleared before the new one is written, so a move inside one cell leaves
        // the unit recorded and not null.
        FGrid[(int)tgPos.x, (int)tgPos.y] = null;
        FGrid[(int)tgPos2.x, (int)tgPos2.y] = aAnm;

        return true;
    }

    private bool IsCanAnmMove(GridData aAnm, Vector3 aPos)
    {
        Vector2 tgPos = GetPosGridXY(aPos);
        if (tgPos.x < 0 || tgPos.y < 0 || tgPos.x >= GValue.Max_MapWidth || tgPos.y >= GValue.Max_MapHeight)
        {
            return false;
        }
        GridData tData = FGrid[(int)tgPos.x, (int)tgPos.y];
        // A cell that already holds the moving unit counts as free.
        if (tData != null && tData != aAnm)
        {
            return false;
        }
        return true;
    }
    //取世界坐标所在的格子数据
    private GridData GetGridDataPos(Vector3 aPos)
    {
        Vector2 tPos = GetPosGridXY(aPos);
        if (tPos.x < 0 || tPos.y < 0 || tPos.x >= GValue.Max_MapWidth || tPos.y >= GValue.Max_MapHeight)
        {
            return FSideGrid;
        }
        return FGrid[(int)tPos.x, (int)tPos.y];
    }

    /// <summary>
    /// Clears the cell only if it still points at this unit, so a cell already taken by someone
    /// else is left alone.
    /// </summary>
    public void DelAnm(GridData aAnm)
    {
        Vector3 tPos = aAnm.Obj.transform.localPosition;
        Vector2 tgPos = GetPosGridXY(tPos);
        if (FGrid[(int)tgPos.x, (int)tgPos.y] == aAnm)
        {
            FGrid[(int)tgPos.x, (int)tgPos.y] = null;
        }
    }
    #endregion 控制

    #region 建筑

    /// <summary>
    /// A building takes the 2x2 block at offsets -1..0 on both axes from the centre cell; centre
    /// (5,7) covers (4,6), (5,6), (4,7) and (5,7). Every one of the four cells must be on the map
    /// and empty.
    /// </summary>
    public bool IsCanAddGridBuild(Vector3 tPos, int aBuildKind)
    {
        Vector3 sPos = tPos;
        Vector2 tgPos = GetPosGridXY(tPos);
        for (int i = -1; i <= 0; i++)
        {
            for (int j = -1; j <= 0; j++)
            {
                sPos.x = tgPos.x + j;
                sPos.y = tgPos.y + i;

                if (sPos.x < 0 || sPos.y < 0 || sPos.x >= GValue.Max_MapWidth || sPos.y >= GValue.Max_MapHeight)
                {
                    return false;
                }
                if (FGrid[(int)sPos.x, (int)sPos.y] != null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    //加格子数据,tPos是中心占位，从加号开始
    public void AddGridDataBuild(BuildData aData, Vector3 tPos)
    {
        Vector3 sPos = tPos;
        Vector2 tgPos = GetPosGridXY(tPos);
        for (int i = -1; i <= 0; i++)
        {
            for (int j = -1; j <= 0; j++)
            {
                sPos.x = tgPos.x + j;
                sPos.y = tgPos.y + i;
                FGrid[(int)sPos.x, (int)sPos.y] = aData;
            }
        }
    }

    /// <summary>
    /// Recomputes the block from the building's current position and clears only cells that still
    /// point at it.
    /// </summary>
    public void DelBuild(BuildData aData)
    {
        Vector3 tPos = aData.Obj.transform.localPosition;
        Vector2 tgPos = GetPosGridXY(tPos);

        Vector3 sPos = tPos;
        for (int i = -1; i <= 0; i++)
        {
            for (int j = -1; j <= 0; j++)
            {
                sPos.x = tgPos.x + j;
                sPos.y = tgPos.y + i;
                if (FGrid[(int)sPos.x, (int)sPos.y] == aData)
                {
                    FGrid[(int)sPos.x, (int)sPos.y] = null;
                }
            }
        }
    }

    #endregion 建筑

    #region 障碍物
    /// <summary>
    /// A fresh GridData with no object marks the cell as taken, which blocks units and buildings.
    /// </summary>
    public void AddGridBlock(int aX, int aY)
    {
        GridData tGrid = new GridData();
        FGrid[aX, aY] = tGrid;
    }
    #endregion 障碍物

    #region 寻路
    public List<Vector3> GetTargetPath(Vector3 aStartPos, Vector3 aTargetPos)
    {
        List<Vector3> tList = new List<Vector3>();
        return tList;
    }
    #endregion 寻路

    private void ClearGrid()
    {
        for (int i = 0; i < GValue.Max_MapWidth; i++)
        {
            for (int j = 0; j < GValue.Max_MapHeight; j++)
            {
                FGrid[i, j] = null;
            }
        }
    }

    #region 战斗
    /// <summary>
    /// Normal damage is attack minus defence. Fire cars and fire turrets instead deal Attack
    /// percent of the target's max HP, ignoring defence: MaxHP 200 at Attack 15 gives 30. A hit
    /// always does at least 1, so Attack 10 against Defence 12 still removes 1. HP stops at 0.
    /// </summary>
    public void UnitAttack(UnitData aUnit, UnitData bUnit)
    {
        int tDeltHP = aUnit.Attack - bUnit.Defence;
        if (aUnit is AnmData && ((AnmData)aUnit).AnmKind == GValue.AnmKind_FireCar)
        {
            tDeltHP = bUnit.MaxHP * aUnit.Attack / 100;
        }
        else if (aUnit is BuildData && ((BuildData)aUnit).BuildKind == GValue.BuildKind_FireTurret)
        {
            tDeltHP = bUnit.MaxHP * aUnit.Attack / 100;
        }

        if (tDeltHP <= 0)
        {
            tDeltHP = 1;
        }

        int tHP = bUnit.HP - tDeltHP;
        if (tHP < 0) tHP = 0;
        bUnit.SetHP(tHP);
    }
    #endregion 战斗

    #region AI 寻路
    public void ClearSelect()
    {
        List<AnmData> tAnmList = AnmMgr.Ins.Anm;
        for (int i = 0; i < tAnmList.Count; i++)
        {
            tAnmList[i].SetSelect(false);
        }
        ClearBuildSelect();
    }
    public void ClearBuildSelect()
    {
        List<BuildData> tList = BuildMgr.Ins.Build;
        for (int i = 0; i < tList.Count; i++)
        {
            tList[i].SetSelect(false);
        }
    }
    /// <summary>
    /// Looks only at opposing units nearer than aRange. Each closer candidate is taken with a
    /// one-in-three chance and then lowers the limit, so the pick is random rather than the
    /// nearest. Buildings are searched only when no unit was chosen, skipping gold mines, own
    /// buildings and ones being sold. Null means no target.
    /// </summary>
    public UnitData GetAttUnit(UnitData aAnm, float aRange)
    {
        UnitData tDest = null;
        List<AnmData> tAnmList = AnmMgr.Ins.Anm;
        float tMinRange = aRange;
        for (int i = 0; i < tAnmList.Count; i++)
        {
            AnmData tData = tAnmList[i];
            if (tData.TeamNo == aAnm.TeamNo) continue;
            float tRange = aAnm.GetDistance(tData);
            if (tRange < tMinRange && rand.Next(0, 3) == 0)
            {
                tDest = tData;
                tMinRange = tRange;
            }

        }
        List<BuildData> tBuildList = BuildMgr.Ins.Build;
        if (tDest == null)
        {
            for (int i = 0; i < tBuildList.Count; i++)
            {
                BuildData tData = tBuildList[i];
                if (tData.BuildKind == GValue.BuildKind_GoldMine) continue;
                if (tData.TeamNo == aAnm.TeamNo) continue;
                if (tData.IsSeling) continue;
                float tRange = aAnm.GetDistance(tData);
                if (tRange < tMinRange && rand.Next(0, 3) == 0)
                {
                    tDest = tData;
                    tMinRange = tRange;
                }
            }
        }
        return tDest;
    }

    #endregion AI 寻路

}
