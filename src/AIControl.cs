/*
 * Runs one computer-controlled team, FMyTeamNo, from snapshots of the battle. UpdateBuild and
 * UpdateAnm sort the objects of BuildMgr and AnmMgr into own, enemy and gold-mine lists and
 * recount totals per category. Update reads those lists to queue units, buy research, upgrade
 * mines and give orders to idle or stalled units, then calls UpdateAttAnm for the shared attack
 * group. A unit's order lives in AnmData.WorkNo: WorkNo/100 is the task and WorkNo%100 is an index
 * into FGoldBuild. Most choices are gated by gold and by rand rolls, so the same state can lead to
 * different actions on different frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AIControl {
	private static AIControl FIns;
	private List<BuildData> FMyBuild=new List<BuildData>();
	private List<BuildData> FEnemyBuild=new List<BuildData>();
	private List<BuildData> FGoldBuild=new List<BuildData>();
	private List<AnmData> FMyAnm=new List<AnmData>();
	private List<AnmData> FEnemyAnm=new List<AnmData>();
	private int FMyGoldBuildNum;
	/// <summary>
	/// One count per FGoldBuild entry of own units with task 1; UpdateBuild sizes it to
	/// FGoldBuild.Count, and Update zeroes and refills it.
	/// </summary>
	private List<int> FGoldAnmNum=new List<int>();
	private int FMyAttAnmNum;
	private int FMyBuildAnmNum;
	private int FMyBaseBuildNum;
	private int FMyRDBuildNum;
	/// <summary>
	/// Own units waiting (task 3) and with surplus gold (task 5); UpdateAnm sets these and Update
	/// adjusts them as units change task.
	/// </summary>
	private int FMyStayNum;
	private int FMyStayGoldNum;
	private int FMyTeamNo=GValue.Team_Enemy;
	private System.Random rand=new System.Random();
	/// <summary>
	/// The attack group; every member is sent to FAttAnmTar, which is only picked again once it or
	/// its Obj is null.
	/// </summary>
	private List<AnmData> FAttAnmList=new List<AnmData>();
	private List<int> FDList=new List<int>();
	private List<int> FDSelNoList=new List<int>();
	private int FGunBuildNum;
	private GridData FAttAnmTar;
	public AIControl() {
	}
	
	public static AIControl Ins{
		get{
			if (FIns==null) {
				FIns=new AIControl();
			}
			return FIns;
		}
	}
	
	/// <summary>
	/// Only the lists and FMyGoldBuildNum are reset; the other counters keep their values until
	/// UpdateBuild and UpdateAnm run.
	/// </summary>
	public void Start() {
		FMyBuild.Clear();
		FEnemyBuild.Clear();
		FGoldBuild.Clear();
		FMyAnm.Clear();
		FEnemyAnm.Clear();
		FAttAnmList.Clear();
		FMyGoldBuildNum=0;
	}
	
	public void Update() {
		//建物処理
		BuildData vData;
		for (int i=0;i<FMyBuild.Count;i++) {
			vData=FMyBuild[i];
			int vKind;
			if (vData.BuildKind==GValue.BuildKind_BaseBuild) {	//本部
				//ユニット生産
				bool vIsProduce=false;
				// Under 10 units a 1-in-3 roll is enough; under 30 the gold must also reach
				// 1500+1000*(FMyAttAnmNum-10), so 12 attackers need 3500.
				if (FMyAnm.Count<10 && rand.Next(0,3)==0) vIsProduce=true;
				else if (FMyAnm.Count<30 && GoldMgr.Ins.GetGold(FMyTeamNo)>=1500+1000*(FMyAttAnmNum-10) && rand.Next(0,3)==0)
				{
					bool vIsRD=false;
					// Past the first branch, production also needs some unit research (kind 1,
					// index 3 to 5) above level 0.
					for (int vSec=3;vSec<=5;vSec++) {
						if (RDCenterMgr.Ins.GetRDLv(FMyTeamNo,1,vSec)>0) {
							vIsRD=true;break;
						}
					}
					vIsProduce=vIsRD;
				}
				// A unit is queued only while the queue is empty, and ChkDelGold takes the cost
				// first, so nothing is queued if the gold cannot be taken.
				if (vIsProduce && vData.ProduceList.Count<=0) {
					vKind=GValue.AnmKind_Gun;
					// The first attacker comes first, then the first builder; with one builder a
					// second one has a 1-in-3 chance; otherwise an attack kind is drawn.
					if (FMyAttAnmNum==0) vKind=GetProduceAttNo();
					else if (FMyBuildAnmNum==0) vKind=GValue.AnmKind_Build;
					else if (FMyBuildAnmNum<2) {
						if (rand.Next(0,3)==0) vKind=GValue.AnmKind_Build;
						else vKind=GetProduceAttNo();
					}
					else vKind=GetProduceAttNo();
					if (ChkDelGold(GValue.AnmCost[vKind]))
						vData.AddProduce(vKind);
				}
			}
			else if (vData.BuildKind==GValue.BuildKind_RDCenter) {	//研究所
				if (GoldMgr.Ins.GetGold(FMyTeamNo)>1200 && rand.Next(0,3)==0) {//最初は技術生産
					int vType=rand.Next(0,5)+1;
					bool vIsAnmRD=false;
					bool vIsBuildRD=false;
					int vAnmRDType=-1;
					int vAnmRDLv=-1;
					// Records the level of the first researched unit type, and replaces it
					// whenever the recorded level is 2 or more; with levels 2, 1, 3 at indexes 3,
					// 4, 5 this ends with level 1 and type 2.
					for (int i1=3;i1<=5;i1++) {
						if (RDCenterMgr.Ins.GetRDLv(FMyTeamNo,1,i1)>0) {
							if (vAnmRDLv==-1 || vAnmRDLv>=2) {
								vAnmRDLv=RDCenterMgr.Ins.GetRDLv(FMyTeamNo,1,i1);
								vAnmRDType=i1-2;
							}
							vIsAnmRD=true;
						}
					}
					for (int i2=3;i2<=4;i2++) {
						if (RDCenterMgr.Ins.GetRDLv(FMyTeamNo,2,i2)>0) {
							vIsBuildRD=true;break;
						}
					}
					// With no unit research a type from 1 to 3 is drawn, and with no turret
					// research one from 4 to 5; with both and under 10000 gold, continue skips to
					// the next building.
					if (vIsAnmRD==false)
						vType=rand.Next(0,3)+1;
					else if (vIsBuildRD==false)
						vType=rand.Next(0,2)+4;
					else if (GoldMgr.Ins.GetGold(FMyTeamNo)<10000)
						continue;
					// A unit research still at level 1 or below overrides the draw, so it is
					// raised before the others.
					if (vAnmRDType!=-1 && vAnmRDLv<=1)
						vType=vAnmRDType;
					int vRDKind=GValue.RDKind[vType];
					int vRDKindIdx=GValue.RDKindIdx[vType];
					int vLv=RDCenterMgr.Ins.GetRDLv(FMyTeamNo,vRDKind,vRDKindIdx);
					// The price is read by research type and current level from RDCost.
					if (RDCenterMgr.Ins.IsCanRD(vData,vRDKind,vRDKindIdx) && GoldMgr.Ins.GetGold(FMyTeamNo)>=GValue.RDCost[vType,vLv]) {
						GoldMgr.Ins.DelGold(FMyTeamNo,GValue.RDCost[vType,vLv]);
						RDCenterMgr.Ins.AddRD(vData,vRDKind,vRDKindIdx);
					}
				}
			}
		}
		FMyGoldBuildNum=0;
		//金ユニット数
		for (int i=0;i<FGoldBuild.Count;i++) {
			vData=FGoldBuild[i];
			if (vData.TeamNo==FMyTeamNo) {
				FMyGoldBuildNum++;
				//金採掘場レベルアップ
				if (GoldMineMgr.Ins.IsCanUpLv(vData,FMyTeamNo) && GoldMgr.Ins.GetGold(FMyTeamNo)>GValue.GoldMineUpCost[vData.Lv]*2 && rand.Next(0,3)==0) {
					if (!GoldMgr.Ins.DelGold(FMyTeamNo,GValue.GoldMineUpCost[vData.Lv])) continue;	//費用引く
					//金採掘場レベルアップ
					GoldMineMgr.Ins.DoUpLv(vData,FMyTeamNo);
				}
			}
		}
		//金ユニット数
		for (int i=0;i<FGoldAnmNum.Count;i++) {
			FGoldAnmNum[i]=0;
		}
		for (int j=0;j<FMyAnm.Count;j++) {
			// WorkNo%100 indexes FGoldAnmNum, so it must be a valid index into FGoldBuild as last
			// built by UpdateBuild.
			if (FMyAnm[j].WorkNo/100==1) FGoldAnmNum[FMyAnm[j].WorkNo%100]++;
		}
		//収穫すぎの金ユニットは素材製造に回す
		for (int j=0;j<FMyAnm.Count;j++) {
			// The counts are not lowered as units switch, so each unit at a mine with more than 5
			// units gets its own 1-in-2 chance to switch to task 5.
			if (FMyAnm[j].WorkNo/100==1 && FGoldAnmNum[FMyAnm[j].WorkNo%100]>5 && rand.Next(0,2)==0) {
				FMyAnm[j].WorkNo=500+FMyAnm[j].WorkNo%100;
				FMyStayGoldNum++;
			}
		}
		//ユニット処理
		//棒立ちと金ユニットのうち、攻撃に回す
		if (FMyStayNum+FMyStayGoldNum>10) {
			// Once more than 10 units are waiting or hold surplus gold, each of them has a 1-in-2
			// chance to join the attack group.
			for (int j=0;j<FMyAnm.Count;j++) {
				AnmData vStayData=FMyAnm[j];
				int vKind=vStayData.WorkNo/100;
				if (vStayData!=null && !vStayData.IsDestroy) {
					if (vKind==3 || vKind==5) {
						if (rand.Next(0,2)==0) {
							AddAttAnm(vStayData);
							if (vKind==3) FMyStayNum--;
							else FMyStayGoldNum--;
						}
					}
				}
			}
		}
		AnmData vAData;
		GridData vTarData;
		for (int i=0;i<FMyAnm.Count;i++) {
			vAData=FMyAnm[i];
			// Any move or attack restarts the timer, so the block below runs only for a unit that
			// has stood still for 5 seconds.
			if (vAData.UpdatePos!=vAData.Obj.transform.localPosition || vAData.Attacking) {//実際は５秒同じだったら無視
				vAData.UpdatePos=vAData.Obj.transform.localPosition;
				vAData.UpdateTime=Time.time;
			}
			if (Mathf.Abs(Time.time-vAData.UpdateTime)>5) {
				bool iIsStop=false;
				int vKind=vAData.WorkNo/100;
				int vNo=vAData.WorkNo%100;
				if (vKind==0) {		//idle
					iIsStop=true;
				}
				else if (vKind==2) {	//修理
					iIsStop=true;
				}
				else if (vKind==3) {	//工作
					GridData vTarget=GetAttTarget(vAData);
					// A waiting unit closes on a target within 1000; otherwise it goes back near a
					// base and its timer restarts, or it turns idle if the team owns no mine.
					if (vTarget!=null && vAData.GetDistance(vTarget)<1000) {
						MoveObj(vAData,vTarget.Obj,250);
					}
					else {
						//近くの建物に行く
						if (FMyGoldBuildNum>0) {
							MoveNearBaseBuild(vAData);
							vAData.UpdateTime=Time.time;	//更新タイミング
						}
						else {
							iIsStop=true;
						}
					}
				}
				else if (vKind==4) {	//攻撃
					if (FAttAnmTar!=null && FAttAnmTar.Obj!=null) {
						MoveObj(vAData,FAttAnmTar.Obj,250);		//移動
					}
				}
				else if (vKind==1 || vKind==5) {	//1金ユニット　5収穫→工場ﾕﾆｯﾄ
					// vNo is the FGoldBuild index kept in WorkNo when the unit was sent to that
					// mine.
					MoveObj(vAData,FGoldBuild[vNo].Obj,250);
				}
				// Tasks 0 and 2, and waiting units with no target and no mine, return to idle so
				// the block below can give them a new order.
				if (iIsStop) {
					vAData.IsMove=false;
					vAData.WorkNo=0;
					vAData.UpdateTime=Time.time;	//更新タイミング
				}
			}
			if (!vAData.IsMove && vAData.WorkNo==0) {
				//移動開始
				if (vAData.AnmKind!=GValue.AnmKind_Build) {
					bool vIsRdy=false;
					// With a mine owned, a fighter has a 1-in-2 chance to wait near a base (300);
					// with none owned it heads for a random mine and keeps its index (100+index).
					if (FMyGoldBuildNum>0 && rand.Next(0,2)==0) {
						vAData.WorkNo=300;	//攻撃配置待ち
						FMyStayNum++;//攻撃配置待ちﾕﾆｯﾄｶｳﾝﾄ
						//近くの建物に行く
						if (FMyBuild.Count>0) MoveNearBaseBuild(vAData);
						vIsRdy=true;
					}
					else if (FGoldBuild.Count>0 && FMyGoldBuildNum==0) {	//自分の金採掘場がない時
						int vBIdx=rand.Next(0,FGoldBuild.Count);
						vTarData=FGoldBuild[vBIdx];
						MoveObj(vAData,vTarData.Obj,250);
						vAData.WorkNo=100+vBIdx;	//移動
						vIsRdy=true;
					}
				}
				else {	//ﾕﾆｯﾄ生産
					int vGold=GoldMgr.Ins.GetGold(FMyTeamNo);
					if (FMyBaseBuildNum<=0) {	//基地がない時
						// The build spot is up to 500 from the builder on each axis; a failed spot
						// only makes the builder wander nearby, and it tries again once it is
						// idle.
						Vector3 vPos=GetObjRandPos(vAData.Obj,1000);
						if (Battle.Ins.IsCanAddGridBuild(vPos,GValue.BuildKind_BaseBuild) && ChkDelGold(GValue.BuildCost[GValue.BuildKind_BaseBuild])) {
							BuildData vBuild=BuildMgr.Ins.AddBuilding(FMyTeamNo,GValue.BuildKind_BaseBuild,vPos.x,vPos.y);
							BuildMgr.Ins.BuildingOK(vBuild);
							MoveObj(vAData,vBuild.Obj,250);		//移動
							vAData.WorkNo=202;	//建設
						}
						else {
							MoveObj(vAData,vAData.Obj,250);		//適当な移動だけして
						}
					}
					else if (vGold>=1000 && FMyRDBuildNum==0) {	//研究所がない時
						Vector3 vPos=GetObjRandPos(vAData.Obj,1000);
						if (Battle.Ins.IsCanAddGridBuild(vPos,GValue.BuildKind_RDCenter)) {
							Vector2 vGridXY=Battle.Ins.GetPosGridXY(vAData.Obj.transform.localPosition);
							Vector2 vTarGridXY=Battle.Ins.GetPosGridXY(vPos);
							// GetAToBPath fills vRData; only PathVal is read here.
							RResStarData vRData=new RResStarData();
							AStarPath.Ins.GetAToBPath((int)vGridXY.x,(int)vGridXY.y,(int)vTarGridXY.x,(int)vTarGridXY.y,vRData);
							// The lab is placed, and paid for, only when the path cost from the
							// builder is under 20.
							if (vRData.PathVal<20 && ChkDelGold(GValue.BuildCost[GValue.BuildKind_RDCenter])) {	//出口に近づまないと
								BuildData vBuild=BuildMgr.Ins.AddBuilding(FMyTeamNo,GValue.BuildKind_RDCenter,vPos.x,vPos.y);
								BuildMgr.Ins.BuildingOK(vBuild);
								MoveObj(vAData,vBuild.Obj,250);		//移動
								vAData.WorkNo=201;	//建設
							}
						}
						else {
							MoveObj(vAData,vAData.Obj,250);		//適当な移動だけして
						}
					}
					else if (vGold>=20000 && FMyBaseBuildNum<2) {	//基地２つ目
						Vector3 vPos=GetObjRandPos(vAData.Obj,1000);
						if (Battle.Ins.IsCanAddGridBuild(vPos,GValue.BuildKind_BaseBuild) && ChkDelGold(GValue.BuildCost[GValue.BuildKind_BaseBuild])) {
							BuildData vBuild=BuildMgr.Ins.AddBuilding(FMyTeamNo,GValue.BuildKind_BaseBuild,vPos.x,vPos.y);
							BuildMgr.Ins.BuildingOK(vBuild);
							MoveObj(vAData,vBuild.Obj,250);		//移動
							vAData.WorkNo=202;	//建設
						}
						else {
							MoveObj(vAData,vAData.Obj,250);		//適当な移動だけして
						}
					}
					else {
						bool iIsRdy=false;
						// A builder within 1000 of any own building that is still under
						// construction goes to help it first.
						for (int j=0;j<FMyBuild.Count;j++) {		//自分の建物があれば
							BuildData vBuild=FMyBuild[j];
							if (vBuild.IsBuilding && vAData.GetDistance(vBuild)<=1000) {
								MoveObj(vAData,vBuild.Obj,250);		//修理
								vAData.WorkNo=201;	//修理
								iIsRdy=true;
								break;
							}
						}
						if (!iIsRdy) {
							// The gold needed grows with the turrets owned: 2 turrets need 15000,
							// and 20000 is always enough.
							if(vGold>=5000+FGunBuildNum*5000 || vGold>=20000) {
								if (rand.Next(0,3)==0) {	//砲Lv豊富で生産の機会を減らす
									FDList.Clear();
									for (int v=3;v<=4;v++) {
										if (RDCenterMgr.Ins.GetRDLv(FMyTeamNo,2,v)>0) {
											FDList.Add(v);
										}
									}
									if (FDList.Count>0) {
										// The research index, 3 or 4, is used directly as the
										// build kind and as the index into BuildCost.
										int vKind=FDList[rand.Next(0,FDList.Count)];	//火炎か大砲
										int vLv=RDCenterMgr.Ins.GetRDLv(FMyTeamNo,2,vKind);
										if (vLv>0 && vGold>=GValue.BuildCost[vKind]) {
											Vector3 vPos=GetObjRandPos(vAData.Obj,1000);
											if (Battle.Ins.IsCanAddGridBuild(vPos,vKind)) {
												BuildData iBuild=BuildMgr.Ins.AddBuilding(FMyTeamNo,vKind,vPos.x,vPos.y);
												// The gold is taken only after BuildingOK succeeds;
												// otherwise the building just placed is removed and
												// nothing is paid.
												if (BuildMgr.Ins.BuildingOK(iBuild)) {	//通れるか
													ChkDelGold(GValue.BuildCost[vKind]);
													MoveObj(vAData,iBuild.Obj,250);		//移動
													vAData.WorkNo=203;	//建設
													iIsRdy=true;
												}
												else {
													BuildMgr.Ins.RemoveBuild(iBuild);
												}
											}
										}
									}
								}
							}
						}
						if (!iIsRdy && FMyBuild.Count>0) {		//適当な移動
							MoveNearBaseBuild(vAData);
						}
					}
				}
			}
		}
		//攻撃Unit
		UpdateAttAnm();
	}
	
	//攻撃相手
	private GridData GetAttTarget(GridData aData) {
		// Scans enemy buildings, and if none is picked, enemy units; each candidate that is closer
		// than the current pick is accepted only on a 1-in-3 roll, so the result is not always the
		// nearest and can be null even when enemies exist.
		GridData vRtn=null;
		if (FEnemyBuild.Count>0) {
			float vNum=0;
			for (int i=0;i<FEnemyBuild.Count;i++) {
				float vLen=aData.GetDistance(FEnemyBuild[i]);
				if (vRtn==null || vLen<vNum) {
					if (rand.Next(0,3)==0) {
						vRtn=FEnemyBuild[i];
						vNum=vLen;
					}
				}
			}
		}
		//uUnit
		if (vRtn==null && FEnemyAnm.Count>0) {
			float vNum=0;
			AnmData vData=null;
			for (int i=0;i<FEnemyAnm.Count;i++) {
				AnmData vA=FEnemyAnm[i];
				if (vA.TeamNo!=FMyTeamNo) {
					float vLen=aData.GetDistance(vA);
					if (vData==null || vLen<vNum) {
						if (rand.Next(0,3)==0) {
							vData=vA;
							vNum=vLen;
						}
					}
				}
			}
			vRtn=vData;
		}
		return vRtn;
	}
	
	//基地の近くに
	private void MoveNearBaseBuild(AnmData aData) {
		// Goes to the nearest own base with a spread of ±500; with no base the unit wanders up to
		// 500 around itself.
		BuildData vData=null;
		float vNum=0;
		for (int i=0;i<FMyBuild.Count;i++) {
			if (FMyBuild[i].BuildKind==GValue.BuildKind_BaseBuild) {
				float vLen=aData.GetDistance(FMyBuild[i]);
				if (vData==null || vLen<vNum) {
					vData=FMyBuild[i];
					vNum=vLen;
				}
			}
		}
                                            
		if (vData!=null) {
			MoveObj(aData,vData.Obj,1000);
		}
		else {
			MoveObj(aData,aData.Obj,1000);
		}
	}
	
	//移動
	private void MoveObj(AnmData aData,GameObject aObj,int aRange) {
		// The offset is rand.Next(0,aRange)-aRange/2 on each axis; for 250 that is -125 to 124.
		aData.SetMove(aObj.transform.localPosition+new Vector3(rand.Next(0,aRange)-aRange/2,rand.Next(0,aRange)-aRange/2,0));
	}
	
	//移動
	private Vector3 GetObjRandPos(GameObject aObj,int aRange) {
		return aObj.transform.localPosition+new Vector3(rand.Next(0,aRange)-aRange/2,rand.Next(0,aRange)-aRange/2,0);
	}
	
	//攻撃Unit種類
	private int GetProduceAttNo() {
		// Returns a researched unit kind from 3 to 5 at random, or 1 when none is researched.
		FDSelNoList.Clear();
		for (int vNo=3;vNo<=5;vNo++) {
			if (RDCenterMgr.Ins.GetRDLv(FMyTeamNo,1,vNo)>0) {
				FDSelNoList.Add(vNo);
			}
		}
		if (FDSelNoList.Count<=0)
			FDSelNoList.Add(1);
		int vIdx=rand.Next(0,FDSelNoList.Count);
		return  FDSelNoList[vIdx];
	}
	
	//自分の建物リスト更新
	public void UpdateBuild() {
		FMyBuild.Clear();
		FEnemyBuild.Clear();
		FGoldBuild.Clear();
		FMyBaseBuildNum=0;
		FMyRDBuildNum=0;
		FGunBuildNum=0;
		List<BuildData> vList=BuildMgr.Ins.Build;
		for (int i=0;i<vList.Count;i++) {
			BuildData vData=vList[i];
			if (vData==null || vData.IsDestroy) continue;
			// Gold mines of every team go to FGoldBuild; other buildings split into own and enemy,
			// and only own ones add to the base, lab and turret counts.
			if (vData.BuildKind==GValue.BuildKind_GoldMine)	 {	//金採掘場
				FGoldBuild.Add(vData);
			}
			else if(vData.TeamNo==FMyTeamNo) {
				FMyBuild.Add(vData);
				if (vData.BuildKind==GValue.BuildKind_BaseBuild) {
					FMyBaseBuildNum++;
				}
				else if (vData.BuildKind==GValue.BuildKind_RDCenter) {
					FMyRDBuildNum++;
				}
				else if (vData.BuildKind==GValue.BuildKind_FireTurret || vData.BuildKind==GValue.BuildKind_Turret) {
					FGunBuildNum++;
				}
			}
			else {
				FEnemyBuild.Add(vData);
			}
		}
		FGoldAnmNum.Clear();
		for (int i=0;i<FGoldBuild.Count;i++) {
			FGoldAnmNum.Add(0);
		}
	}
	
	//自分のユニットリスト更新
	public void UpdateAnm() {
		// Rebuilds the own and enemy unit lists and recounts builders, fighters and units on tasks
		// 3 and 5.
		FMyAnm.Clear();
		FEnemyAnm.Clear();
		List<AnmData> vList=AnmMgr.Ins.Anm;
		FMyBuildAnmNum=0;
		FMyAttAnmNum=0;
		FMyStayNum=0;
		FMyStayGoldNum=0;
		for (int i=0;i<vList.Count;i++) {
			AnmData vData=vList[i];
			if (vData==null || vData.IsDestroy) continue;
			if (vData.TeamNo==FMyTeamNo) {
				FMyAnm.Add(vData);
				if (vData.AnmKind==GValue.AnmKind_Build) FMyBuildAnmNum++;
				else FMyAttAnmNum++;
				int vKind=vData.WorkNo/100;
				if (vKind==3) FMyStayNum++;//攻撃配置待ちﾕﾆｯﾄｶｳﾝﾄ
				if (vKind==5) FMyStayGoldNum++;//収穫貯まりﾕﾆｯﾄｶｳﾝﾄ
			}
			else {
				FEnemyAnm.Add(vData);
			}
		}
	}
	
	/// <summary>
	/// Returns whether GoldMgr took the gold, which callers use to decide whether to place or queue
	/// anything.
	/// </summary>
	private bool ChkDelGold(int aNum) {
		return GoldMgr.Ins.DelGold(FMyTeamNo,aNum);
	}
	
	private void AddAttAnm(AnmData aAnm) {
		aAnm.WorkNo=400;
		if (FAttAnmTar!=null && FAttAnmTar.Obj!=null) {
			MoveObj(aAnm,FAttAnmTar.Obj,250);
		}
		FAttAnmList.Add(aAnm);
	}
	
	private void UpdateAttAnm() {
		if (FAttAnmList.Count<=0) return;
		// At most one null or destroyed member is removed per call; the rest are removed on later
		// calls.
		for (int i=0;i<FAttAnmList.Count;i++) {
			if (FAttAnmList[i]==null || FAttAnmList[i].IsDestroy) {
				FAttAnmList.RemoveAt(i);
				break;
			}
		}
		if (FAttAnmList.Count<=0) return;
		// A new target is picked only when the old one is gone, searching from the first member,
		// and the whole group is then sent to it.
		if (FAttAnmTar==null || FAttAnmTar.Obj==null) {
			FAttAnmTar=GetAttTarget(FAttAnmList[0]);
			if (FAttAnmTar!=null) {
				for (int i=0;i<FAttAnmList.Count;i++) {
					AnmData vA=FAttAnmList[i];
					if (vA!=null) {
						MoveObj(vA,FAttAnmTar.Obj,250);
					}
				}
			}
		}
	}
}
