/*
 * Builds the battle background by copying land tile pixels into one point-filtered texture, and
 * handles scrolling the scene. Init loads land prefabs 1 to 99, keeps each one's texture by number
 * and creates the Map_W by Map_H background texture; it must run before LoadLand or DrawLand.
 * LoadLand is a coroutine. It reads the stage data, registers blocked cells with Battle and draws
 * each cell as an isometric tile, choosing edge variants from neighbouring grass. It then scatters
 * tile 3 over open grass and reports progress through LoadLandRate. Loading the same stage again
 * skips drawing and only re-registers blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneMgr {

	static private SceneMgr FIns;
	static public SceneMgr Ins
	{
		get
		{
			if(FIns == null)
			{
				FIns = new SceneMgr();
			}
			return FIns;
		}
	}

	private Vector2 GridSize = new Vector2(GValue.Grid_Width, GValue.Grid_Height);

	private GameObject PanRes;
	/// <summary>
	/// Indexed by land number; slot 0 and any number without a resource stay null, so DrawLand must
	/// only get numbers that loaded.
	/// </summary>
	private Object[] ResLand = new Object[100];
	private GameObject[] ResLandObj = new GameObject[100];
	private Texture2D[] ResLandTex = new Texture2D[100];

	private RawImage ImgBG;
	private Texture2D FTexBG;
	private Vector2 FBGSize;
	private GameObject SceneObj;

	private RStageData FStageMap;
	public float LoadLandRate = 0f;
	private int FStageNo = 0;

	public void Init()
	{
		PanRes = new GameObject();
		PanRes.name = "Res";
		for(int i = 1; i < ResLand.Length; i++)
		{			
			ResLand[i] = ResManager.Ins.LoadRes("Land/Land" + i);
			if (ResLand[i] != null)
			{
				ResLandObj[i] = (GameObject)Object.Instantiate(ResLand[i]);
				ResLandObj[i].transform.SetParent(PanRes.transform);
				// Only the texture on the prefab's Image child is used for drawing; the instances
				// are parked under the Res object.
				ResLandTex[i] = (Texture2D)(ResLandObj[i].transform.Find("Image").GetComponent<RawImage>()).mainTexture;
			}
		}

		SceneObj = GameObject.Find("Canvas/Scene");

		ImgBG = GameObject.Find ("Canvas/Scene/Land/ImgBG").GetComponent<RawImage>();
		RectTransform aTrans = ImgBG.GetComponent<RectTransform>();
		Vector2 aSize = aTrans.sizeDelta;

		// FBGSize is the on-screen image size, used by DrawLand to centre the isometric grid
		// horizontally.
		Texture2D aTex = new Texture2D(GValue.Map_W, GValue.Map_H, TextureFormat.ARGB32, false);
		FBGSize = aSize;
		aTex.filterMode = FilterMode.Point;
		ImgBG.texture = aTex;
		FTexBG = aTex;

		ImgBG.texture.filterMode = FilterMode.Point;
	}

	/// <summary>
	/// Copies tile aNo into the background. Mode 1 places cell (tx, ty) on an isometric grid
	/// centred horizontally, mode 2 on a plain rectangular grid, and mode 3 like mode 1 but raised
	/// by one grid height. Pixels outside the texture or not fully opaque are skipped, so earlier
	/// tiles show through transparent parts. Nothing is visible until Apply.
	/// </summary>
	public void DrawLand (int aNo, int tx, int ty, int aMode)
	{
		Texture2D aLand = (ResLandTex[aNo]);

		float aSpX = GridSize.x;
		float aSpY = GridSize.y;
		int aPutX = 0;
		int aPutY = 0;

		if(aMode == 1)
		{
			// Texture y grows upward, so cell (0,0) sits at the top. Grid 64x32, tile 128 wide,
			// image 2048 wide, cell (2,1): x = -64 + 1024 + 64 = 1024, y = height - tileHeight -
			// 96.
			aPutX = (int)(-aLand.width/2 + FBGSize.x/2f + tx * aSpX - ty * aSpX);
			aPutY = (int)(FTexBG.height-aLand.height - tx * aSpY - ty * aSpY);
		}
		else if(aMode == 2)
		{
			aPutX = tx * aLand.width;
			aPutY = FTexBG.height-aLand.height - ty * aLand.height;		
		}
		else if(aMode == 3)
		{
			aPutX = (int)(-aLand.width + aLand.width/2 + FBGSize.x/2f + tx * aSpX - ty * aSpX);
			aPutY = (int)(FTexBG.height-aLand.height - tx * aSpY - ty * aSpY + GridSize.y);
		}
		for (int j = 0; j < aLand.height; j++)
		{
			for (int i = 0; i < aLand.width; i++)
			{						
				int aRealX = aPutX + i;
				int aRealY = aPutY + j;
				if(aRealX < 0 || aRealY < 0 || aRealX >= FTexBG.width || aRealY >= FTexBG.height)
				{
					continue;
				}
				Color aColor = aLand.GetPixel(i, j);
				if(aColor.a < 1f)
				{
					continue;
				}
				FTexBG.SetPixel(aRealX, aRealY, aColor);
			}
		}
	}

	public IEnumerator LoadLand()
	{
		float aRateSum = GValue.Max_MapHeight * GValue.Max_MapWidth;
		float aRateNo = 0;
		FStageMap = DataManager.Ins.GetStageData();
		RStageData aStage = FStageMap;
		// Same stage as the last draw: the texture already holds it, so only blocked cells are
		// registered and progress jumps to 0.99.
		if(FStageNo == FStageMap.StageNo)
		{
			for (int y = 0; y < GValue.Max_MapHeight; y++)
			{		
				for (int x = 0; x < GValue.Max_MapWidth; x++)
				{		
					// Map value 1 (tile number 2) is a blocked cell, registered with Battle in
					// both paths.
					int aNo = aStage.Map[x, y] + 1;				
					if(aNo == 2)
					{
						Battle.Ins.AddGridBlock(x, y);
					}
				}
			}
			LoadLandRate = 0.99f;
			yield return null;
			yield break;
		}
		FStageNo = FStageMap.StageNo;

		// The whole texture is first filled with flat grey, which shows wherever no opaque tile
		// pixel lands.
		Color aBGColor = new Color(0x9b/(float)0xff, 0x9b/(float)0xff, 0x9b/(float)0xff);
		for (int i = 0; i < FTexBG.width; i++)
		{
			for (int j = 0; j < FTexBG.height; j++)
			{
				FTexBG.SetPixel(i, j, aBGColor);
			}
		}

		for (int y = 0; y < GValue.Max_MapHeight; y++)
		{		
			for (int x = 0; x < GValue.Max_MapWidth; x++)
			{		
				int aNo = aStage.Map[x, y] + 1;				
				int aLandNo = GetLandTexNo(x, y);
				DrawLand(aLandNo, x, y, 1);
				if(aNo == 2)
				{
					Battle.Ins.AddGridBlock(x, y);
				}
				aRateNo++;
				LoadLandRate = aRateNo/aRateSum;
				// Yields after every cell, so drawing spreads over frames and LoadLandRate climbs
				// from 1/(W*H) to 1.
				yield return null;
			}
		}

		#region "有毒的障碍"
		// Walks the anti-diagonals x + y = sn, each from the lowest x upward. For example, sn = 2
		// visits (0,2), (1,1), (2,0).
		int sx = 0;
		int sy = 0;
		int sn = 0;
		while(true)
		{
			int tx = sx;
			int ty = sy;
			int aLandNo = GetLandTexNo(tx, ty);
			// Only every fourth diagonal is eligible. The cell and the six listed neighbours must
			// all resolve to tile 1, which is grass (map value 0), and off-map neighbours return
			// -1, so edge cells never qualify.
			if (sn%4 == 0 && aLandNo == 1 &&
				GetLandTexNo(tx, ty-1) == 1 &&
				GetLandTexNo(tx-1, ty-1) == 1 &&
				GetLandTexNo(tx-1, ty) == 1 &&
				GetLandTexNo(tx+1, ty) == 1 &&
				GetLandTexNo(tx, ty+1) == 1 &&
				GetLandTexNo(tx+1, ty+1) == 1
				)
			{			
				DrawLand(3, tx, ty, 3);
				// Marking the cell 3 stops it counting as grass, so cells next to it on later
				// diagonals no longer qualify.
				FStageMap.Map[tx, ty] = 3;
			}

			// Ends a diagonal when y reaches 0 in the first half or x reaches the last index in
			// the second. The next one starts one step further on, and the loop stops once sn
			// reaches 2 * Max_MapHeight.
			if(sn < GValue.Max_MapHeight && sy <= 0 || sn >= GValue.Max_MapHeight && sx >= GValue.Max_MapHeight-1)
			{
				sn++;
				if(sn < GValue.Max_MapHeight)
				{
					sy = sx + 1;
					sx = 0;
				}
				else
				{
					if(sn >= GValue.Max_MapHeight*2)
					{
						break;
					}
					sx = sn - GValue.Max_MapHeight + 1;
					sy = GValue.Max_MapHeight -1;
				}
			}
			else
			{
				sy--;
				sx++;
			}
		}
		#endregion

		// Apply uploads the SetPixel changes; none of the drawing above appears until this runs.
		FTexBG.Apply();
	}

	public void MoveScene(Vector3 tPos)
	{
		Vector3 aPos = SceneObj.transform.localPosition;
		aPos = aPos + tPos;

		MoveSceneTo(aPos);
	}

	/// <summary>
	/// Clamps the scene offset to ±1600 horizontally and ±900 vertically, so moving from x = 1550
	/// by 100 stops at 1600.
	/// </summary>
	public void MoveSceneTo(Vector3 aPos)
	{
		if(aPos.x > 1600)
		{
			aPos.x = 1600;
		}
		if(aPos.x < -1600)
		{
			aPos.x = -1600;
		}
		if(aPos.y > 900)
		{
			aPos.y = 900;
		}
		if(aPos.y < -900)
		{
			aPos.y = -900;
		}
		SceneObj.transform.localPosition = aPos;
	}

	/// <summary>
	/// Returns -1 off the map and map value + 1 otherwise. Blocked cells (tile 2) are replaced by
	/// an edge variant from their grass neighbours: corner pairs first (11, 13, 17, 19), then
	/// single sides (12, 14, 16, 18), then diagonals (21 to 24), else 15. For example, grass to the
	/// left and above gives 11.
	/// </summary>
	private int GetLandTexNo(int tx, int ty)
	{
		if(tx < 0 || ty < 0 || tx >= GValue.Max_MapWidth || ty >= GValue.Max_MapHeight)
		{
			return -1;
		}
		int aNo = FStageMap.Map[tx, ty] + 1;
		if(aNo == 2)
		{
			if(HaveGrass(tx - 1, ty) && HaveGrass(tx, ty - 1))
			{
				aNo = 11;
			}
			else if(HaveGrass(tx + 1, ty) && HaveGrass(tx, ty - 1))
			{
				aNo = 13;
			}
			else if(HaveGrass(tx - 1, ty) && HaveGrass(tx, ty + 1))
			{
				aNo = 17;
			}
			else if(HaveGrass(tx + 1, ty) && HaveGrass(tx, ty + 1))
			{
				aNo = 19;
			}
			else if(HaveGrass(tx, ty-1))
			{
				aNo = 12;
			}
			else if(HaveGrass(tx-1, ty))
			{
				aNo = 14;
			}
			else if(HaveGrass(tx+1, ty))
			{
				aNo = 16;
			}
			else if(HaveGrass(tx, ty+1))
			{
				aNo = 18;
			}
			else if(HaveGrass(tx-1, ty-1))
			{
				aNo = 21;
			}
			else if(HaveGrass(tx-1, ty+1))
			{
				aNo = 23;
			}
			else if(HaveGrass(tx+1, ty+1))
			{
				aNo = 24;
			}
			else if(HaveGrass(tx+1, ty-1))
			{
				aNo = 22;
			}
			else
			{
				aNo = 15;
			}
		}
		return aNo;
	}
	/// <summary>
	/// Grass is map value 0, and cells off the map count as not grass.
	/// </summary>
	private bool HaveGrass(int tx, int ty)
	{
		if(tx < 0 || ty < 0 || tx >= GValue.Max_MapWidth || ty >= GValue.Max_MapHeight)
		{
			return false;
		}
		return FStageMap.Map[tx, ty] == 0;
	}
}
