/*
 * Singleton label that names a BuildData or AnmData by its kind from GStr. A level suffix is added
 * from the owning team's RD level, read as kind 2 for buildings and kind 1 for Anm.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildIDUI 
{
	static private BuildIDUI FIns;
	static public BuildIDUI Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new BuildIDUI();
			}
			return FIns;
		}
	}

	private GameObject FPan;
	private Text LblInfo;
	
	public void Init()
	{
		FPan = GameObject.Find("Canvas/UI/BuildIDUI");

		LblInfo = FPan.transform.Find("LblInfo").GetComponent<Text>();
		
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

	public void SetBuild(BuildData aData)
	{
		string aStr = GStr.BuildStr[aData.BuildKind];
		int aLv = RDCenterMgr.Ins.GetRDLv(aData.TeamNo, 2, aData.BuildKind);
		// Levels below 2 show the bare name.
		if(aLv >= 2)
		{
			aStr = aStr + " " + string.Format(GStr.LvStr, aLv);
		}
		LblInfo.text = aStr;
	}

	public void SetAnm(AnmData aData)
	{
		string aStr = GStr.AnmNameStr[aData.AnmKind];
		int aLv = RDCenterMgr.Ins.GetRDLv(aData.TeamNo, 1, aData.AnmKind);
		if(aLv >= 2)
		{
			aStr = aStr + " " + string.Format(GStr.LvStr, aLv);
		}
		LblInfo.text = aStr;
	}
}
