/*
 * Reads tab-separated text assets from Resources and turns them into stage data. DatReadMgr walks
 * a file cell by cell, moving to the next line when the current one runs out.
 * DataManager.LoadStageData pulls the map grid and two gold values from it in a fixed order. The
 * other classes are plain records for stage objects and game tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DatReadMgr
{
    int   FNo;
    int   FNoSub;
	string[] FData;
	string[] FDataSub;

    public DatReadMgr()
    {
    }

    /// <summary>
    /// Loads the asset under dat/, splits it into lines on newlines, prepares the first line and
    /// resets both cursors.
    /// </summary>
    public void ReadFile(string aFileName)
    {
        FNo = 0;
        FNoSub = 0;

        var tData = Resources.Load("dat/" + aFileName);

		FData = tData.ToString().Split('\n');
		GetDataSub();
	}

	private bool GetDataSub()
	{
		if (FNo >= FData.Length) 
		{
			return false;
		}

		FDataSub = FData [FNo].ToString().Split ('\t');
		FNo++;

		return true;
	}

	/// <summary>
	/// Returns cells in file order across lines, and an empty string once every line is used, so
	/// reading past the end yields zeros through GetInt. An empty line counts as one empty cell.
	/// </summary>
	public string GetStr()
	{
		if (FNoSub >= FDataSub.Length) 
		{
			if(!GetDataSub())
			{
				return string.Empty;
			}
            FNoSub = 0;
		}

		string tStr = FDataSub [FNoSub];
        FNoSub++;

		return tStr;
	}

	public int GetInt()
	{
		string tStr = GetStr ();
		if (tStr == string.Empty) {
			return 0;
		}

		// int.Parse throws on any cell that is not a whole number.
		return int.Parse (tStr);
	}

}



public class DataManager
{
    static DataManager FIns;

    /// <summary>
    /// One instance reused by every load and returned as is by GetStageData; each load overwrites
    /// every map cell.
    /// </summary>
    RStageData  FStageData = new RStageData();
    List<RStageObjData> FStageObjData = new List<RStageObjData>();

    public int[] Gold = new int[3];

    public DataManager()
    {
    }

    ///////////////////////////////////////////
    public static DataManager Ins
    {
        get{
            if(FIns == null){
                FIns = new DataManager();
            }
            return FIns;
        }
    }

    public void Init()
    {
    }

    public RStageData GetStageData()
    {
        return FStageData;
    }

    public List<RStageObjData> GetStageObjData()
    {
        return FStageObjData;
    }

    /// <summary>
    /// Cells are read row by row, y outer and x inner. The file must list MapWidth values per row
    /// for MapHeight rows, then the gold values for teams 1 and 2; Gold[0] is not set here. A value
    /// over 100 becomes a stage object and leaves 0 in the map: 105 at (4,2) adds Kind 105 at
    /// (4,2).
    /// </summary>
    public void LoadStageData(int aStageNo)
    {
        FStageObjData.Clear();
        var tMgr = new DatReadMgr();

        tMgr.ReadFile("Stage" + aStageNo);
        for (int y = 0; y < RStageData.MapHeight; y++)
        {
            for (int x = 0; x < RStageData.MapWidth; x++)
            {
                int tVal = tMgr.GetInt();
                if (tVal > 100)
                {
                    RStageObjData tData = new RStageObjData();
                    tData.Pos = new Vector2(x, y);
                    tData.Kind = tVal;
                    FStageObjData.Add(tData);
                    tVal = 0;
                }

                FStageData.Map[x, y] = tVal;
            }
        }
        Gold[1] = tMgr.GetInt();
        Gold[2] = tMgr.GetInt();

        FStageData.StageNo = aStageNo;
    }

}

public class RStageData
{
    /// <summary>
    /// Map is sized from these two values when each RStageData is built.
    /// </summary>
    public static int MapWidth = GValue.Max_MapWidth;
    public static int MapHeight = GValue.Max_MapHeight;

    public int StageNo;
    public int[,] Map = new int[MapWidth, MapHeight];
}

public class RStageObjData
{
    public Vector2 Pos;
    public int Kind;
}


public class RRateData
{
    public int No;
    public int Rate;
}

public class RNpcData
{
    public int  No;
    public string Name;
    public int    ObjNo;
    public int    Prop;
    public int    Hp;
    public int    Attack;
    public int    Defence;
    public int    Exp;
    public int    PropExp;
    public int    Money;

    public RRateData[] AttBall = new RRateData[3];

    public RRateData[] Item = new RRateData[3];

    /// <summary>
    /// Fills every slot of both arrays, so each slot holds an object after construction.
    /// </summary>
    public RNpcData(){
        for (int i = 0; i < AttBall.Length; i++)
        {
            AttBall[i] = new RRateData();
        }
        for (int i = 0; i < Item.Length; i++)
        {
            Item[i] = new RRateData();
        }
    }
}

public class RItemData
{
    public int    No;
    public string Name;
    public int    Kind;
    public int    Prop;
    public int    Value;
}

public class RPlayerLvData
{
    public int Lv;
    public int Exp;
}

public class RPlayerPropLvData
{
    public int Lv;
    public int PropExp;
}

public class RStoreData
{
    public int No;
    public int Item;
    public int Price;
}

public class RAttBallData
{
    public int No;
    public string Name;
    public int Prop;
    public string ObjName;
}
