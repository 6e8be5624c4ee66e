/*
 * Drives the stage-select panel. Init finds the UI objects under a fixed Canvas path and wires ten
 * buttons to BtnSelClick with stage numbers 1 to 10. Show reveals only the buttons for stages the
 * player has reached. A click hides the banner, requests an interstitial, swaps to the load panel
 * and asks Main to set the stage. While that panel is visible, Update copies Battle's load rate
 * into the bar. Init must run before Show, Update or IsLoad, since they use the objects it finds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageUI {

	static StageUI FIns = null;		// シングルトン管理用

	GameObject FPan;				// パネル
	GameObject PanBtn;				// ボタンパネル
	GameObject PanLoad;				// ロードパネル
	bool FIsLoad;					// 読み込み開始
	float FLoadTime;				// 読み込み開始時間
	Text LblLoadInfo;				// ロード中文言
	Image ImgBar;					// ロードバー
	Button[] BtnSel = new Button[10];	// 開始ボタン
	int FSelStageNo = 1;			// ステージ番号

//----------------------------
//	初期設定
//----------------------------
	public static StageUI Ins {

		get {
			if ( FIns == null ) {
				FIns = new StageUI();
			}
			return FIns;
		}
	}
	public void Init() {
		FPan = GameObject.Find("Canvas/MainUI/StageUI");

		PanLoad = FPan.transform.Find("PanLoad").gameObject;
		PanBtn = FPan.transform.Find("PanBtn").gameObject;
		for ( int i = 0; i < BtnSel.Length; i++ ) {
			BtnSel[i] = FPan.transform.Find("PanBtn/BtnSel" + (i+1)).GetComponent<Button>();
		}

		LblLoadInfo = PanLoad.transform.Find("BattleMenuUI/LblInfo").GetComponent<Text>();
		ImgBar = PanLoad.transform.Find("PanBar/ImgBar").GetComponent<Image>(); 

		GCom.SetBtnOnClick(BtnSel[0], BtnSel1OnClick );
		GCom.SetBtnOnClick(BtnSel[1], BtnSel2OnClick );
		GCom.SetBtnOnClick(BtnSel[2], BtnSel3OnClick );
		GCom.SetBtnOnClick(BtnSel[3], BtnSel4OnClick );
		GCom.SetBtnOnClick(BtnSel[4], BtnSel5OnClick );
		GCom.SetBtnOnClick(BtnSel[5], BtnSel6OnClick );
		GCom.SetBtnOnClick(BtnSel[6], BtnSel7OnClick );
		GCom.SetBtnOnClick(BtnSel[7], BtnSel8OnClick );
		GCom.SetBtnOnClick(BtnSel[8], BtnSel9OnClick );
		GCom.SetBtnOnClick(BtnSel[9], BtnSel10OnClick );
	}

//----------------------------
//	表示
//----------------------------
	public void Show() {
		for ( int i = 0; i < BtnSel.Length; i++ ) {
			// RoleData.Ins.StageNo is the number of buttons shown: with StageNo 3, indexes 0 to 2
			// (stages 1 to 3) are active and the other seven are hidden.
			BtnSel[i].gameObject.SetActive(i < RoleData.Ins.StageNo );
		}

		FIsLoad = false;
		PanLoad.SetActive(false);
		PanBtn.SetActive(true);

		FPan.SetActive(true);
	}

//----------------------------
//	非表示
//----------------------------
	public void Hide() {
		FPan.SetActive(false);
	}

//----------------------------
//	更新
//----------------------------
	public void Update() {
		// A hidden panel skips the per-frame work entirely.
		if ( !FPan.activeSelf ) {
			return;
		}

		// ロード中
		if ( PanLoad.activeSelf ) {
			float Rate = Battle.Ins.GetLoadRate();
			SetBarRate(Rate);
		}
	}

//----------------------------
//	バー設定
//----------------------------
	void SetBarRate( float aRate ) {
		// fillAmount is the Image's fill fraction, which Unity clamps to 0–1, so a rate of 0.5
		// fills half the bar.
		ImgBar.fillAmount = aRate;
	}

//----------------------------
//	ステージ選択ボタン押下
//----------------------------
	void BtnSelClick(int aSel) {
		AdBanner.Ins.HideBanner();
		AdInterstitial.Ins.RequestInterstitial();

		FSelStageNo = aSel;
		FIsLoad = false;
		FLoadTime = Time.time;

		PanBtn.SetActive(false);
		PanLoad.SetActive(true);

		// The panels are switched before SetStage, so the load panel that IsLoad and Update check
		// is already visible when loading begins.
		Main.Ins.SetStage(FSelStageNo);
	}

	//----------------------------
	//	ロード中チェック
	//----------------------------
	public bool IsLoad() {
		// Only Show sets this back to false; Hide deactivates the parent panel but leaves
		// PanLoad's own active flag set.
		return PanLoad.activeSelf;
	}

//----------------------------
//	選択ボタン押下
//----------------------------
	void BtnSel1OnClick() {
		BtnSelClick(1);
	}
	void BtnSel2OnClick() {
		BtnSelClick(2);
	}
	void BtnSel3OnClick() {
		BtnSelClick(3);
	}
	void BtnSel4OnClick() {
		BtnSelClick(4);
	}
	void BtnSel5OnClick() {
		BtnSelClick(5);
	}
	void BtnSel6OnClick() {
		BtnSelClick(6);
	}
	void BtnSel7OnClick() {
		BtnSelClick(7);
	}
	void BtnSel8OnClick() {
		BtnSelClick(8);
	}
	void BtnSel9OnClick() {
		BtnSelClick(9);
	}
	void BtnSel10OnClick() {
		BtnSelClick(10);
	}
}
