/*
 * Checks four parts of the game against xUnit facts. The facts are key reporting through
 * KeyManager, saving and reading RoleData and other data files, the resource and UI helpers in
 * GCom and ResManager, and the elemental damage rule in RFightData. Most facts start the game
 * through Play, which drops the singletons and points the save folder at a new temporary
 * directory. The save fact skips Play and sets Application.persistentDataPath itself.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Keys, saving, resource and UI helpers, and the elemental damage rule.</summary>
public class PartsTest
{
    /// <summary>Notes, each frame after KeyManager's own Update, what it reports.</summary>
    private class KeyRecorder : MonoBehaviour
    {
        /// <summary>
        /// Each name reported is appended in the order the checks below run, so one frame can add
        /// several entries.
        /// </summary>
        public List<string> Seen = new List<string>();

        void Update()
        {
            if (KeyManager.IsUpPress()) Seen.Add("Up");
            if (KeyManager.IsDownPress()) Seen.Add("Down");
            if (KeyManager.IsLeftPress()) Seen.Add("Left");
            if (KeyManager.IsRightPress()) Seen.Add("Right");
            if (KeyManager.IsAPress()) Seen.Add("A");
            if (KeyManager.IsCPress()) Seen.Add("C");
            if (KeyManager.Ins.KeyDownValue > 0) Seen.Add(KeyManager.Ins.KeyDownValue.ToString());
        }
    }

    /// <summary>
    /// Each Do line is one key press; the recorder keeps what KeyManager reports for it.
    /// </summary>
    [Fact]
    public void KeyManagerReportsArrowsAndBoundKeys()
    {
        using Play tPlay = new Play();
        KeyRecorder tRec = new GameObject("KeyRecorder").AddComponent<KeyRecorder>();
        tPlay.Do("key UpArrow", "key LeftArrow", "key RightArrow", "key DownArrow", "key 353", "key 351", "key Space");
        // Space adds nothing here, 353 comes out as A and 351 as C, and the arrows keep their
        // press order.
        Assert.Equal(new[] { "Up", "Left", "Right", "Down", "A", "C" }, tRec.Seen);

        // The key held now is reported only while IsFindAllKey is on.
        KeyManager.Ins.IsFindAllKey = true;
        tRec.Seen.Clear();
        tPlay.Do("key Space", "key 353");
        // The Space press now adds only its held value; 353 adds A and then its value, following
        // the check order in Update.
        Assert.Equal(new[] { "32", "A", "353" }, tRec.Seen);
    }

    [Fact]
    public void SavesReadBackUnlessTheCheckCodeWasChanged()
    {
        // A new empty folder means no save left by another run can be read back.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        RoleData.Ins.StageNo = 4;
        RoleData.Ins.Language = 1;
        RoleData.Ins.IsSave = true;
        RoleData.Ins.Save();
        // Changing StageNo before Read shows that the 4 read back comes from the file.
        RoleData.Ins.StageNo = 1;
        RoleData.Ins.Read();
        Assert.Equal(4, RoleData.Ins.StageNo);
        Assert.Equal(1, RoleData.Ins.Language);

        string tFile = Path.Combine(Application.persistentDataPath, "Save", "SaveData.dat");
        // Both the stage number and the stored check code are edited in the saved text. The
        // assertion after Read shows the edited file is not taken and StageNo stays 4.
        File.WriteAllText(tFile, File.ReadAllText(tFile).Replace("\"StageNo\":4", "\"StageNo\":9").Replace("\"CheckCode\":18678954", "\"CheckCode\":18678955"));
        RoleData.Ins.Read();
        Assert.Equal(4, RoleData.Ins.StageNo);

        GCom.SaveData("Img", "Pic.dat", new SaveImgData { Data = new byte[] { 1, 2, 3 } });
        Assert.Equal(new byte[] { 1, 2, 3 }, ((SaveImgData)GCom.ReadData("Img", "Pic.dat", typeof(SaveImgData))).Data);
        // A file that does not exist reads back as null.
        Assert.Null(GCom.ReadData("Img", "None.dat", typeof(SaveImgData)));
    }

    [Fact]
    public void ResourceAndUIHelpers()
    {
        using Play tPlay = new Play();
        // The text resource is returned with its line break kept.
        Assert.Equal("Hello\nworld", GCom.LoadResTxt("Hello"));
        Assert.Equal(new[] { "Shot", "Boom", "Win" }, GCom.LoadResAudioList());

        GameObject tBtn = GameObject.Find("Canvas/MainUI/MainMenuUI/BtnSel1");
        tBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 60);
        // The copy gets the original's parent, world position and size, and its LblSel child text.
        GameObject tCopy = GCom.CloneUI(tBtn);
        Assert.Same(tBtn.transform.parent, tCopy.transform.parent);
        Assert.Equal(tBtn.transform.position, tCopy.transform.position);
        Assert.Equal(new Vector2(200, 60), tCopy.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("English", tCopy.transform.Find("LblSel").GetComponent<UnityEngine.UI.Text>().text);
        GCom.MoveUI(tCopy, 30, -20);
        // MoveUI shifts the local position by the given x and y.
        Assert.Equal(tBtn.transform.localPosition + new Vector3(30, -20, 0), tCopy.transform.localPosition);

        Assert.NotNull(ResManager.Ins.GetAnmImg(11, 11));
        Assert.NotNull(ResManager.Ins.GetBuildImg(5, 0));
        // Index pairs with no image give null rather than failing.
        Assert.Null(ResManager.Ins.GetAnmImg(6, 0));
        Assert.NotNull(ResManager.Ins.LoadLandRes("Land1"));
        BloodEffect tBlood = ResManager.Ins.GetBloodGObj().GetComponent<BloodEffect>();
        Assert.Equal("BloodMax", tBlood.BloodMax.name);
        // GetBloodGObj hands out its own BloodMax object, distinct from one made by a fresh
        // LoadObj.
        Assert.NotSame(((GameObject)ResManager.Ins.LoadObj("BloodObj")).GetComponent<BloodEffect>().BloodMax, tBlood.BloodMax);
    }

    [Fact]
    public void ElementalDamageRule()
    {
        RFightData tFire = new RFightData { Prop = 1, Hp = 100, Defence = 4 };
        RFightData tAtt = new RFightData { Attack = 10 };
        // Earth (2) on fire: doubled, defence halved.
        Assert.Equal(18, tFire.BeAttack(2, tAtt));
        Assert.Equal(82, tFire.Hp);
        // Fire on earth: halved.
        RFightData tEarth = new RFightData { Prop = 2, Hp = 100, Defence = 4 };
        // 10 halved is 5, minus 4 gives 1; with Attack 20 it is 10 minus 4, which gives 6.
        Assert.Equal(1, tEarth.BeAttack(1, tAtt));
        Assert.Equal(6, tEarth.BeAttack(1, new RFightData { Attack = 20 }));
        // Fire on water wraps round to an advantage; same on same is plain.
        Assert.Equal(18, new RFightData { Prop = 3, Hp = 100, Defence = 4 }.BeAttack(1, tAtt));
        Assert.Equal(6, tFire.BeAttack(1, tAtt));
        Assert.True(RFightData.IsPropHit(1, 3));
        // IsPropHit works one way only: fire over water holds, water over fire does not.
        Assert.False(RFightData.IsPropHit(3, 1));
        // At least 1, and Hp stops at 0.
        RFightData tWeak = new RFightData { Prop = 1, Hp = 5, Defence = 50 };
        Assert.Equal(1, tWeak.BeAttack(1, tAtt));
        Assert.Equal(4, tWeak.Hp);
        // 100 minus 50 gives 50 returned, although only 4 Hp was left.
        Assert.Equal(50, tWeak.BeAttack(1, new RFightData { Attack = 100 }));
        Assert.Equal(0, tWeak.Hp);
    }
}
