/*
 * A lazily created singleton that loads textures and prefabs from Resources and hands them out by
 * number. Init must run before the getters. It loads the flag textures, the blood prefab, the unit
 * and building frame tables per kind, and the explosion prefabs per team. LoadSceneRes swaps scene
 * prefabs, destroying the previous instance and unloading unused assets first. The other Load
 * methods only add a folder prefix to Resources.Load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResManager {


	private static ResManager FIns = null;
	public static ResManager Ins {
		get {
			if (FIns == null) {
				FIns = new ResManager();
			}
			return ResManager.FIns;
		}
    }

    /// <summary>
    /// Three flag textures indexed by team number; GoldMineMgr asks for 1 or 2.
    /// </summary>
    public Texture[] FImgFlag = new Texture[3];
    private UnityEngine.Object FObjImgFlag;

    private const int Max_ObjImgAnm = 20;
    private const int Max_ImgAnmNum = 20;
    /// <summary>
    /// Rows are kind numbers and columns are frame numbers. A prefab that fails to load leaves its
    /// row null.
    /// </summary>
    private UnityEngine.Object[] FObjImgAnm = new UnityEngine.Object[Max_ObjImgAnm];
    private Texture[,] FImgAnm = new Texture[Max_ObjImgAnm, Max_ImgAnmNum];

    private const int Max_ObjImgBuild = 20;
    private const int Max_ImgBuildNum = 12;
    private UnityEngine.Object[] FObjImgBuild = new UnityEngine.Object[Max_ObjImgBuild];
    private Texture[,] FImgBuild = new Texture[Max_ObjImgBuild, Max_ImgBuildNum];

	private UnityEngine.Object[] FExplodeAnm = new UnityEngine.Object[10];
    private UnityEngine.Object[] FExplodeBuild = new UnityEngine.Object[10];

    private GameObject FInsSceneObj;
    private UnityEngine.Object FResSceneObj;
    private UnityEngine.Object FBloodObj;

    public void Init() {
        // ObjImgFlag must load as a GameObject with a MultObject of at least three entries, or the
        // cast or the indexing below throws.
        FObjImgFlag = LoadObj("ObjImgFlag");
        MultObject tMultObject = ((GameObject)FObjImgFlag).GetComponent<MultObject>();
        for (int i=0; i< FImgFlag.Length; i++) {
            FImgFlag[i] = ((Texture)tMultObject.Obj[i]);
        }

        FBloodObj = LoadObj("BloodObj");

        // Unit sets start at index 1, so ObjImgAnm0 is never requested, while building sets start
        // at 0. Each MultObject must hold at most 20 unit frames or 12 building frames to fit its
        // row.
        for (int i=1; i< Max_ObjImgAnm; i++) {
            FObjImgAnm[i] = LoadObj("ObjImgAnm" + i);
            if ((FObjImgAnm[i]) != null) {
                MultObject tObjImgAnm = ((GameObject)FObjImgAnm[i]).GetComponent<MultObject>();
                for (int j=0; j< tObjImgAnm.Obj.Length; j++) {
                    FImgAnm[i, j] = ((Texture)tObjImgAnm.Obj[j]);
                }
            }
        }
        for (int i=0; i< Max_ObjImgBuild; i++) {
            FObjImgBuild[i] = LoadObj("ObjImgBuild" + i);
            if ((FObjImgBuild[i]) != null) {
                MultObject tObjImgBuild = ((GameObject)FObjImgBuild[i]).GetComponent<MultObject>();
                for (int j=0; j< tObjImgBuild.Obj.Length; j++) {
                    FImgBuild[i, j] = ((Texture)tObjImgBuild.Obj[j]);
                }
            }
        }
		// Explosion prefabs fill slots 0 to 9, which are later indexed by team number.
		for (int i=0; i< FExplodeAnm.Length; i++) {
			FExplodeAnm[i] = LoadObj("Explode_Anm" + i);
			FExplodeBuild[i] = LoadObj("Explode_Build" + i);
		}
    }

	public Texture GetImgFlag(int aNo) {
		return FImgFlag[aNo];
	}

    /// <summary>
    /// Only the scene instance is destroyed. Dropping the prefab reference lets UnloadUnusedAssets
    /// release it.
    /// </summary>
    private void ClearSceneObj()    {
        if (FInsSceneObj != null)        {
            UnityEngine.MonoBehaviour.Destroy(FInsSceneObj);
            FInsSceneObj = null;
        }
        if (FResSceneObj != null)        {
            FResSceneObj = null;
        }
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// Loads SceneObj/SceneObj{aNo}, so 2 gives SceneObj/SceneObj2. It then instantiates the prefab
	/// and renames the clone to the prefab's name, dropping Unity's "(Clone)" suffix.
	/// </summary>
	public GameObject LoadSceneRes(int aNo) {
        ClearSceneObj();
		FResSceneObj = Resources.Load("SceneObj/SceneObj" + aNo);
        FInsSceneObj = UnityEngine.Object.Instantiate(FResSceneObj as GameObject);
        FInsSceneObj.name = FResSceneObj.name;
        return FInsSceneObj;
	}
	public UnityEngine.Object LoadEnemyRes(int aNo) {
        return Resources.Load("Enemy/Enemy" + aNo);
	}
	public UnityEngine.Object LoadHitByRes(int aNo) {
        return Resources.Load("Attack/HitBy" + aNo);
	}
	public UnityEngine.Object LoadAttBallRes(int aNo) {
        return Resources.Load("Attack/AttBall" + aNo);
	}
	public UnityEngine.Object LoadObj(string aStr) {
        return Resources.Load("Obj/" + aStr);
	}
	public UnityEngine.Object LoadLandRes(string aStr) {
        return Resources.Load("Land/" + aStr);
    }

    
    public UnityEngine.Object LoadRes(string aStr)    {
        return Resources.Load(aStr);
    }
	/// <summary>
	/// Each call instantiates a new copy of the blood prefab.
	/// </summary>
	public GameObject GetBloodGObj() {
        return (GameObject)UnityEngine.Object.Instantiate(FBloodObj);
	}
    /// <summary>
    /// Returns null for any kind or frame that had no asset.
    /// </summary>
    public Texture GetAnmImg(int aAnmNo, int aAnmPicNo) {
        return FImgAnm[aAnmNo, aAnmPicNo];
    }

    public Texture GetBuildImg(int aBuildNo, int aBuildPicNo) {
        return FImgBuild[aBuildNo, aBuildPicNo];
    }

    /// <summary>
    /// Returns without doing anything when the team has no explosion prefab. Otherwise it places a
    /// new clone under tObj's parent, at tObj's local position, with unit scale. DoShowExplodeBuild
    /// does the same with the building set.
    /// </summary>
    public void DoShowExplodeAnm(int tTeamNo, GameObject tObj) {
        if (FExplodeAnm[tTeamNo] == null) return;
        GameObject tExplodeAnmGObj = (GameObject)GameObject.Instantiate(FExplodeAnm[tTeamNo]);
        tExplodeAnmGObj.transform.parent = tObj.transform.parent;
        tExplodeAnmGObj.transform.localPosition = tObj.transform.localPosition;
        tExplodeAnmGObj.transform.localScale = new Vector3(1, 1, 1);
    }

    public void DoShowExplodeBuild(int tTeamNo, GameObject tObj) {
        if (FExplodeBuild[tTeamNo] == null) return;
        GameObject tExplodeAnmGObj = (GameObject)GameObject.Instantiate(FExplodeBuild[tTeamNo]);
        tExplodeAnmGObj.transform.parent = tObj.transform.parent;
        tExplodeAnmGObj.transform.localPosition = tObj.transform.localPosition;
        tExplodeAnmGObj.transform.localScale = new Vector3(1, 1, 1);
    }
}
