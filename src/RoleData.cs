/*
 * A lazily created singleton holding the stage number and language, saved through IOHelper to
 * Save/SaveData.dat under Application.persistentDataPath. Read replaces the singleton with the
 * loaded object only if the file exists, loads as non-null and passes ChkCheckCode. Otherwise the
 * current instance stays.
 */
using System.IO;
using UnityEngine;

public class RoleData {
    private static RoleData FIns;
    public static RoleData Ins {
        get {
            if (FIns == null) {
                FIns = new RoleData();
            }
            return RoleData.FIns;
        }
    }

    /// <summary>
    /// Sets StageNo on the current instance only; after Read, Ins may point to a different object.
    /// </summary>
    public void Init() {
        StageNo = 1;
    }

    public int StageNo;
    public int Language;

    public void Save() {
        SaveCheckCode();
        string path = Application.persistentDataPath + "/" + GStr.SavePathName;
        IOHelper.CreateDirectory(path);
        string mypath = path + "/" + GStr.SaveDataName;
        IOHelper.SetData(mypath, this);
    }

    public void Read() {
        string path = Application.persistentDataPath + "/" + GStr.SavePathName;
        IOHelper.CreateDirectory(path);
        string mypath = path + "/" + GStr.SaveDataName;

        if (IOHelper.IsFileExists(mypath)) {
            RoleData msg = (RoleData)IOHelper.GetData(mypath, typeof(RoleData));
            if (msg != null) {
                if (msg.ChkCheckCode()) FIns = msg;
            }
        }
    }

    public bool IsSave;
    public int CheckCode = 18678954;
    public int SaveTick = 18678954;
    /// <summary>
    /// ChkCheckCode compares CheckCode with this value, which is SaveTick. Both start at 18678954
    /// and SaveCheckCode changes neither, so a loaded file passes when its two fields match.
    /// </summary>
    public long GetCheckCode() {
        long tValue = 0;
        tValue = SaveTick;
        return tValue;
    }

    public bool ChkCheckCode() {
        long tValue = GetCheckCode();
        if (this.CheckCode != tValue) return false;
        return true;
    }

    void SaveCheckCode()   {
    }
}
