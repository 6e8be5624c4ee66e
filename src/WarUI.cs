/*
 * Runs the in-battle control panel for a group of selected units. It keeps them in the first
 * FAnmListNum slots of a fixed FAnmList and shows a count per kind on five icon buttons. SetAnm
 * and SetAnmList build the selection, UpdateAnmList drops destroyed units, and OnBtnSelClick
 * removes one kind. The Move, Stop and mode buttons change IsAnmMove and the control mode that
 * SetMode passes to Battle, and DMovePos spreads the group around a target point. Init must run
 * first, because it fills the slots and finds every UI object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 移動用アニメーションデータ
public class AnmMoveData{
	/// <summary>
	/// ClearAnm only resets the count, so a slot past FAnmListNum can still hold an old reference;
	/// UpdateAnmList is the only place that sets Anm to null.
	/// </summary>
	public AnmData Anm;		// アニメ本体
}

public class WarUI {

	static WarUI FIns = null;		// シングルトン管理用

	GameObject FPan;				// パネル
	GameObject FPanForce;			// アニメ操作パネル
	Text LblInfo;					// 文言
	Text LblMode;					// モード文言
	/// <summary>
	/// Capacity is 100, and SetAnm and DoSetAnmList write at index FAnmListNum without a bound
	/// check, so a 101st unit would index past the array.
	/// </summary>
	AnmMoveData[] FAnmList = new AnmMoveData[100];		// 移動リスト
	int FAnmListNum;				// アニメリスト数
	bool FIsAnmMove;				// アニメ移動中
	Vector3 FMovePos;				// 移動位置
	float FStartMoveTime;			// 移動開始時間
	int FMode;						// 操作モード

	Button BtnBuild;				// 建物ボタン
	Button BtnMode;					// モードボタン
	Button BtnMove;					// 移動ボタン
	Button BtnStop;					// 移動中断ボタン
	Text LblGold;					// ゴールド
	Text LblAnmNum;					// アニメ数

	Button[] BtnSel = new Button[5];		// 個別選択ボタン
	RawImage[] ImgSel = new RawImage[5];	// 選択アイコン
	Text[] TxtSelNum = new Text[5];		// 選択アイコン数

	List<int> SelKindList = new List<int>();	// 選択の種類
	/// <summary>
	/// Scratch list reused by UpdateAnmList and OnBtnSelClick to pass the units they keep into
	/// DoSetAnmList.
	/// </summary>
	List<AnmData> FDAnmList = new List<AnmData>();

//--------------------------------
//	初期設定
//--------------------------------
	public static WarUI Ins {

		get {
			if ( FIns == null ) {
				FIns = new WarUI();
			}
			return FIns;
		}
	}
	public void Init() {
		FPan = GameObject.Find("UI/WarUI");

		FPanForce		= FPan.transform.Find("PanForce").gameObject;
		LblInfo = FPan.transform.Find("PanForce/LblInfo").GetComponent<Text>();
		LblMode = FPan.transform.Find("PanMap/BtnMode/Text").GetComponent<Text>();

		Button Btn;
		Btn = FPan.transform.Find("PanForce/BtnMove").GetComponent<Button>();
		GCom.SetBtnOnClick( Btn, OnBtnMoveClick );
		Btn = FPan.transform.Find("PanForce/BtnCencel").GetComponent<Button>();
		GCom.SetBtnOnClick( Btn, OnBtnCancelClick );
		Btn = FPan.transform.Find("PanForce/BtnStop").GetComponent<Button>();
		GCom.SetBtnOnClick( Btn, OnBtnStopClick );
		BtnMode = FPan.transform.Find("PanMap/BtnMode").GetComponent<Button>();
		GCom.SetBtnOnClick( BtnMode, OnBtnModeClick );

		BtnMove = FPan.transform.Find("PanForce/BtnMove").GetComponent<Button>();
		BtnStop = FPan.transform.Find("PanForce/BtnStop").GetComponent<Button>();

		BtnBuild = FPan.transform.Find("PanForce/BtnBuild").GetComponent<Button>();
		GCom.SetBtnOnClick( BtnBuild, OnBtnBuildClick );

		LblGold		= FPan.transform.Find("PanMain/LblGold").GetComponent<Text>();
		LblAnmNum	= FPan.transform.Find("PanMain/LblAnmNum").GetComponent<Text>();

		// 移動リスト作成
		for ( int i = 0; i < FAnmList.Length; i++ ) {
			FAnmList[i] = new AnmMoveData();
		}

		// 個別選択ボタン初期設定
		for ( int i = 0; i < ImgSel.Length; i++ ) {
			GameObject Ob = FPan.transform.Find("PanForce/PanSel/BtnSel" + (i+1)).gameObject;
			BtnSel[i] = Ob.GetComponent<Button>();
			ImgSel[i] = Ob.transform.Find("Image").GetComponent<RawImage>();
			TxtSelNum[i] = Ob.transform.Find("Text").GetComponent<Text>();
		}

		GCom.SetBtnOnClick( BtnSel[0], OnBtnSelClick0 );
		GCom.SetBtnOnClick( BtnSel[1], OnBtnSelClick1 );
		GCom.SetBtnOnClick( BtnSel[2], OnBtnSelClick2 );
		GCom.SetBtnOnClick( BtnSel[3], OnBtnSelClick3 );
		GCom.SetBtnOnClick( BtnSel[4], OnBtnSelClick4 );

		// SetMode and ClearAnm both call into Battle, so Battle.Ins has to be usable when Init
		// runs.
		SetMode( GValue.CMode_Map );
		ClearAnm();
	}

//--------------------------------
//	操作モードゲット
//--------------------------------
	public int GetCMode() {
		return FMode;
	}

//--------------------------------
//	アニメ移動中設定
//--------------------------------
	public bool IsAnmMove {
		get {
			return FIsAnmMove;
		}
		// The setter keeps exactly one of Move and Stop visible.
		set {
			FIsAnmMove = value;
			BtnMove.gameObject.SetActive(!FIsAnmMove);
			BtnStop.gameObject.SetActive(FIsAnmMove);
		}
	}

//--------------------------------
//	アニメ用の表示
//--------------------------------
	public void ShowForce() {
		IsAnmMove = false;
		FPanForce.SetActive(true);
	}

//--------------------------------
//	アニメ用の非表示
//--------------------------------
	public void HideForce() {
		// Writes the field instead of IsAnmMove, so the Move and Stop buttons keep their last
		// state while hidden; ShowForce resets them through the property.
		FIsAnmMove = false;
		FPanForce.SetActive(false);
	}

//--------------------------------
//	モード切替表示
//--------------------------------
	public void ShowBtnMode() {
		BtnMode.gameObject.SetActive(true);
	}

//--------------------------------
//	モード切替非表示
//--------------------------------
	public void HideBtnMode() {
		BtnMode.gameObject.SetActive(false);
	}

//--------------------------------
//	移動ボタン
//--------------------------------
	void OnBtnMoveClick() {
		// With nothing selected the click is ignored and IsAnmMove stays false.
		if ( FAnmListNum <= 0 ) {
			return;
		}
		SetMode( GValue.CMode_Map );
		// Once this is true, MovePos forwards map positions to DMovePos, and SetAnm and SetAnmList
		// ignore new picks until movement is stopped.
		IsAnmMove = true;
	}

//--------------------------------
//	移動停止ボタン
//--------------------------------
	void OnBtnStopClick() {
		IsAnmMove = false;
		// Each unit's IsMove flag is cleared, but the selection itself is kept.
		for ( int i = 0; i < FAnmListNum; i++ ) {
			FAnmList[i].Anm.IsMove = false;
		}
	}

//--------------------------------
//	キャンセルボタン
//--------------------------------
	void OnBtnCancelClick() {
		IsAnmMove = false;
		Battle.Ins.ClearSelect();
		HideForce();
		ClearAnm();
	}

//--------------------------------
//	モードボタン
//--------------------------------
	void OnBtnModeClick() {
		IsAnmMove = false;
		// Cycles 0 → 1 → 0; any value of 2 or more wraps back to 0.
		FMode++;
		if ( FMode >= 2) {
			FMode = 0;
		}
		SetMode(FMode);
	}

//--------------------------------
//	建物建築ボタン
//--------------------------------
	void OnBtnBuildClick() {
		// The first selected construction vehicle is handed to the building screen; the button
		// shows only when one is selected.
		int i = 0;
		for ( ; FAnmList[i].Anm.AnmKind != GValue.AnmKind_Build; i++ );
		BuildingUI.Ins.SetAnm( FAnmList[i].Anm );
		SelectBuildUI.Ins.Show();
		HideForce();
	}

//--------------------------------
//	表示中
//--------------------------------
	public bool GetIsAnmMove() {
		// Returns false whenever the force panel is hidden, even if FIsAnmMove was left true.
		if ( !FPanForce.activeSelf ) {
			return false;
		}
		return IsAnmMove;
	}

//--------------------------------
//	モード設定
//--------------------------------
	public void SetMode( int aMode ) {
		FMode = aMode;

		Battle.Ins.SetCMode(FMode);

		// The mode indexes GStr.ModeStr, so it must stay within that array.
		LblMode.text = GStr.ModeStr[FMode];
	}

//--------------------------------
//	アニメ画像設定
//--------------------------------
	void SetAnmPic() {
		// Counts units per kind, then fills buttons left to right with the kinds that have units.
		// For example, kinds 1, 1, 3 give Cnt {2,0,1,0,0}: button 0 shows kind 1 with "2", button
		// 1 shows kind 3 with "1", buttons 2 to 4 are hidden, and SelKindList becomes {1,3}.
		int[] Cnt = new int[ImgSel.Length];
		for ( int i = 0; i < Cnt.Length; i++ ) {
			Cnt[i] = 0;
		}
		for ( int i = 0; i < FAnmListNum; i++ ) {
			// AnmKind is used as a 1-based index here, so only kinds 1 to 5 fit.
			Cnt[FAnmList[i].Anm.AnmKind - 1]++;
		}
		int Sel = 0;
		SelKindList.Clear();
		for ( int i = 0; i < ImgSel.Length; i++ ) {
			for ( ; Sel < Cnt.Length && Cnt[Sel] == 0; Sel++ );
			int n = 0;
			if ( Sel < Cnt.Length ) {
				n = Cnt[Sel];
			}
			if ( n > 0 ) {
				BtnSel[i].gameObject.SetActive(true);
				ImgSel[i].gameObject.SetActive(true);
				ImgSel[i].texture = ResManager.Ins.GetAnmImg( Sel + 1, 3 );
				TxtSelNum[i].text = n.ToString();
				// Records which kind each visible button stands for, in button order, for
				// OnBtnSelClick.
				SelKindList.Add(Sel + 1);
			}
			else {
				BtnSel[i].gameObject.SetActive(false);
			}
			Sel++;
		}
	}

	//--------------------------------
	//	アニメ情報アップデート
	//--------------------------------
	public void UpdateAnmList() {
		if (!FPanForce.activeSelf) {
			return;
		}

		FDAnmList.Clear();
		bool IsDel = false;
		for (int i = 0; i < FAnmListNum; i++) {
			// A unit is dropped when it is null, flagged IsDestroy, or its GameObject is gone.
			if (FAnmList[i].Anm == null || FAnmList[i].Anm.IsDestroy || FAnmList[i].Anm.Obj == null) {
				FAnmList[i].Anm = null;
				IsDel = true;
			} else {
				FDAnmList.Add(FAnmList[i].Anm);
			}
		}
		if (IsDel) {
			// The list is rebuilt only when something was dropped; passing true empties FAnmList
			// first, so the survivors are re-added in their old order.
			DoSetAnmList(FDAnmList, true);
		}
	}

//--------------------------------
//	アニメ設定
//--------------------------------
	public void SetAnm( AnmData aAnm ) {
		if ( IsAnmMove ) {
			return;
		}
		// Replaces the whole selection with this one unit; ClearAnm also tells Battle to clear its
		// selection before the new unit is marked.
		ClearAnm();
		FAnmList[FAnmListNum].Anm = aAnm;
		FAnmList[FAnmListNum].Anm.SetSelect(true);
		FAnmListNum++;

		BtnBuild.gameObject.SetActive( aAnm.AnmKind == GValue.AnmKind_Build );
		SetLblInfo( aAnm.AnmKind );
		SetAnmPic();
	}

//--------------------------------
//	アニメ種類設定
//--------------------------------
	void SetLblInfo( int aKind ) {
		string Str = GStr.AnmNameStr[aKind];
		int Lv = RDCenterMgr.Ins.GetRDLv(GValue.Team_My, 1, aKind );
		// The level suffix is added only from level 2 up; at level 1 the label is just the name.
		if ( Lv >= 2 ) {
			Str = Str + " " + string.Format( GStr.LvStr, Lv );
		}
		LblInfo.text = Str;
	}


//--------------------------------
//	アニメリスト設定
//--------------------------------
	public void SetAnmList( List<AnmData> aAnmList ) {
		if ( IsAnmMove ) {
			return;
		}
		DoSetAnmList( aAnmList, false );
	}

	/// <summary>
	/// Merges aAnmList into FAnmList without duplicates, using IsSel as a temporary mark. With A, B
	/// held and B, C passed in, B and C are unmarked, then A and B are marked, so only C is added;
	/// the last loop unmarks all three.
	/// </summary>
	void DoSetAnmList( List<AnmData> aAnmList, bool aIsClear ) {
		BtnBuild.gameObject.SetActive(false);
		bool IsBuild = false;

		if (aIsClear) {
			ClearAnm();
		}

		// 選択済みフラグ設定
		for ( int i = 0; i < aAnmList.Count; i++ ) {
			aAnmList[i].IsSel = false;
		}
		// When aIsClear is true the count is already 0, so nothing is marked and every entry of
		// aAnmList is added.
		for ( int i = 0; i < FAnmListNum; i++ ) {
			FAnmList[i].Anm.IsSel = true;
		}

		// 移動するアニメリスト作成
		for ( int i = 0; i < aAnmList.Count; i++ ) {
			if ( !aAnmList[i].IsSel ) {
				FAnmList[FAnmListNum].Anm = aAnmList[i];
				FAnmList[FAnmListNum].Anm.SetSelect(true);
				FAnmListNum++;
			}
		}
		for ( int i = 0; i < FAnmListNum; i++ ) {
			if ( FAnmList[i].Anm.AnmKind == GValue.AnmKind_Build ) {
				IsBuild = true;
			}
			FAnmList[i].Anm.IsSel = false;
		}

		SetAnmPic();
		// The info label names a kind only when exactly one kind is selected.
		if ( SelKindList.Count == 1 ) {
			SetLblInfo(SelKindList[0]);
		}
		else {
			LblInfo.text = string.Empty;
		}

		BtnBuild.gameObject.SetActive( IsBuild );
		// An empty result closes the force panel.
		if ( FAnmListNum <= 0 ) {
			HideForce();
		}
	}

//--------------------------------
//	アニメリスト削除
//--------------------------------
	public void ClearAnm() {
		// Only the count is reset; the old references stay in their slots until the next add
		// overwrites them.
		FAnmListNum = 0;
		LblInfo.text = string.Empty;
		Battle.Ins.ClearSelect();
	}

//--------------------------------
//	移動先指定（移動中のみ）
//--------------------------------
	public void MovePos( Vector3 tPos ) {
		if ( !IsAnmMove ) {
			return;
		}
		DMovePos( tPos );
	}

//--------------------------------
//	移動先指定
//--------------------------------
	public void DMovePos( Vector3 tPos ) {
		// The first unit sets the spread direction; if its GameObject is gone, the whole order is
		// dropped.
		if ( FAnmList[0].Anm.Obj == null ) {
			return;
		}
		FMovePos = tPos;
		// Rx is -1 when the first unit is left of the target and 1 otherwise, including equal x.
		float Rx = FAnmList[0].Anm.Obj.transform.localPosition.x - FMovePos.x;
		if ( Rx < 0 ) {
			Rx = -1;
		}
		else {
			Rx = 1;
		}

		// いったんブロック解除
		for ( int i = 0; i < FAnmListNum; i++ ) {
			if ( FAnmList[i].Anm != null ) {
				FAnmList[i].Anm.IsBlock = false;
			}
		}

		// アニメの位置決定
		for ( int i = 0; i < FAnmListNum; i++ ) {
			// Units go in columns of three: slot 0 on the target, slot 1 at y+50 and slot 2 at
			// y-50, with each later column shifted 50 in x. With target (100,0) and Rx 1, units
			// 0–2 sit at x 100, units 3–5 at x 50 and unit 6 at x 0.
			Vector3 Pos = FMovePos;
			if ( i % 3 == 1 ) {
				Pos.y += 50;
			}
			else if ( i % 3 == 2 ) {
				Pos.y -= 50;
			}
			Pos.x -= (i / 3) * Rx * 50;
	
			if ( FAnmList[i].Anm != null ) {
				FAnmList[i].Anm.SetMove( Pos );
			}
		}

		// ブロック再設定
		for ( int i = 0; i < FAnmListNum; i++ ) {
			if ( FAnmList[i].Anm != null ) {
				FAnmList[i].Anm.IsBlock = true;
			}
		}

		// FStartMoveTime is not read in this class.
		FStartMoveTime = Time.time;
	}

//--------------------------------
//	アニメ数更新
//--------------------------------
	public void UpdateAnmNum() {
		// Shows the team's unit count against the battle maximum, for example "7/20".
		LblAnmNum.text = AnmMgr.Ins.AnmTeamNum[GValue.Team_My] + "/" + Battle.Ins.MaxAnmNum;
	}

//--------------------------------
//	更新
//--------------------------------
	public void Update() {
		// ゴールド更新
		LblGold.text = GoldMgr.Ins.GetGold(GValue.Team_My).ToString();
	}

//--------------------------------
//	アニメ選択ボタン
//--------------------------------
	void OnBtnSelClick(int aNo) {
		// An index with no matching kind is ignored.
		if ( aNo >= SelKindList.Count ) {
			return;
		}
		int Kind = SelKindList[aNo];
		FDAnmList.Clear();
		// Keeps every unit that is not of the clicked kind, so clicking an icon removes that kind
		// from the selection.
		for ( int i = 0; i < FAnmListNum; i++ ) {
			AnmData Anm = FAnmList[i].Anm;
			if ( Anm.AnmKind != Kind ) {
				FDAnmList.Add( Anm );
			}
		}

		DoSetAnmList( FDAnmList, true );
	}

	//--------------------------------
	//	アニメ選択ボタン
	//--------------------------------
	void OnBtnSelClick0() {
		OnBtnSelClick(0);
	}
	//--------------------------------
	//	アニメ選択ボタン
	//--------------------------------
	void OnBtnSelClick1() {
		OnBtnSelClick(1);
	}
	//--------------------------------
	//	アニメ選択ボタン
	//--------------------------------
	void OnBtnSelClick2() {
		OnBtnSelClick(2);
	}
	//--------------------------------
	//	アニメ選択ボタン
	//--------------------------------
	void OnBtnSelClick3() {
		OnBtnSelClick(3);
	}
	//--------------------------------
	//	アニメ選択ボタン
	//--------------------------------
	void OnBtnSelClick4() {
		OnBtnSelClick(4);
	}
}
