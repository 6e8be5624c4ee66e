/*
 * Holds the stage-point notice panel. Init finds its info label and its Exit button, which only
 * hides the panel again, and leaves the panel hidden until Show.
 */
using UnityEngine;
using UnityEngine.UI;

/*
StagePointUI

ステージ選択画面

*/
public class StagePointUI
{
    //共有インスタンス
    static private StagePointUI FIns;
    static public StagePointUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new StagePointUI();
            }
            return FIns;
        }
    }

    //オブジェクト群
    private GameObject FPan;        //パネル
    private Text LblInfo;

    //初期化
    public void Init()
    {
        //オブジェクト設定
        FPan = GameObject.Find("Canvas/UI/StagePointUI");
        // This class does not write to LblInfo; MainMenuUI.DoSetLanguage sets that text through
        // its canvas path.
        LblInfo = FPan.transform.Find("LblInfo").GetComponent<Text>();
        GCom.SetBtnOnClick(FPan, "BtnExit", OnBtnExitClick);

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


    //閉じるボタンのクリック時の処理
    private void OnBtnExitClick()
    {
        Hide();
    }
}
