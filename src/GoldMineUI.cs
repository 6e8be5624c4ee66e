/*
 * Shows the state of one gold mine: owner flag, HP bar, level, and an upgrade button with its
 * price. SetBuild must come before Show, because Update reads the mine without a null check.
 * Update refreshes all of this each frame while the panel is active. The button takes gold from
 * the player's team and then runs the upgrade through GoldMineMgr.
 */
using UnityEngine;
using UnityEngine.UI;

/*
GoldMineUI

金鉱UI

*/
public class GoldMineUI
{
    //共有インスタンス
    static private GoldMineUI FIns;
    static public GoldMineUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new GoldMineUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;
    private Image ImgBar;           //製作用バー
    private Image ImgBarBG;         //バーの背景

    private BuildData FBuild;       //対象の建築物
    private Text LblLv;
    private RawImage ImgFlag;
    private Button BtnOK;
    private Text LblUpCost;
    private RawImage ImgUping;

    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/GoldMineUI");
        ImgBar = FPan.transform.Find("PanBar/ImgBar").GetComponent<Image>();
        ImgBarBG = FPan.transform.Find("PanBar/ImgBarBG").GetComponent<Image>();
        LblLv = FPan.transform.Find("LblLv").GetComponent<Text>();
        ImgFlag = FPan.transform.Find("ImgFlag").GetComponent<RawImage>();
        BtnOK = FPan.transform.Find("BtnOK").GetComponent<Button>();
        LblUpCost = BtnOK.transform.Find("Text").GetComponent<Text>();
        GCom.SetBtnOnClick(BtnOK, OnBtnOKClick);
        ImgUping = FPan.transform.Find("ImgUping").GetComponent<RawImage>();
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

        if (FBuild.TeamNo > 0)
        {
            ImgFlag.gameObject.SetActive(true);
            ImgFlag.texture = ResManager.Ins.GetImgFlag(FBuild.TeamNo);
        }
        else
        {
            ImgFlag.gameObject.SetActive(false);
        }

        SetBarRate((float)FBuild.HP / FBuild.MaxHP);
        // The upgrade button appears only for a mine of the player's team whose level is from 1 to
        // Max_BuildLv - 1 and whose HP is full. If any one of these fails, the button is hidden.
        BtnOK.gameObject.SetActive(!(FBuild.TeamNo != GValue.Team_My || FBuild.Lv <= 0
            || FBuild.Lv >= GValue.Max_BuildLv || FBuild.HP < FBuild.MaxHP));
        if (FBuild.Lv > 0 && FBuild.Lv < GValue.Max_BuildLv)
        {
            // The price is read at the current level, which is the same GoldMineUpCost entry that
            // OnBtnOKClick charges.
            LblUpCost.text = GValue.GoldMineUpCost[FBuild.Lv].ToString() ;
        }
        ImgUping.gameObject.SetActive(FBuild.IsUping);
    }

    //バーの表示率を設定
    private void SetBarRate(float aRate)
    {
        ImgBar.fillAmount = aRate;

        if (FBuild.Lv > 0)
        {
            int tLv = FBuild.Lv;
            // While an upgrade runs, the label shows one level below Lv, so a mine at Lv 3 with
            // IsUping shows level 2.
            if (FBuild.IsUping == true) tLv--;
            LblLv.gameObject.SetActive(true);
            LblLv.text = string.Format(GStr.LvStr, tLv.ToString());
        }
        else
        {
            LblLv.gameObject.SetActive(false);
        }

    }

    public void SetBuild(BuildData aBuild)
    {
        FBuild = aBuild;
    }

    private void OnBtnOKClick()
    {
        if (GoldMineMgr.Ins.IsCanUpLv(FBuild, GValue.Team_My) == false) return;
        // On false, only the not-enough-gold message is posted and DoUpLv is skipped.
        if (GoldMgr.Ins.DelGold(GValue.Team_My,GValue.GoldMineUpCost[FBuild.Lv]) == false)
        {
            MsgUI.Ins.AddMsg( GStr.GoldNotEnoughStr);
            return;
        }

        GoldMineMgr.Ins.DoUpLv(FBuild, GValue.Team_My);
    }
}
