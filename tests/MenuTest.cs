/*
 * Checks the main menu through a Play session on a fresh save directory, or on one reused from a
 * previous session. Covered are the first-start language prompt, the kept language, About, stage
 * select, and Escape.
 */
using System.IO;
using Xunit;

public class MenuTest
{
    [Fact]
    public void FirstStartAsksForTheLanguage()
    {
        using Play tPlay = new Play();
        // A first start shows the language choices and Back, and no fourth button.
        Assert.Equal("English", Play.Text(Play.Menu + "BtnSel1/LblSel"));
        Assert.Equal("中文", Play.Text(Play.Menu + "BtnSel2/LblSel"));
        Assert.Equal("Back", Play.Text(Play.Menu + "BtnSel3/LblSel"));
        Assert.False(Play.Shown(Play.Menu + "BtnSel4"));
    }

    [Fact]
    public void ChosenLanguageIsSavedAndKept()
    {
        string tDir;
        using (Play tPlay = new Play())
        {
            // Choosing 中文 relabels the hidden panels too and writes SaveData.dat.
            tPlay.Do("click " + Play.Menu + "BtnSel2");
            Assert.Equal("開始", Play.Text(Play.Menu + "BtnSel1/LblSel"));
            Assert.Equal("關於", Play.Text(Play.Menu + "BtnSel3/LblSel"));
            Assert.Equal("確定", Play.Text("Canvas/UI/StagePointUI/BtnExit/LblSel"));
            Assert.Equal("移動", Play.Text("Canvas/UI/WarUI/PanForce/BtnMove/Text"));
            tDir = tPlay.SaveDir;
            Assert.True(File.Exists(Path.Combine(tDir, "Save", "SaveData.dat")));
        }
        using (Play tPlay = new Play(tDir))
        {
            // Reopened, the session skips the language prompt: the main menu reads 開始 and 設定.
            Assert.Equal("開始", Play.Text(Play.Menu + "BtnSel1/LblSel"));
            Assert.Equal("設定", Play.Text(Play.Menu + "BtnSel2/LblSel"));
            Assert.Equal("確定", Play.Text("Canvas/UI/StagePointUI/BtnExit/LblSel"));
            // Setting, then Back: the language stays as it was.
            tPlay.Do("click " + Play.Menu + "BtnSel2", "click " + Play.Menu + "BtnSel3");
            Assert.Equal("開始", Play.Text(Play.Menu + "BtnSel1/LblSel"));
        }
    }

    [Fact]
    public void AboutOpensAndExits()
    {
        using Play tPlay = new Play();
        // BtnSel1 first picks English, after which BtnSel3 on the main menu is About.
        tPlay.Do("click " + Play.Menu + "BtnSel1", "click " + Play.Menu + "BtnSel3");
        Assert.True(Play.Shown("Canvas/MainUI/AboutUI"));
        Assert.False(Play.Shown("Canvas/MainUI/MainMenuUI"));
        tPlay.Do("click Canvas/MainUI/AboutUI/BtnExit");
        Assert.False(Play.Shown("Canvas/MainUI/AboutUI"));
        Assert.Equal("Start", Play.Text(Play.Menu + "BtnSel1/LblSel"));
    }

    [Fact]
    public void StageSelectShowsUnlockedStagesAndEscapeReturns()
    {
        using Play tPlay = new Play();
        // Picks English, then Start. Only stage 1 is offered.
        tPlay.Do("click " + Play.Menu + "BtnSel1", "click " + Play.Menu + "BtnSel1");
        Assert.False(Play.Shown("Canvas/MainUI/MainMenuUI"));
        Assert.True(Play.Shown(Play.Stage + "PanBtn/BtnSel1"));
        Assert.False(Play.Shown(Play.Stage + "PanBtn/BtnSel2"));
        Assert.False(Play.Shown(Play.Stage + "PanLoad"));
        // Do returns true while the host keeps running.
        Assert.True(tPlay.Do("key Escape"));
        Assert.False(Play.Shown("Canvas/MainUI/StageUI"));
        Assert.True(Play.Shown("Canvas/MainUI/MainMenuUI"));
    }

    [Fact]
    public void EscapeOnTheMainMenuEndsTheHost()
    {
        using Play tPlay = new Play();
        // Here Do returns false, and nothing is written to Out.
        Assert.False(tPlay.Do("key Escape", "show"));
        Assert.Equal(string.Empty, tPlay.Out.ToString());
    }
}
