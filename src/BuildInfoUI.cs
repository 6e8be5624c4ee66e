/*
 * Drives the progress panel for a building under construction. Init finds the panel with its bar,
 * percent label and info label, and SetBuild picks the target building and writes its name into
 * the info text. Update runs each frame while the panel is active and copies the target's
 * BuildRate onto the bar. When construction ends, Update hides the panel and passes the building
 * to Battle to show that building's own panel.
 */
using UnityEngine;
using UnityEngine.UI;

/*
BuildInfoUI

製作中、建築中のUI

*/
public class BuildInfoUI
{
    //共有インスタンス
    static private BuildInfoUI FIns;
    static public BuildInfoUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new BuildInfoUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;        //パネル
    private Text LblBarNum;         //%用のラベル 
    private Image ImgBar;           //製作用バー
    private Image ImgBarBG;         //バーの背景

    private BuildData FBuild;       //対象の建築物
    private Text LblInfo;

    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/BuildInfoUI");
        LblBarNum = FPan.transform.Find("PanBar/LblNum").GetComponent<Text>();
        ImgBar = FPan.transform.Find("PanBar/ImgBar").GetComponent<Image>();
        ImgBarBG = FPan.transform.Find("PanBar/ImgBarBG").GetComponent<Image>();
        LblInfo = FPan.transform.Find("LblInfo").GetComponent<Text>();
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
        // While hidden, Update does nothing, so SetBuild and Show must both have been called
        // before the bar moves.
        if (FPan.activeSelf == false) return;
        if (FBuild == null)
        {
            Hide();
            return;
        }
        SetBarRate(FBuild.BuildRate);
        if (FBuild.IsBuilding == false)
        {
            Hide();
            Battle.Ins.ShowBuild(FBuild);

        }
    }

    //製作中の建築物を設定
    public void SetBuild(BuildData aData)
    {
        FBuild = aData;
        LblInfo.text = string.Format(GStr.BuildInfoStr, GStr.BuildStr[aData.BuildKind]);
    }

    //バーの表示率を設定
    private void SetBarRate(float aRate)
    {
        ImgBar.fillAmount = aRate;
        // The cast truncates, so a rate of 0.456 shows "45%" and the label reads "100%" only at a
        // rate of exactly 1.
        LblBarNum.text = (int)(aRate * 100) + "%";
    }
}
