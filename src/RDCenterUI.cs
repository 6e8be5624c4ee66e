/*
 * Drives the research panel of one research center. Its five buttons are numbered 1 to 5. Each
 * number indexes GValue.RDKind and GValue.RDKindIdx for the research kind and index, and indexes
 * GValue.RDCost by button and current level for the price. Update shows the bar, the marks and
 * Cancel while research runs, and writes each button's level and next cost. A build click charges
 * gold and starts research through RDCenterMgr; Cancel stops it and refunds the gold.
 */
using UnityEngine;
using UnityEngine.UI;

/*
RDCenterUI Research and Development Center

研究所UI

*/
public class RDCenterUI
{
    private const int BtnCnt = 5;
    
    //共有インスタンス
    static private RDCenterUI FIns;
    static public RDCenterUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new RDCenterUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;        //パネル
    private Image ImgBar;           //製作用バー
    private Image ImgBarBG;         //バーの背景

    private BuildData FBuild;       //対象の建築物
    private GameObject PanBar;
    private Button BtnCancel;

    /// <summary>
    /// Both arrays are read only at button numbers 1 to 5; entry 0 is not used here.
    /// </summary>
    private int[] BtnKind = GValue.RDKind;
    private int[] BtnIdx = GValue.RDKindIdx;

    /// <summary>
    /// Six slots so that button number i maps straight to slot i; slot 0 stays empty.
    /// </summary>
    private Image[] ImgMark = new Image[6];
    private Text[] TxtState = new Text[6];
    private Text[] LblCost = new Text[6];


    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/RDCenterUI");
        BtnCancel = FPan.transform.Find("BtnCancel").GetComponent<Button>();
        GCom.SetBtnOnClick(FPan, "BtnCancel", OnBtnCancel);

        GameObject tPan = FPan.transform.Find("PanBuild").gameObject;
        GCom.SetBtnOnClick(tPan, "BtnBuild1", OnBtnBuildClick1);
        GCom.SetBtnOnClick(tPan, "BtnBuild2", OnBtnBuildClick2);
        GCom.SetBtnOnClick(tPan, "BtnBuild3", OnBtnBuildClick3);
        GCom.SetBtnOnClick(tPan, "BtnBuild4", OnBtnBuildClick4);
        GCom.SetBtnOnClick(tPan, "BtnBuild5", OnBtnBuildClick5);

        for (int i = 1; i <= 5; i++)
        {
            LblCost[i] = tPan.transform.Find("BtnBuild" + i.ToString() + "/Text").GetComponent<Text>();
        }

        for (int i = 1; i < ImgMark.Length; i++)
        {
            GameObject tBtn = tPan.transform.Find("BtnBuild" + i.ToString()).gameObject;
            ImgMark[i] = tBtn.transform.Find("ImgMark").GetComponent<Image>();
            TxtState[i] = tBtn.transform.Find("Text2").GetComponent<Text>();
        }

        PanBar = FPan.transform.Find("PanBar").gameObject;
        ImgBar = FPan.transform.Find("PanBar/ImgBar").GetComponent<Image>();
        ImgBarBG = FPan.transform.Find("PanBar/ImgBarBG").GetComponent<Image>();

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


    //更新
    public void Update()
    {
        if (FPan.activeSelf == false) return;
        // If the target center or its object is gone, the panel closes instead of reading it.
        if (FBuild == null || FBuild.Obj == null)
        {
            Hide();
            return;
        }
        //製作中
        if (FBuild.IsRDing == true)
        {
            PanBar.SetActive(true);
            SetBarRate(FBuild.RDRate);
            for (int i = 1; i < ImgMark.Length; i++)
            {
                // Marks go on every button except the one whose research is running (RDBtnIdx).
                // When no research runs, no mark shows.
                ImgMark[i].gameObject.SetActive(i != FBuild.RDBtnIdx);
            }
            BtnCancel.gameObject.SetActive(true);
        }
        else
        {
            PanBar.SetActive(false);
            for (int i = 1; i < ImgMark.Length; i++)
            {
                ImgMark[i].gameObject.SetActive(false);
            }
            BtnCancel.gameObject.SetActive(false);
        }

        for (int i = 1; i < TxtState.Length; i++)
        {
            int tLv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, BtnKind[i], BtnIdx[i]);
            // Level 0 shows nothing, levels 1 to Max_RDLv - 1 show "+n", and Max_RDLv or higher
            // shows "MAX". The cost label shows the price of the next level, or "---" when no
            // level remains.
            if (tLv == 0)
            {
                TxtState[i].text = string.Empty;
            }
            else if (tLv < GValue.Max_RDLv)
            {
                TxtState[i].text = "+" + tLv.ToString();
            }
            else
            {
                TxtState[i].text = "MAX";
            }
            if (tLv < GValue.Max_RDLv)
            {
                LblCost[i].text = GValue.RDCost[i, tLv].ToString();
            }
            else
            {
                LblCost[i].text = "---";
            }
        }

    }

    //バーの表示率を設定
    private void SetBarRate(float aRate)
    {
        ImgBar.fillAmount = aRate;
    }

    //対象の研究所を設定
    public void SetBuild(BuildData tData)
    {
        FBuild = tData;
    }

    //建築ボタンのクリック時の処理
    private void OnBtnBuildClick(int aNo)
    {
        // Only one research runs per center; clicks made while it runs are ignored.
        if (FBuild.IsRDing == true) return;

        int tKind = BtnKind[aNo];
        int tIdx = BtnIdx[aNo];
        if (RDCenterMgr.Ins.IsCanRD(FBuild, tKind, tIdx) == false) return;
        int tLv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, tKind, tIdx);
        // The price is taken at the level before this research; for example, button 2 at level 1
        // costs RDCost[2, 1]. If there is not enough gold, nothing starts.
        if (GoldMgr.Ins.DelGold(GValue.Team_My, GValue.RDCost[aNo,tLv]) == false)
        {
            MsgUI.Ins.AddMsg( GStr.GoldNotEnoughStr);
            return;
        }
        
        //建築処理
        FBuild.RDBtnIdx = aNo;
        RDCenterMgr.Ins.AddRD(FBuild, tKind, tIdx);
    }

    
    //キャンセルボタンのクリック時の処理
    private void OnBtnCancel()
    {
        if (FBuild.IsRDing == false) return;
        // The refund reads RDCost with the stored button number and the level reported after
        // RemoveRD.
        RDCenterMgr.Ins.RemoveRD(FBuild);
        int tBtnNo = FBuild.RDBtnIdx;
        int tKind = BtnKind[tBtnNo];
        int tIdx = BtnIdx[tBtnNo];
        int tLv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, tKind, tIdx);
        GoldMgr.Ins.AddGold(GValue.Team_My, GValue.RDCost[tBtnNo, tLv]);
    }
    
    private void OnBtnBuildClick1()
    {
        OnBtnBuildClick(1);
    }

    private void OnBtnBuildClick2()
    {
        OnBtnBuildClick(2);
    }

    private void OnBtnBuildClick3()
    {
        OnBtnBuildClick(3);
    }

    private void OnBtnBuildClick4()
    {
        OnBtnBuildClick(4);
    }

    private void OnBtnBuildClick5()
    {
        OnBtnBuildClick(5);
    }
}
