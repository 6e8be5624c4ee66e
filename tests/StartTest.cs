using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTest
{
    [Fact]
    public void FirstFrameShowsTheLanguageMenu()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        GameObject tCam = new GameObject("Main Camera");
        tCam.AddComponent<Camera>();
        tCam.AddComponent<Main>();
        Engine.RunFrame();

        string tMenu = "Canvas/MainUI/MainMenuUI/";
        Assert.Equal("English", Engine.FindExisting(tMenu + "BtnSel1/LblSel").GetComponent<Text>().text);
        Assert.Equal("中文", Engine.FindExisting(tMenu + "BtnSel2/LblSel").GetComponent<Text>().text);
        Assert.Equal("Back", Engine.FindExisting(tMenu + "BtnSel3/LblSel").GetComponent<Text>().text);
        Assert.False(Engine.FindExisting(tMenu + "BtnSel4").activeSelf);
    }
}
