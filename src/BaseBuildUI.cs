/*
 * Singleton panel that queues Anm kinds at one building and shows progress on the queue. SetBuild
 * must run before any handler or Update touches FProduceList, because it takes the building's own
 * ProduceList object, so clearing it here clears the building's queue. Buying deducts the kind's
 * cost through GoldMgr and asks the building to queue it, and cancel refunds every queued entry.
 * Update runs each battle frame from Main. It redraws the count and the progress bar, closes the
 * panel once the building's object is gone, and shows buttons 3 to 5 only at an RD level above
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BaseBuildUI 
{
	static private BaseBuildUI FIns;
	static public BaseBuildUI Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new BaseBuildUI();
			}
			return FIns;
		}
	}

	private GameObject FPan;
	private Text LblBarNum;
	private Image ImgBar;
	private Image ImgBarBG;
	/// <summary>
	/// Indexed by kind 1 to 5 to match the button names; slot 0 stays null.
	/// </summary>
	private GameObject[] ObjBtnAnm = new GameObject[6];
	private Button BtnCancel;
	private BuildData FBuild;
	private List<int> FProduceList;

	public void Init()
	{
		FPan = GameObject.Find("Canvas/UI/BaseBuildUI");

		BtnCancel = FPan.transform.Find("BtnCancel").GetComponent<Button>();
		GCom.SetBtnOnClick(FPan, "BtnCancel", OnBtnCancel);

		LblBarNum = FPan.transform.Find("PanBar/LblNum").GetComponent<Text>();
		ImgBar = FPan.transform.Find("PanBar/ImgBar").GetComponent<Image>();
		ImgBarBG = FPan.transform.Find("PanBar/ImgBarBG").GetComponent<Image>();


		GameObject aPan = FPan.transform.Find("PanBuild").gameObject;
		GCom.SetBtnOnClick(aPan, "BtnAnm1", OnBtnAnmClick1);
		GCom.SetBtnOnClick(aPan, "BtnAnm2", OnBtnAnmClick2);
		GCom.SetBtnOnClick(aPan, "BtnAnm3", OnBtnAnmClick3);
		GCom.SetBtnOnClick(aPan, "BtnAnm4", OnBtnAnmClick4);
		GCom.SetBtnOnClick(aPan, "BtnAnm5", OnBtnAnmClick5);

		for(int i = 1; i <= 5; i++)
		{
			ObjBtnAnm[i] = aPan.transform.Find("BtnAnm"+i).gameObject;
			Text aText = aPan.transform.Find("BtnAnm"+i+"/Text").GetComponent<Text>();
			// Each button's label shows GValue.AnmCost at the same kind index.
			aText.text = GValue.AnmCost[i].ToString();
		}

		SetBarNum(0);
		SetBarRate(0f);
	}

	public void Show()
	{
		FPan.SetActive(true);
	}
	public void Hide()
	{
		FPan.SetActive(false);
	}

	private void OnBtnCancel()
	{
		// Each queued kind is refunded in full, including the entry whose production has already
		// started.
		for(int i = 0; i < FProduceList.Count; i++)
		{
			GoldMgr.Ins.AddGold(GValue.Team_My, GValue.AnmCost[FProduceList[i]]);
		}
		FProduceList.Clear();
		SetBarNum(FProduceList.Count);
		SetBarRate(0f);
	}

	/// <summary>
	/// Gold is taken first, and nothing is queued when DelGold reports failure.
	/// </summary>
	private void OnBtnAnmClick(int aNo)
	{
		if(!GoldMgr.Ins.DelGold(GValue.Team_My, GValue.AnmCost[aNo]))
		{		
			MsgUI.Ins.AddMsg(GStr.GoldNotEnoughStr);
			return;
		}	
		// AddProduce appends to the same list FProduceList refers to, so the count read next
		// already includes the new entry.
		FBuild.AddProduce(aNo);		
		SetBarNum(FProduceList.Count);
	}
	private void OnBtnAnmClick1()
	{
		OnBtnAnmClick(1);
	}
	private void OnBtnAnmClick2()
	{
		OnBtnAnmClick(2);
	}
	private void OnBtnAnmClick3()
	{
		OnBtnAnmClick(3);
	}
	private void OnBtnAnmClick4()
	{
		OnBtnAnmClick(4);
	}
	private void OnBtnAnmClick5()
	{
		OnBtnAnmClick(5);
	}

	public void SetBuild(BuildData aData)
	{
		FBuild = aData;
		FProduceList = FBuild.ProduceList;
	}

	private void SetBarNum(int aNum)
	{
		LblBarNum.text = aNum.ToString();
	}
	private void SetBarRate(float aRate)
	{
		ImgBar.fillAmount = aRate;
	}

	public void Update()
	{
		if(!FPan.activeSelf)
		{
			return;
		}
		// A destroyed building closes the panel, so a stale queue is never shown.
		if(FBuild == null || FBuild.Obj == null)
		{
			Hide();
			return;
		}

		SetBarNum(FProduceList.Count);

		if(FProduceList.Count > 0)
		{
			// Bar fill is the time since the building started its current entry divided by
			// Max_ProduceTime. With a maximum of 6, 3 seconds elapsed gives 0.5. Anything past the
			// maximum is clamped to a full bar.
			float aRate = Mathf.Abs(Time.time - FBuild.StartProduceTime)/GValue.Max_ProduceTime;
			if(aRate > 1f)
			{
				aRate = 1f;
			}
			SetBarRate(aRate);
			BtnCancel.gameObject.SetActive(true);
		}
		else
		{
			SetBarRate(0f);
			BtnCancel.gameObject.SetActive(false);
		}
		// Kinds 1 and 2 stay visible; kinds 3 to 5 appear only once this team's Anm RD level for
		// that kind is above zero.
		for(int i = 3; i <= 5; i++)
		{
			int aLv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, 1, i);
			ObjBtnAnm[i].SetActive(aLv > 0);
		}
	}
}
