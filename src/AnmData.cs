/*
 * Holds the state of one unit: its move target and waypoints, the task and stall-timer fields used
 * by AIControl, and its facing and attack frame. SetMove turns an A* grid path into world
 * waypoints. SetDirect and the Attacking and AttPicNo setters all redraw through SetPic.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class AnmData : UnitData{	//ユニットデータ
	public int AnmKind;
	public bool IsMove;
	public Vector3 MoveTarget;
	public RawImage ImgPic;
	public bool IsSel;
	public int ResAnmNo;
	private bool FAttacking;
	private int FAttPicNo;
	public float Speed=1;
	private int FDirectNo=1;
	public List<Vector3> MovePathList=new List<Vector3>();
	public int WorkNo;		//idle時にどの行動を取るか
	public float UpdateTime;	//idle指定時間後に再度行動を
	public Vector3 UpdatePos;
	public bool IsAttMove;
	public UnitData AttMoveData;
	
	public bool Attacking {
		get {
			return FAttacking;
		}
		set {
			FAttacking=value;
			FAttPicNo=0;
			SetPic();
		}
	}

	public int AttPicNo {
		get {
			return FAttPicNo;
		}
		set {
			FAttPicNo=value;
			SetPic();
		}
	}

	public void SetMove(Vector3 aPos) {		//経路をたどりながらﾀｰｹﾞｯﾄまで移動
		if (Obj==null) return;
		MoveTarget=aPos;
		IsMove=true;
		MovePathList.Clear();
		Vector2 vGridXY=Battle.Ins.GetPosGridXY(Obj.transform.localPosition);
		Vector2 vTarGridXY=Battle.Ins.GetPosGridXY(aPos);
		List<Vector2> vList=AStarPath.Ins.GetAToBPath((int)vGridXY.x,(int)vGridXY.y,(int)vTarGridXY.x,(int)vTarGridXY.y);
		int vOldStepX=0;
		int vOldStepY=0;
		Vector2 vOldVec=vGridXY;
		// The path is read from its second-to-last entry down to entry 0, and entry 0 is swapped
		// for the exact target when it is the target cell.
		for (int i=vList.Count-2;i>=0;i--) {
			Vector2 vVec=vList[i];
			Vector3 vPos=Battle.Ins.GetGridPos(vList[i]);
			vPos.y-=10;
			if (i==0) {
				if (vList[i].x==vTarGridXY.x && vList[i].y==vTarGridXY.y) { //終了地点
					vPos=aPos;
				}
			}
			MovePathList.Add(vPos);
			int vStepX=(int)(vVec.x-vOldVec.x);
			int vStepY=(int)(vVec.y-vOldVec.y);
			// Same step twice drops the middle point: (0,0),(1,0),(2,0),(2,1) keeps only (2,0) and
			// (2,1).
			if (vOldStepX==vStepX && vOldStepY==vStepY) {
				if (MovePathList.Count>=2) MovePathList.RemoveAt(MovePathList.Count-2);
			}
			vOldStepX=vStepX;
			vOldStepY=vStepY;
			vOldVec=vVec;
		}
		if (MovePathList.Count==0) {
			MovePathList.Add(aPos);
		}
	}
	
	public void SetDirect(Vector3 dtPos) {
		int vDirect=0;
		if(dtPos.y<=0)
		{
			if(dtPos.x<=0)
				vDirect=1;			//北西へ行く
			else
				vDirect=0;			//北東へ行く
		}
		else
		{
			if(dtPos.x<=0)
				vDirect=2;			//南西へ行く
			else
				vDirect=3;			//南東へ行く
		}
		FDirectNo=vDirect;
		SetPic();
	}
	
	public void SetPic() {
		// Each facing has three image slots: slot 0 when not attacking, FAttPicNo+1 when
		// attacking; facing 2 on attack frame 1 gives 8.
		int vPicIdx=FDirectNo*3;
		if (Attacking) vPicIdx+=FAttPicNo+1;
		Texture vTex=ResManager.Ins.GetAnmImg(ResAnmNo,vPicIdx);
		if (vTex!=null) ImgPic.texture=vTex;
	}
}
