/*
 * Scene entry component. Start sets the singleton, scales the camera's field of view for screens
 * proportionally taller than 960x640, initialises the UI and manager singletons, reads RoleData
 * and enters the main menu. The State setter switches screens: leaving battle hides the battle
 * panels, then the menu panels are hidden and only the one for the new state is shown. Update
 * drives the battle singletons each frame only in battle, and drives StageUI only in the stage
 * state. FixedUpdate runs Battle and the Escape handling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

public class Main : MonoBehaviour 
{
	static private Main FIns;
	static public Main Ins {get{return FIns;}}

	private int ManualWidth = 960; //设置屏幕宽度  
	private int ManualHeight = 640; //设置屏幕高度  
	private int FState = 0;
	private bool IsEscKey = false;

	public int Width{get{return ManualWidth;}}
	public int Height{get{return ManualHeight;}}
	public int State {
		get{return FState;}
		set
		{
			if (FState == GValue.MState_Battle)
			{
				Battle.Ins.AllHide(true);
				BattleMenuUI.Ins.Hide();
				BattleEndUI.Ins.Hide();
				StagePointUI.Ins.Hide();
			}

			FState = value;

			MainMenuUI.Ins.SetIsShow(false);
			StageUI.Ins.Hide();
			AboutUI.Ins.Hide();

			if (FState == GValue.MState_MainMenuUI)
			{
				MainMenuUI.Ins.SetIsShow(true);
			}
			else if (FState == GValue.MState_StageUI)
			{
				StageUI.Ins.Show();
			}
			else if (FState == GValue.MState_About)
			{
				AboutUI.Ins.Show();
			}
		}
	}

	void Start () 
	{	
		FIns = this;

		int height;
		// Worked case: a 960x720 screen gives 0.75 > 0.667, so height = 960/960*720 = 720, mult =
		// 720/640 = 1.125, and the field of view grows by that factor. Wider screens keep it
		// unchanged.
		if(Convert.ToSingle(Screen.height)/Screen.width > Convert.ToSingle(ManualHeight)/ManualWidth) 
		{ 
			height = Mathf.RoundToInt(Convert.ToSingle(ManualWidth) / Screen.width * Screen.height);     
		} 
		else 
		{ 
			height = ManualHeight; 
		} 
		Camera cam = GetComponent<Camera>(); 
		float mult = (float)height/ManualHeight; 
		cam.fieldOfView *= mult;

		ResManager.Ins.Init();

		MainMenuUI.Ins.Init();
		StageUI.Ins.Init();
		AboutUI.Ins.Init();

		StagePointUI.Ins.Init();
		WarUI.Ins.Init();
		BaseBuildUI.Ins.Init();
		BuildingUI.Ins.Init();
		SelectBuildUI.Ins.Init();
		BuildingUI.Ins.Init();
		BuildInfoUI.Ins.Init();
		RDCenterUI.Ins.Init();
		BuildIDUI.Ins.Init();
		GoldMineUI.Ins.Init();

		BattleMenuUI.Ins.Init();
		BattleEndUI.Ins.Init();

		Battle.Ins.Init();

		RoleData.Ins.Init();
		RoleData.Ins.Read();

		MainMenuUI.Ins.DoSetLanguage();

		// This comes after every panel's Init, since the setter calls Hide and Show on panels
		// whose FPan those Init calls find.
		State = GValue.MState_MainMenuUI;
	}
		
	void Update () 
	{
		// Only the battle and stage-select states get per-frame work here; other states run
		// nothing.
		if(FState == GValue.MState_Battle)
		{
			WarUI.Ins.Update();
			Battle.Ins.Update();
			BaseBuildUI.Ins.Update();
			BuildingUI.Ins.Update();
			BuildInfoUI.Ins.Update();
			RDCenterUI.Ins.Update();
			GoldMineUI.Ins.Update();
			SelectBuildUI.Ins.Update();
			BuildMgr.Ins.Update();
			RDCenterMgr.Ins.Update();
			AnmMgr.Ins.Update();
			GoldMineMgr.Ins.Update();
			AIControl.Ins.Update();
			ObjSortMgr.Ins.Update();
		}
		else if(FState == GValue.MState_StageUI)
		{
			StageUI.Ins.Update();
		}
	}

	void FixedUpdate () 
	{
		Battle.Ins.FixedUpdate();
		ChkQuit();
	}

	private void ChkQuit()
	{
		// IsEscKey latches one press: after Escape is handled, nothing more happens until a call
		// where GetKeyDown is false clears it.
		if(!IsEscKey)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				IsEscKey = true;
				if(FState == GValue.MState_Battle)
				{
					if(!BattleMenuUI.Ins.IsShow())
					{
						BattleMenuUI.Ins.Show();
					}
					else
					{
						BattleMenuUI.Ins.Hide();
					}
				}
				else if(FState == GValue.MState_StageUI)
				{
					// While the stage screen is loading, Escape is ignored, and the latch stays
					// set.
					if(StageUI.Ins.IsLoad())
					{
						return;
					}
					State = GValue.MState_MainMenuUI;
				}
				else
				{
					// Escape in any other state, such as the main menu or about screen, quits the
					// application.
					Application.Quit();
				}
			}
		}
		else
		{
			if(!Input.GetKeyDown(KeyCode.Escape))
			{
				IsEscKey = false;
			}
		}
	}

	public void SetStage (int aStageNo)
	{
		// Battle.Ins.Start is run as a coroutine on this component, so stage setup can span
		// several frames.
		StartCoroutine(Battle.Ins.Start(aStageNo));
	}

}
