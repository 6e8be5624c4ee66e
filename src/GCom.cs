/*
 * Static helpers for UI objects, resource loading, button wiring and save files. The resource
 * loaders build paths under fixed Resources folders, and the button helpers swap in a fresh click
 * event. The save and read helpers build a path under the app's persistent data folder and then
 * hand the work to IOHelper.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class GCom
{
    public static GameObject CloneUI(GameObject aObj)
    {
        // The clone goes under the same parent and keeps its world position. The size is copied
        // from the source's sizeDelta, taken against the same anchors, so stretched anchors give
        // the same look.
        GameObject tObj = GameObject.Instantiate(aObj);
        tObj.transform.SetParent(aObj.transform.parent);
        tObj.transform.position = aObj.transform.position;
        RectTransform tRTrans = aObj.GetComponent<RectTransform>();
        RectTransform tRTrans2 = tObj.GetComponent<RectTransform>();
        tRTrans2.sizeDelta = tRTrans.sizeDelta;
        tRTrans2.localScale = new Vector3(1, 1, 1);

        return tObj;
    }

    /// <summary>
    /// Offsets the local position by whole units and leaves z unchanged.
    /// </summary>
    public static void MoveUI(GameObject aObj, int x, int y)
    {
        Vector3 tPos = aObj.transform.localPosition;
        tPos.x += x;
        tPos.y += y;
        aObj.transform.localPosition = tPos;
    }

    /// <summary>
    /// Loads a prefab under Sprite/ and returns its SpriteRenderer's sprite, so the asset must be a
    /// GameObject with that component.
    /// </summary>
    public static Sprite LoadResSprite(string spriteName)
    {
        return Resources.Load<GameObject> ("Sprite/" + spriteName).GetComponent<SpriteRenderer>().sprite;
    }

	public static string LoadResTxt(string aName)
	{
		var tData = Resources.Load ("Txt/" + aName);
		return tData.ToString();
	}

    public static AudioClip LoadResAudio(string aName)
    {
        return Resources.Load<AudioClip> ("Audio/" + aName);
    }

    /// <summary>
    /// Audio/List is one text asset whose names are separated by '@'.
    /// </summary>
    public static string[] LoadResAudioList()
    {
        var tData = Resources.Load("Audio/List");
        string tStr = tData.ToString();
        return tStr.Split('@');
    }

    /// <summary>
    /// 设置按钮的点击事件
    /// </summary>
    /// <param name="aBtnName">挂载这个组件的标签名字</param>
    /// <param name="action">方法委托，传递过来的方法名字</param>
    public static void SetBtnOnClick(string aBtnName, UnityAction action)
    {
        Button tBtn = GameObject.Find(aBtnName).GetComponent<Button>();
        Button.ButtonClickedEvent tEv = new Button.ButtonClickedEvent();
        tEv.AddListener(action);
        // Replacing onClick with a new event drops every listener on the old one, including those
        // set in the Inspector, so only action runs.
        tBtn.onClick = tEv;
    }

    public static void SetBtnOnClick(Button Btn, UnityAction action)
    {
        Button.ButtonClickedEvent tEv = new Button.ButtonClickedEvent();
        tEv.AddListener(action);
        Btn.onClick = tEv;
    }

    public static Button SetBtnOnClick(GameObject Pan, string aBtnName, UnityAction action)
    {
        // aBtnName is a child path under Pan.
        Button tBtn = Pan.transform.Find(aBtnName).GetComponent<Button>();
        SetBtnOnClick(tBtn, action);
        return tBtn;
    }

    ///////////////////////////////////////////
    public static void SaveData(string aPath, string aSaveDataName, object aObj)
    {
        string path = Application.persistentDataPath + "/" + aPath;
        IOHelper.CreateDirectory(path);

        string FilePath = path + "/" + aSaveDataName;

        IOHelper.SetData(FilePath, aObj);

    }

    public static object ReadData(string aPath, string aSaveDataName, System.Type pType)
    {
        string path = Application.persistentDataPath + "/" + aPath;
        // The folder is created even when only reading; the method returns null when the file does
        // not exist.
        IOHelper.CreateDirectory(path);

        string FilePath = path + "/" + aSaveDataName;
        if (IOHelper.IsFileExists(FilePath))
        {
            return IOHelper.GetData(FilePath, pType);
        }
        return null;
    }

}
