/// <summary>
/// Holds the player-facing strings as mutable static fields, so UI code reads whichever language
/// was applied last. SetLanguage overwrites these fields in place. The save file names sit here as
/// constants.
/// </summary>
public class GStr {
    public static string[] ModeStr = {"地圖", "選擇" };
    /// <summary>
    /// Index 0 is empty so that a unit kind number from GValue, 1 for AnmKind_Gun up to 5 for
    /// AnmKind_Tank, indexes its name directly.
    /// </summary>
    public static string[] AnmNameStr = { string.Empty, "槍兵", "建築車" , "摩托戰車", "火砲戰車", "裝甲砲車" };
    /// <summary>
    /// Index 0 is empty so that the BuildKind_ numbers 1 to 5 index the building name directly.
    /// </summary>
    public static string[] BuildStr = { string.Empty, "基地", "研發中心", "火砲塔" ,  "砲塔" , "資源站"  };
    public static string GoldNotEnoughStr = string.Empty;
    /// <summary>
    /// The {0} in these format strings takes one argument through string.Format, so LvStr with 2
    /// reads "Lv.2".
    /// </summary>
    public static string LvStr = "Lv.{0}";
    public static string SelectBuildStr = "選擇建築物";
    public static string BuildingStr = "選擇建築地({0})";
    public static string BuildInfoStr = "建築中({0})";
    public static string GoodEndStr = "獲勝";
    public static string BadEndStr = "輸了";
    public static string[] Menu1Str = { "開始", "設定" , "關於" };
    public static string[] Menu2Str = { "English", "中文", "返回" };
    public static string LoadingStr = "讀取中…";
    public static string MoveStr = "移動";
    public static string StopStr = "停止";
    public static string CloseStr = "關閉";
    public static string CancelStr = "取消";
    public static string BuildBtnStr = "建築";
    public static string ResourcesStr = "資源";
    public static string ExitStr = "離開";
    public static string BackStr = "返回";
    public static string EnterStr = "確定";
    public static string StagePointStr = "提示:\n建築研發中心，研發部隊或砲塔\n\n目標:\n摧毀敵人部隊、建築物";

    public const string SavePathName = "Save";
    public const string SaveDataName = "SaveData.dat";
    /// <summary>
    /// The {0} here takes a number, so 3 gives StageData3.dat. RoleData joins SavePathName and
    /// SaveDataName to build its save path.
    /// </summary>
    public const string SaveStageDataName = "StageData{0}.dat";

  /// <summary>
  /// An argument of 0 writes the English text and 1 writes the Chinese text; any other value leaves
  /// every string unchanged. Only the entries listed are rewritten, so Menu2Str[0], Menu2Str[1] and
  /// GoldNotEnoughStr keep their values in both branches, and index 0 of the name arrays stays
  /// empty. The arrays are changed element by element rather than replaced, so any caller holding
  /// an array reference sees the new text.
  /// </summary>
  public static void SetLanguage(int aSel) {
    if (aSel == 0) {
			Menu1Str[0] = "Start";
            Menu1Str[1] = "Setting";
			Menu1Str[2] = "About";
            Menu2Str[2] = "Back";
            ModeStr[0] = "Map";
            ModeStr[1] = "Select";
			AnmNameStr[1] = "Infantry";
			AnmNameStr[2] = "Construction Vehicle";
			AnmNameStr[3] = "Motorcycle Chariot";
			AnmNameStr[4] = "Flame Tank";
			AnmNameStr[5] = "Tank";
			BuildStr[1] = "Base";
			BuildStr[2] = "R & D Center";
			BuildStr[3] = "Fire Turret";
			BuildStr[4] = "Turret";
			BuildStr[5] = "Resource station";
			SelectBuildStr = "Select a building";
			BuildingStr = "Select a building site ({0})";
			BuildInfoStr = "Building ({0})";
			GoodEndStr = "Win";
			BadEndStr = "Lost";
			LoadingStr = "Loading…";
			MoveStr = "Move";
			StopStr = "Stop";
			CloseStr = "Close";
			CancelStr = "Cancel";
			BuildBtnStr = "Build";
			ResourcesStr = "Resources";
			ExitStr = "Exit";
			BackStr = "Back";
			EnterStr = "Enter";
			StagePointStr = "Tip:\nBuilding R & D center, R & D force or turret\n\nTarget:\nDestroy enemy units, buildings";
        
        } else if (aSel == 1) {
			Menu1Str[0] = "開始";
            Menu1Str[1] = "設定";
			Menu1Str[2] = "關於";
            Menu2Str[2] = "返回";
            ModeStr[0] = "地圖";
            ModeStr[1] = "選擇";
			AnmNameStr[1] = "步兵";
			AnmNameStr[2] = "建築車";
			AnmNameStr[3] = "摩托戰車";
			AnmNameStr[4] = "火燄戰車";
			AnmNameStr[5] = "戰車";
			BuildStr[1] = "基地";
			BuildStr[2] = "研發中心";
			BuildStr[3] = "火燄砲塔";
			BuildStr[4] = "砲塔";
			BuildStr[5] = "資源站";
			SelectBuildStr = "選擇建築物";
			BuildingStr = "選擇建築地({0})";
			BuildInfoStr = "建築中({0})";
			GoodEndStr = "獲勝";
			BadEndStr = "輸了";
			LoadingStr = "讀取中…";
			MoveStr = "移動";
			StopStr = "停止";
			CloseStr = "關閉";
			CancelStr = "取消";
			BuildBtnStr = "建築";
			ResourcesStr = "資源";
			ExitStr = "離開";
			BackStr = "返回";
			EnterStr = "確定";
			StagePointStr = "提示:\n建築研發中心，研發部隊或砲塔\n\n目標:\n摧毀敵人部隊、建築物";
        }
    }
}
