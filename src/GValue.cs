/*
 * Shared game numbers kept as public static fields: modes, unit and building kind numbers, team
 * numbers, sizes, costs, level caps and menu states. They are not const, so they can change at run
 * time. GoldMineMgr, for example, reads BuildKind_GoldMine, Team_Enemy and Max_BuildLv from here.
 */
using UnityEngine;

public class GValue {
	public static int CMode_Map = 0;
	public static int CMode_Select = 1;
	public static int CMode_Building = 2;
	public static int GridMode_Anm = 1;
	public static int GridMode_Build = 2;
	public static int AnmKind_Gun =1;
	public static int AnmKind_Build = 2;
	public static int AnmKind_GunCar = 3;
	public static int AnmKind_FireCar = 4;
	public static int AnmKind_Tank = 5;

	/// <summary>
	/// These arrays are indexed by kind number, with slot 0 as a placeholder for kind 0.
	/// </summary>
	public static int[] Build_Width = { 0, 250, 250, 250, 250, 250 };
	public static int[] Build_Height = { 0, 300, 300, 300, 300, 300 };
	public static int Anm_Width = 100;
	public static int Anm_Height = 50;
	/// <summary>
	/// A grid cell is half a unit in each direction: 100/2 = 50 wide and 50/2 = 25 high.
	/// </summary>
	public static int Grid_Width = Anm_Width/2;
	public static int Grid_Height = Anm_Height/2;
	public static int[] AnmCost = { 0, 100, 150, 300, 400, 1000 };
	/// <summary>
	/// There are six rows, one per kind index, and row 0 is all zeros. The three columns match
	/// Max_RDLv of 3.
	/// </summary>
	public static int[,] RDCost = new int[,] { { 0, 0, 0 }, { 500, 5000, 10000 }, { 550, 6500, 12000 }, { 1000, 7000, 20000 }, { 1000, 8000, 10000 }, { 1000, 9000, 11000 } };
	public static int[] BuildCost = { 0, 3000, 600 ,2000 ,2000 };
	public static int[] GoldMineUpCost = { 0, 1000, 5000 ,10000  };
	public static int[] RDKind = { 0, 1, 1, 1, 2, 2 };
	public static int[] RDKindIdx = { 0, 3, 4, 5, 3, 4 };

	/// <summary>
	/// The map is 4000 by 2000 units.
	/// </summary>
	public static int Map_W = 4000;
	public static int Map_H = 2000;
	public static int Map_MaxH = 950;

	public static int WarState_None = 0;
	public static int WarState_Force = 1;
	public static int WarState_BaseBuild = 2;
	public static int WarState_BuildInfo = 3;
	public static int WarState_RDCenter = 4;
	public static int WarState_BuildID = 5;
	public static int WarState_GoldMine = 6;


	public static int Team_My = 1;
	public static int Team_Enemy = 2;

	public static int Max_RDLv = 3;
	public static int BuildKind_BaseBuild = 1;
	public static int BuildKind_RDCenter = 2;
	public static int BuildKind_FireTurret = 3;
	public static int BuildKind_Turret = 4;
	public static int BuildKind_GoldMine = 5;

	public static int Max_BuildLv = 3;

	public static int Max_TeamBuildID = 4;
	public static float Max_ProduceTime = 2f;

	public static int Max_MapWidth = 40;
    public static int Max_MapHeight = 40;

	public static int MState_MainMenuUI = 1;
	public static int MState_StageUI = 2;
	public static int MState_Battle = 3;
	public static int MState_About = 4;


}
