/*
 * Singleton panel for the about screen. Init finds the panel, wires its exit button and hides it.
 * Exit sets Main to the main-menu state, and that state's setter hides this panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUI
{
	static private AboutUI FIns;
	static public AboutUI Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new AboutUI();
			}
			return FIns;
		}
	}
	
	private GameObject FPan;
	
	public void Init()
	{
		FPan = GameObject.Find("Canvas/MainUI/AboutUI");
		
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
	
	private void OnBtnExitClick()//退出按钮
	{
		Main.Ins.State = GValue.MState_MainMenuUI;
	}
}
