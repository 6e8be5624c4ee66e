/*
 * Holds the shared message sink that the build, research and mine panels call with notices such as
 * lack of gold.
 */
using UnityEngine;
using UnityEngine.UI;

/*
MsgUI

*/
public class MsgUI
{
    //共有インスタンス
    static private MsgUI FIns;
    static public MsgUI Ins
    {
        get
        {
            if (FIns == null)
            {
                FIns = new MsgUI();
            }
            return FIns;
        }
    }

    //メッセージ追加
    public void AddMsg(string aStr)
    {
    }

}
