/*
 * Keeps RD levels per team and runs RD jobs on buildings. Each team has one RRDCenterData holding
 * Anm and build level arrays. Init must run before Start, which resets every level to 0 except
 * kinds 1 and 2 at level 1; level 0 means not producible. AddRD marks a building as busy and
 * queues it. Update advances every queued job by a tenth of the elapsed seconds. When a job
 * finishes, it raises the level and refreshes the stats of that team's existing Anm or buildings
 * of that kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class RRDCenterData
{
	/// <summary>
	/// Indexed by kind number, so kinds must stay within 0 to 9.
	/// </summary>
	public int[] AnmLv = new int[10];
	public int[] BuildLv = new int[10];
}

public class RDCenterMgr {

	static private RDCenterMgr FIns;
	static public RDCenterMgr Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new RDCenterMgr();
			}
			return FIns;
		}
	}

	private float FUpdateTime;
	/// <summary>
	/// Indexed by team number, so team numbers must stay within 0 to 4.
	/// </summary>
	private RRDCenterData[] FRDCenter = new RRDCenterData[5];
	public RRDCenterData[] RDCenter{get{return FRDCenter;}}

	public void Init()
	{
		for(int i = 0; i < FRDCenter.Length; i++)
		{
			FRDCenter[i] = new RRDCenterData();
		}
		FUpdateTime = Time.time;
	}
	private List<BuildData> FRDBuildList = new List<BuildData>();

	public void Start()
	{
		for(int i = 0; i < FRDCenter.Length; i++)
		{
			RRDCenterData aData = FRDCenter[i];
			for(int j = 0; j < aData.AnmLv.Length; j++)
			{
				aData.AnmLv[j] = 0;
				aData.BuildLv[j] = 0;
			}
			aData.AnmLv[1] = 1;
			aData.BuildLv[1] = 1;
			aData.AnmLv[2] = 1;
			aData.BuildLv[2] = 1;
		}
		FRDBuildList.Clear();
	}

	public int GetRDLv(int tTeamNo, int tKind, int tIdx)
	{
		// Kind 1 reads Anm levels; any other kind reads build levels.
		if(tKind == 1)
		{
			return FRDCenter[tTeamNo].AnmLv[tIdx];
		}
		else
		{
			return FRDCenter[tTeamNo].BuildLv[tIdx];	
		}		
	}

	public bool IsCanProduce(int tTeamNo, int tKind, int tIdx)
	{
		return GetRDLv(tTeamNo, tKind, tIdx) > 0;
	}

	/// <summary>
	/// Refused while the building is still being built or already busy, when the level has reached
	/// Max_RDLv, or when another building of the same team is already on the same kind and index.
	/// </summary>
	public bool IsCanRD(BuildData tData, int tKind, int tIdx)
	{
		RRDCenterData aCen = FRDCenter[tData.TeamNo];
		if(tData.IsBuilding || tData.IsRDing)
		{
			return false;
		}
		int aLv = GetRDLv(tData.TeamNo, tKind, tIdx);
		if(aLv >= GValue.Max_RDLv)
		{
			return false;
		}
		for(int i = 0; i < FRDBuildList.Count; i++)
		{
			BuildData aData = FRDBuildList[i];
			if(aData.TeamNo == tData.TeamNo && aData.RDKind == tKind && aData.RDIdx == tIdx)
			{
				return false;
			}
		}
		return true;
	}

	public void AddRD(BuildData tData, int tKind, int tIdx)
	{
		if(!IsCanRD(tData, tKind, tIdx))
		{
			return;
		}
		tData.IsRDing = true;
		tData.RDKind = tKind; //种类1-士兵，2-建筑
		tData.RDIdx = tIdx; //制造生产ID
		tData.RDRate = 0f;
		FRDBuildList.Add(tData);
	}

	public void RemoveRD(BuildData tData)
	{
		tData.IsRDing = false;
		FRDBuildList.Remove(tData);
	}

	public void Update () 
	{
		float aTimeOff = Mathf.Abs(Time.time - FUpdateTime);
		// Each call adds elapsed seconds / 10 to every job. For example, 0.5 s since the last call
		// adds 0.05, so a job started at 0 completes after about 10 s.
		float aOff = aTimeOff/10f;
		for(int i = 0; i < FRDBuildList.Count; i++)
		{
			BuildData aData = FRDBuildList[i];
			if(aData == null || aData.IsDestroy || !aData.IsRDing)
			{
				// A stale entry is dropped and the rest of the list still gets this update's time.
				FRDBuildList.RemoveAt(i--);
				continue;
			}
			aData.RDRate += aOff;
			// A finished job stops but stays listed; the next Update drops it because IsRDing is
			// now false.
			if(aData.RDRate >= 1f)
			{
				aData.RDRate = 1f;
				aData.IsRDing = false;
				AddRDKind(aData);
			}
		}
		FUpdateTime = Time.time;
	}

	private void AddRDKind(BuildData tData)
	{
		RRDCenterData aData = FRDCenter[tData.TeamNo];
		if(tData.RDKind == 1)
		{
			aData.AnmLv[tData.RDIdx]++;
			if(aData.AnmLv[tData.RDIdx] > 1)
			{
				List<AnmData> aAnmList = AnmMgr.Ins.Anm;
				for(int i = 0; i < aAnmList.Count; i++)
				{
					AnmData aAnm = aAnmList[i];
					if(aAnm.TeamNo == tData.TeamNo && aAnm.AnmKind == tData.RDIdx)
					{
						// Recomputes stats at the new level and adds only the MaxHP increase to
						// current HP, so 30 of 100 with a new max of 120 becomes 50.
						int aOldMaxHP = aAnm.MaxHP;
						AnmMgr.Ins.SetAnmAttr(aAnm);
						aAnm.SetHP(aAnm.HP + aAnm.MaxHP - aOldMaxHP);
					}
				}
			}
		}
		else if(tData.RDKind == 2)
		{
			aData.BuildLv[tData.RDIdx]++;
			if(aData.BuildLv[tData.RDIdx] > 1)
			{
				List<BuildData> aList = BuildMgr.Ins.Build;
				for(int i = 0; i < aList.Count; i++)
				{
					BuildData aBuild = aList[i];
					if(aBuild.TeamNo == tData.TeamNo && aBuild.BuildKind == tData.RDIdx && !tData.IsSeling)
					{
						// Same HP carry-over as for Anm: current HP rises by exactly the MaxHP
						// increase.
						int aOldMaxHP = aBuild.MaxHP;
						BuildMgr.Ins.SetBuildAttr(aBuild);
						aBuild.SetHP(aBuild.HP + aBuild.MaxHP - aOldMaxHP);
					}
				}
			}
		}
	}
}
