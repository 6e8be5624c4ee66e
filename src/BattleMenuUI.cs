/*
 * Singleton in-battle menu that Main toggles on Escape. Return only hides it so the battle goes
 * on. Exit switches to the stage-select state, which hides the battle panels, then shows the
 * banner and interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMenuUI 
{
	static private BattleMenuUI FIns;
	static public BattleMenuUI Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new BattleMenuUI();
			}
			return FIns;
		}
	}

	private GameObject FPan;
	
	public void Init()
	{
		FPan = GameObject.Find("Canvas/UI/BattleMenuUI");

		GCom.SetBtnOnClick(FPan, "BtnExit", OnBtnExitClick);
		GCom.SetBtnOnClick(FPan, "BtnReturn", OnBtnReturnClick);
		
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
	/// Main.ChkQuit reads this to decide whether Escape opens or closes the menu.
	/// </summary>
	public bool IsShow()
	{
		return FPan.activeSelf;
	}

	private void OnBtnExitClick()//退出按钮
	{
		Main.Ins.State = GValue.MState_StageUI;
		AdBanner.Ins.ShowBanner();
		AdInterstitial.Ins.ShowInterstitial();
	}

	//返回战斗
	private void OnBtnReturnClick()
	{
		Hide();
	}
}
