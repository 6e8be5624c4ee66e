/*
 * Lets the player pick which building the selected tank should put up. Init binds four build
 * buttons and Cancel, and writes each button's BuildCost on it. Update hides buttons 3 and 4 until
 * their research exists. A pick takes the gold, hands the number to BuildingUI.SetBuildNo and
 * closes the panel; Cancel sends the tank back to map mode.
 */
using UnityEngine;
using UnityEngine.UI;

/*
SelectBuildUI

建築物選択UI

*/
public class SelectBuildUI
{
    //共有インスタンス
    static private SelectBuildUI FIns;
    static public SelectBuildUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new SelectBuildUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;        //パネル
    /// <summary>
    /// Filled at slots 1 to 4 so that the slot equals the button and building number; slot 0 stays
    /// empty.
    /// </summary>
    private GameObject[] ObjBtnBuild = new GameObject[5];

    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/SelectBuildUI");

        GCom.SetBtnOnClick(FPan, "BtnCancel",OnBtnCancel);

        GameObject tPan = FPan.transform.Find("PanBuild").gameObject;

        GCom.SetBtnOnClick(tPan, "BtnBuild1",OnBtnBuildClick1);
        GCom.SetBtnOnClick(tPan, "BtnBuild2", OnBtnBuildClick2);
        GCom.SetBtnOnClick(tPan, "BtnBuild3", OnBtnBuildClick3);
        GCom.SetBtnOnClick(tPan, "BtnBuild4", OnBtnBuildClick4);

        for (int i = 1; i <= 4; i++)
        {
            ObjBtnBuild[i] = tPan.transform.Find("BtnBuild" + i.ToString()).gameObject;
            Text tLbl = tPan.transform.Find("BtnBuild" + i.ToString() + "/Text").GetComponent<Text>();
            tLbl.text = GValue.BuildCost[i].ToString();
        }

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

        for(int i=3;i<=4;i++)
        {
            // Button i needs research kind 2 at index i with a level above 0.
            int tLv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, 2, i);
            ObjBtnBuild[i].SetActive(tLv > 0);
        }
    }


    //建築ボタンのクリック時の処理
    private void OnBtnBuildClick(int aNo)
    {
        // Gold is taken here, and BuildingUI returns it if the placement is later cancelled. On
        // false, only the message is posted.
        if (GoldMgr.Ins.DelGold(GValue.Team_My, GValue.BuildCost[aNo]) == false)
        {
            MsgUI.Ins.AddMsg( GStr.GoldNotEnoughStr);
            return;
        }
        BuildingUI.Ins.SetBuildNo(aNo);
        Hide();
    }

    //キャンセルボタンのクリック時の処理
    private void OnBtnCancel()
    {
        WarUI.Ins.SetMode(GValue.CMode_Map);        //戦車をマップ移動モードに 
        WarUI.Ins.ShowForce();
        WarUI.Ins.IsAnmMove = true;

        Hide();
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
}
