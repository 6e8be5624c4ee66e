/*
 * Holds one building's state: construction, selling, research, upgrades, a production queue and
 * its two images. It also picks the building's picture from a facing direction and an attack
 * frame. The Attacking, AttPicNo and SetDirect setters all redraw through SetPic, and IsBuilding
 * fades the picture while construction runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuildData : UnitData
{
	//建造
    private bool FIsBuilding;
    public float BuildRate;
	public int BuildKind;
    public bool IsSeling;//是否在出售
    public int BuildAddHP;
	//研究
    public bool IsRDing;
    public float RDRate;
    public int RDKind;
    public int RDIdx;
    public int RDBtnIdx;
    //升级
    public int Lv;
    public bool IsUping;
	//生成
	public float StartProduceTime;
	public List<int> ProduceList = new List<int>();
    //Img
    public RawImage ImgFlag;       //队伍编号
    public RawImage ImgPic;

    //其他信息       
	public int ResBuildNo;
	//x=1 建筑 x=2 防御 x=3 金矿               y=编号
	
    #region refdata
    private bool FAttacking;			
	private int FAttPicNo;				//攻击图片编号，0-2
	private int FDirectNo = 1;          //方向编号 0-3
    /// <summary>
    /// 是否攻击状态
    /// </summary>
    public bool Attacking
    {
        get
        {
            return FAttacking;
        }
        set
        {
            // Entering or leaving attack resets the frame to 0, so each attack starts from its
            // first picture.
            FAttacking = value;
            FAttPicNo = 0;
            SetPic();
        }
    }
    /// <summary>
    /// 攻击状态的图片编号
    /// </summary>
    public int AttPicNo
    {
        get
        {
            return FAttPicNo;
        }
        set
        {
            FAttPicNo = value;
            SetPic();
        }
    }
    /// <summary>
    /// 建筑中
    /// </summary>
    public bool IsBuilding
    {
        get
        {
            return FIsBuilding;
        }

        // ImgPic must be assigned first. Construction shows the picture at half alpha, and
        // finishing returns it to full opacity.
        set
        {
            FIsBuilding = value;
            if (!FIsBuilding)
            {
                ImgPic.color = new Color(1, 1, 1, 1);
            }
            else
            {
                ImgPic.color = new Color(1, 1, 1, 0.5f);
            }
        }
    }
    #endregion refdata

    /// <summary>
    /// The timer starts only when the queue goes from empty to one entry; later entries wait their
    /// turn.
    /// </summary>
    public void AddProduce(int aNo)
    {
        ProduceList.Add(aNo);
        if (ProduceList.Count == 1)
        {
            StartProduceTime = Time.time;
        }
    }

    
    public void SetDirect(Vector3 dtPos)
    {
        //根据dtPos 计算方向更新方向编号，再更新图片
        int tNo = 0;
        // The sign of each axis picks one of four directions: y<=0 gives 1 for x<=0 and 0 for x>0,
        // and y>0 gives 2 and 3. For example, (3,-2) gives 0.
        if (dtPos.y <= 0)  //左右的识别边界
        {
            if (dtPos.x <= 0)
            {
                tNo = 1;
            }
            else
            {
                tNo = 0;
            }
        }
        else
        {
            if (dtPos.x <= 0)
            {
                tNo = 2;
            }
            else
            {
                tNo = 3;
            }
        }

        FDirectNo = tNo;
        SetPic();
    }

    /// <summary>
    /// The picture index is direction*3, plus frame+1 while attacking; direction 2 attacking on
    /// frame 1 gives 8. If no texture comes back, the current picture is kept.
    /// </summary>
    public void SetPic()
    {
        int tPicNo = FDirectNo * 3;
        if (FAttacking)
        {
            tPicNo += FAttPicNo + 1;
        }

        Texture tTex = ResManager.Ins.GetBuildImg(ResBuildNo, tPicNo);
        if (tTex != null)
        {
            ImgPic.texture = tTex;
        }
    }
}
