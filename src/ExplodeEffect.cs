/*
 * Frame-by-frame explosion. It registers with ObjSortMgr on Start and shows the next texture from
 * ObjExplode roughly every 0.08 seconds. After the last frame it removes itself from ObjSortMgr
 * and destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplodeEffect : MonoBehaviour 
{
	public RawImage ImgExplode;
	public Object[] ObjExplode;
	private float FUpdateTime;
	private int FPlayNo = 0;


	void Start () 
	{
		ObjSortMgr.Ins.AddObj(this.gameObject);
		FUpdateTime = Time.time;
		SetPlayNo(0);
	}

	void Update () 
	{
		if(Mathf.Abs(Time.time - FUpdateTime) < 0.08f)
		{
			return;
		}
		if(!SetPlayNo(FPlayNo + 1))
		{
			ObjSortMgr.Ins.DelObj(this.gameObject);
			Destroy(this.gameObject);
		}
		FUpdateTime = Time.time;
	}

	void FixedUpdate () 
	{
		
	}

	private bool SetPlayNo(int aNo)
	{
		// Returning false past the last frame is what ends the effect in Update.
		if(aNo >= ObjExplode.Length)
		{
			return false;
		}
		FPlayNo = aNo;

		ImgExplode.texture = (Texture)ObjExplode[aNo];

		return true;
	}

}
