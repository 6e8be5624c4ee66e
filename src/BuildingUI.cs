/*
 * Handles placing a new building with the player's tank. SetAnm stores the tank. SetBuildNo then
 * creates the building at the tank's position, hides the tank's command buttons, switches the
 * battle to building mode and shows the panel. While the panel is shown, SetMovePos snaps the
 * building to the grid and Update greys the OK button wherever the grid rejects it. OK confirms
 * through BuildMgr and moves the tank to the building, and Cancel removes the building and refunds
 * its cost. Both return the UI to map mode.
 */
using UnityEngine;
using UnityEngine.UI;

/*
BuildingUI

建築物建築処理

*/
public class BuildingUI
{
    //共有インスタンス
    static private BuildingUI FIns;
    static public BuildingUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new BuildingUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;        //パネル
    private Button BtnOK;           //決定ボタン
    private Button BtnCancel;       //キャンセルボタン
    private Image ImgOK;            //OKボタンの画像

    private int FBuildNo;           //新規建物の種類
    private AnmData FAnm;           //戦車
    private BuildData FBuild;       //建物
    private Text LblInfo;           //情報テキスト

    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/BuildingUI");
        BtnOK = FPan.transform.Find("BtnOK").GetComponent<Button>();
        GCom.SetBtnOnClick(BtnOK, OnBtnOKClick);
        ImgOK = BtnOK.GetComponent<Image>();

        BtnCancel = FPan.transform.Find("BtnCancel").GetComponent<Button>();
        GCom.SetBtnOnClick(BtnCancel, OnBtnCancelClick);

        LblInfo = FPan.transform.Find("LblInfo").GetComponent<Text>();

        Hide();
    }

    //表示する
    public void Show()
    {
        FPan.SetActive(true);
    }

    //表示を隠す
    public void Hide()
    {
        FPan.SetActive(false);
    }

    //決定ボタンが押された時の処理
    private void OnBtnOKClick()
    {
        // BuildingOK decides whether the placement is accepted. On false the panel stays open, so
        // the player can move the building and try again.
        if (BuildMgr.Ins.BuildingOK(FBuild) == false) return;

        WarUI.Ins.ShowBtnMode();        //戦車コマンドボタンを表示
        WarUI.Ins.SetMode(GValue.CMode_Map);
        WarUI.Ins.DMovePos(FBuild.Obj.transform.localPosition);     //戦車を移動
        WarUI.Ins.ShowForce();
        WarUI.Ins.IsAnmMove = true;

        Hide();
    }

    //キャンセルボタンが押された時の処理
    private void OnBtnCancelClick()
    {
        BuildMgr.Ins.RemoveBuild(FBuild);
        // Refunds the gold that SelectBuildUI took before it called SetBuildNo, using the same
        // BuildCost entry for this building kind.
        GoldMgr.Ins.AddGold(GValue.Team_My, GValue.BuildCost[FBuild.BuildKind]);

        WarUI.Ins.ShowBtnMode();        //戦車コマンドボタンを表示
        WarUI.Ins.SetMode(GValue.CMode_Map);
        WarUI.Ins.ShowForce();
        WarUI.Ins.IsAnmMove = true;

        Hide();
    }

    //建物作成対象の戦車を設定
    public void SetAnm(AnmData aAnm)
    {
        FAnm = aAnm;
    }

    //新規建物の種類を設定
    public void SetBuildNo(int aNo)
    {
        // Without a tank that has a live object there is no position to place at, so no building
        // is created and the panel is not shown.
        if (FAnm == null || FAnm.Obj == null) return;

        FBuildNo = aNo;
        Vector3 tPos = FAnm.Obj.transform.localPosition;
        FBuild = BuildMgr.Ins.AddBuilding(GValue.Team_My, aNo, tPos.x, tPos.y);

        WarUI.Ins.HideBtnMode();            //戦車のコマンドボタンを非表示
        Battle.Ins.SetCMode(GValue.CMode_Building);         //UI状態を建物作成モードに

        LblInfo.text = string.Format(GStr.BuildingStr, GStr.BuildStr[aNo]);
        Show();
    }

    //移動
    public void SetMovePos(Vector3 aPos)
    {
        if (FBuild.IsBuilding == false) return;
        Vector2 tGridPos = Battle.Ins.GetPosGridXY(aPos);

        tGridPos.x = (int)tGridPos.x;
        tGridPos.y = (int)tGridPos.y;

        // Checks the cell and the one before it on each axis (offsets -1 and 0) and pulls the grid
        // position inside the map. A grid x of 0 becomes 1, so x-1 stays at 0 or above, and an x
        // at or past Max_MapWidth becomes Max_MapWidth - 1; y is handled the same way.
        for (int y = -1; y <= 0; y++)
        {
            for (int x = -1; x <= 0; x++)
            {
                aPos.x = tGridPos.x + x;
                aPos.y = tGridPos.y + y;
                if (aPos.x < 0) tGridPos.x = 1;
                if (aPos.y < 0) tGridPos.y = 1;
                if (aPos.x >= GValue.Max_MapWidth) tGridPos.x = GValue.Max_MapWidth - 1;
                if (aPos.y >= GValue.Max_MapHeight) tGridPos.y = GValue.Max_MapHeight - 1;
            }
        }

        aPos = Battle.Ins.GetGridPos(tGridPos);
        FBuild.Obj.transform.localPosition = aPos;
    }

    //更新
    public void Update()
    {
        if (FPan.activeSelf == false) return;
        if (FBuild == null || FBuild.Obj == null)
        {
            Hide();
            return;
        }
        if (FBuild != null && FBuild.IsBuilding == true)
        {
            Vector3 tPos = FBuild.Obj.transform.localPosition;
            if (Battle.Ins.IsCanAddGridBuild(tPos, FBuild.BuildKind) == false)
            {
                // Greyed when Battle says the current cell cannot take this building kind. Only
                // the colour changes: the click still reaches OnBtnOKClick, where BuildingOK
                // decides.
                ImgOK.color = new Color(0.5f,0.5f,0.5f);
            }
            else
            {
                ImgOK.color = new Color(1f, 1f, 1f);
            }
        }

    }
}
