/*
 * Singleton result panel shown when a battle ends. SetState picks the win or loss text. Exit
 * switches Main to the stage-select state, whose setter hides this panel, and then asks the banner
 * and interstitial ads to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleEndUI 
{
	static private BattleEndUI FIns;
	static public BattleEndUI Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new BattleEndUI();
			}
			return FIns;
		}
	}

	private GameObject FPan;
	private Text LblInfo;
	
	public void Init()
	{
		FPan = GameObject.Find("Canvas/UI/BattleEndUI");
		LblInfo = FPan.transform.Find("LblInfo").GetComponent<Text>();

		GCom.SetBtnOnClick(FPan, "BtnExit", OnBtnExitClick);
		
		Hide();
	}

	public void Show()
	{
		FPan.SetActive(true);
	}
	public void Hide()
	{
		FPan.SetActive(false);
	}

	/// <summary>
	/// 胜利，失败，结束信息
	/// </summary>
	/// <param name="aState">0-失败，1-胜利</param>
	public void SetState(int aState)
	{
		// Any value other than 1, not only 0, shows the loss text.
		if(aState == 1)
		{
			LblInfo.text = GStr.GoodEndStr;
		}
		else
		{
			LblInfo.text = GStr.BadEndStr;
		}
	}

	private void OnBtnExitClick()//退出按钮
	{
		Main.Ins.State = GValue.MState_StageUI;
		AdBanner.Ins.ShowBanner();
		AdInterstitial.Ins.ShowInterstitial();
	}
}
