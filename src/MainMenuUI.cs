/*
 * Runs the title menu. Init clones the first menu button into five buttons and binds each one to
 * BtnSelClick with its 1-based number. SetIsShow chooses between two button sets: set 2, the
 * language choice, when RoleData has no save yet, and set 1, the main menu, otherwise. Choosing a
 * language applies it, saves, and switches to set 1. From set 1 the player can start, reopen the
 * language choice, or go to the About state. DoSetLanguage rewrites fixed labels across the canvas
 * in the chosen language.
 */
using UnityEngine;
using UnityEngine.UI;

/*
MainMenuUI

メインメニュー画面

*/
public class MainMenuUI
{
    /// <summary>
    /// Vertical step between buttons in SetBtnNum, in local units.
    /// </summary>
    private const float BtnSel_H = 100; //メニューボタンの高さ

    //共有インスタンス
    private static MainMenuUI FIns;
    public static MainMenuUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new MainMenuUI();
            }
            return FIns;
        }
    }

    private bool FIsInit = false;       //初期化完了フラグ
    private GameObject FPan;            //表示オブジェクト
    private Button[] BtnSel = new Button[5];
    private Text[] LblSel = new Text[5];
    /// <summary>
    /// Holds 1 for the main menu set and 2 for the language set; BtnSelClick reads it to decide
    /// what a click means.
    /// </summary>
    private int FBtnState = 0;          //現在のボタン状態
    private int FBtnKeySel = 0;         //キーボードの選択No
    private float FLblMsgTime = 0;      //クリックメッセージの表示時間
    private bool FKeyDowning;           //矢印キーが押されているか判定用

    //初期化
    public void Init()
    {
        //表示物の設定
        FPan = GameObject.Find("Canvas/MainUI/MainMenuUI");

        Transform tTrans = FPan.transform;
        BtnSel[0] = tTrans.Find("BtnSel1").GetComponent<Button>();
        LblSel[0] = BtnSel[0].transform.Find("LblSel").GetComponent<Text>();

        for (int i = 1; i < BtnSel.Length; i++)
        {
            // Each clone copies the position, scale and parent of the first button, so SetBtnNum
            // only has to set its y.
            GameObject tPref = GameObject.Instantiate(BtnSel[0].gameObject);
            tPref.transform.position = BtnSel[0].transform.position;
            tPref.transform.parent = BtnSel[0].transform.parent;
            tPref.transform.localScale = BtnSel[0].transform.localScale;
            tPref.name = "BtnSel" + (i + 1).ToString();
            BtnSel[i] = tPref.GetComponent<Button>();
            LblSel[i] = BtnSel[i].transform.Find("LblSel").GetComponent<Text>();
        }

        //メニューボタンイベントの設定 
        GCom.SetBtnOnClick(BtnSel[0], BtnSel1OnClick);
        GCom.SetBtnOnClick(BtnSel[1], BtnSel2OnClick);
        GCom.SetBtnOnClick(BtnSel[2], BtnSel3OnClick);
        GCom.SetBtnOnClick(BtnSel[3], BtnSel4OnClick);
        GCom.SetBtnOnClick(BtnSel[4], BtnSel5OnClick);

        FIsInit = true;


    }

    //表示状態を返す
    public bool IsShow()
    {
        return FPan.activeSelf;
    }

    //表示状態の設定
    public void SetIsShow(bool aIsShow)
    {
        if (aIsShow == true)
        {
            if (!RoleData.Ins.IsSave)
            {
                SetBtnState(2);
            }
            else
            {
                SetBtnState(1);
            }
        }
        FPan.SetActive(aIsShow);
    }

    //ボタン状態の設定
    private void SetBtnState(int aSel)
    {
        // aSel must be 1 or 2, and both shown callers pass only those values. The string array may
        // hold at most five entries, one per button.
        string[] tBtnStr = null;
        if (aSel == 1) tBtnStr = GStr.Menu1Str;
        else
        if (aSel == 2) tBtnStr = GStr.Menu2Str;

        for (int i = 0; i < tBtnStr.Length; i++)
        {
            LblSel[i].text = tBtnStr[i];
        }
        SetBtnNum(tBtnStr.Length);
        FBtnState = aSel;
    }
    //ボタンの表示数を設定
    private void SetBtnNum(int aNum)
    {
        // Centres the visible buttons around y = 0. With 3 buttons, tLeft is 3*100/2-50 = 100,
        // which gives y values of 100, 0 and -100.
        float tLeft = aNum * BtnSel_H / 2f - 50; //非表示状態の左辺
        for (int i = 0; i < BtnSel.Length; i++)
        {
            if (i < aNum)
            {
                BtnSel[i].gameObject.SetActive(true);
                Vector3 tPos = BtnSel[i].transform.localPosition;
                tPos.y = tLeft - BtnSel_H * i;
                BtnSel[i].transform.localPosition = tPos;
            }
            else
            {
                BtnSel[i].gameObject.SetActive(false);
            }

        }
    }

    //ゲームを開始
    private void DoStart()
    {
        SetIsShow(false);
        Main.Ins.State = GValue.MState_StageUI;
    }

    //選択ボタンをクリックした時の処理
    private void BtnSelClick(int aSel)
    {
        if (FBtnState == 1)
        {
            if (aSel == 1)
            {
                DoStart();
            }else if (aSel == 2)
            {
                SetBtnState(2);
            }else if (aSel == 3)
            {
                Main.Ins.State = GValue.MState_About;
            }
        }else if (FBtnState == 2)
        {
            if (aSel == 1)
            {
                RoleData.Ins.Language = 0;
            }else if (aSel == 2)
            {
                RoleData.Ins.Language = 1;

            }
            DoSetLanguage();

            // Marking the save makes later SetIsShow(true) calls open the main menu set instead of
            // the language set.
            RoleData.Ins.IsSave = true;
            RoleData.Ins.Save();
            SetBtnState(1);
        }

    }

    //メニュー選択に使う言語を設定
    public void DoSetLanguage()
    {
        // The language is set first so every GStr value read below is in the new language. Each
        // path is under Canvas and must hold a Text component.
        GStr.SetLanguage(RoleData.Ins.Language);

        SetGObjText("MainUI/AboutUI/BtnExit/Text", GStr.EnterStr);
        SetGObjText("MainUI/StageUI/PanLoad/BattleMenuUI/LblInfo", GStr.LoadingStr);
        SetGObjText("UI/WarUI/PanMain/LblGoldStr", GStr.ResourcesStr);

        SetGObjText("UI/WarUI/PanForce/BtnMove/Text", GStr.MoveStr);
        SetGObjText("UI/WarUI/PanForce/BtnStop/Text", GStr.StopStr);
        SetGObjText("UI/WarUI/PanForce/BtnCencel/Text", GStr.CloseStr);
        SetGObjText("UI/WarUI/PanForce/BtnBuild/Text", GStr.BuildBtnStr);
        SetGObjText("UI/WarUI/PanForce/LblInfo", GStr.ResourcesStr);

        SetGObjText("UI/BaseBuildUI/LblInfo", GStr.BuildStr[GValue.BuildKind_BaseBuild]);
        SetGObjText("UI/BaseBuildUI/BtnCancel/Text", GStr.CancelStr);

        SetGObjText("UI/SelectBuildUI/LblInfo", GStr.SelectBuildStr);
        SetGObjText("UI/SelectBuildUI/BtnCancel/Text", GStr.CancelStr);

        SetGObjText("UI/RDCenterUI/LblInfo", GStr.BuildStr[GValue.BuildKind_RDCenter]);
        SetGObjText("UI/RDCenterUI/BtnCancel/Text", GStr.CancelStr);

        SetGObjText("UI/GoldMineUI/LblInfo", GStr.BuildStr[GValue.BuildKind_GoldMine]);

        SetGObjText("UI/BattleMenuUI/BtnExit/LblSel", GStr.ExitStr);
        SetGObjText("UI/BattleMenuUI/BtnReturn/LblSel", GStr.BackStr);

        SetGObjText("UI/BattleEndUI/BtnExit/LblSel", GStr.EnterStr);
        SetGObjText("UI/StagePointUI/LblInfo", GStr.StagePointStr);
        SetGObjText("UI/StagePointUI/BtnExit/LblSel", GStr.EnterStr);
        
    }

    private void SetGObjText(string aPath,string aText)
    {
        GameObject.Find("Canvas/" + aPath).GetComponent<Text>().text = aText;
    }
    
    private void BtnSel1OnClick()
    {
        BtnSelClick(1);
    }
    private void BtnSel2OnClick()
    {
        BtnSelClick(2);
    }
    private void BtnSel3OnClick()
    {
        BtnSelClick(3);
    }
    private void BtnSel4OnClick()
    {
        BtnSelClick(4);
    }
    private void BtnSel5OnClick()
    {
        BtnSelClick(5);
    }
}
