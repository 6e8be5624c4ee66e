/*
 * Finds a grid path with A* over a two-dimensional array of cells set by Init. GetAToBPath resets
 * the shared search state and moves a blocked goal toward the start until it reaches a free cell.
 * It then seeds the open list with the start and calls CountPath, which expands the cheapest open
 * node recursively. AddDAddPath keeps the open list sorted by estimated total cost, and the closed
 * list keeps a cell from being added twice. The result is traced back through parent links into
 * one reused list, ordered from goal to start, with its cost kept in FPathVal.
 */
using UnityEngine;
using System.Collections.Generic;

public class AStarBlock
{
    /// <summary>
    /// Defaults to true, so a new cell blocks until this is set false; HaveBlock treats a null
    /// array entry as open.
    /// </summary>
    public bool  IsBlock = true;
}

/// <summary>
/// One search node. X and Y are the cell, Val is the straight-line distance to the goal, SVal is
/// the step cost from the start, TVal is their sum and orders the open list, and RePath is the node
/// it was reached from.
/// </summary>
public class RPathInfo
{
    public int    X;
    public int    Y;
    public float  Val;
    public float  SVal;
    public float  TVal;
    public RPathInfo RePath;
}

/// <summary>
/// Filled by the matching GetAToBPath overload; PathVal is -1 when no path was traced.
/// </summary>
public class RResStarData
{
    public List<Vector2>  PathList;
    public float  PathVal;
}

public class AStarPath
{
    static AStarPath FIns;
    /// <summary>
    /// Indexed [x, y]: Init takes the width from dimension 0 and the height from dimension 1.
    /// </summary>
    AStarBlock[,]   FBlock;
    int             BWidth;
    int             BHeight;

    /// <summary>
    /// Counts CountPath expansions; past 1500 the search stops and traces the cheapest open node
    /// instead.
    /// </summary>
    int             FPathNum;

    /// <summary>
    /// Counts the steps taken to move a blocked goal; it is only written to the log.
    /// </summary>
    int             FPathNum2;

    float           FPathVal;
    /// <summary>
    /// Reused by every search and returned directly, so a caller holding it sees it cleared and
    /// refilled on the next call.
    /// </summary>
    List<Vector2>   DResPath = new List<Vector2>();
    Vector2         DStart = new Vector2();
    Vector2         DEnd = new Vector2();

    /// <summary>
    /// Open list, kept in ascending TVal order so index 0 is the next node to expand.
    /// </summary>
    List<RPathInfo> DAddPath = new List<RPathInfo>();
    List<RPathInfo> DDelPath = new List<RPathInfo>();

    public AStarPath()
    {
    }


    ///////////////////////////////////////////
    public static AStarPath Ins
    {
        get{
            if(FIns == null){
                FIns = new AStarPath();
            }
            return FIns;
        }
    }
    
    /// <summary>
    /// Must run before any search. The array is kept by reference, so later edits to its cells
    /// affect later searches.
    /// </summary>
    public void Init(AStarBlock[,] aBlock)
    {
        FBlock = aBlock;
        BWidth = aBlock.GetLength(0);
        BHeight = aBlock.GetLength(1);
    }

    /// <summary>
    /// Cells outside the grid count as blocked, which keeps neighbour expansion and the goal shift
    /// inside bounds.
    /// </summary>
    private bool HaveBlock(int aX, int aY)
    {
        if(aX<0 || aY<0 || aX>=BWidth || aY>=BHeight) {
            return true;
        }
        return FBlock[aX, aY] != null && FBlock[aX, aY].IsBlock;
    }

    public  void GetAToBPath(int aStartX, int aStartY, int aEndX, int aEndY, RResStarData aResData)
    {
        aResData.PathList = GetAToBPath(aStartX, aStartY, aEndX, aEndY);
        aResData.PathVal = FPathVal;
    }

    public List<Vector2> GetAToBPath(int aStartX, int aStartY, int aEndX, int aEndY)
    {
        FPathNum = 0;
        FPathNum2 = 0;
        FPathVal = -1;
        DResPath.Clear();
        DAddPath.Clear();
        DDelPath.Clear();

        // When start equals goal, the list comes back empty and FPathVal stays -1.
        if(aStartX == aEndX && aStartY == aEndY) {
            return DResPath;
        }

        // The goal steps one cell toward the start, diagonally while both axes differ. Example:
        // start (0,0) and goal (5,2) give (4,1), then (3,0), then (2,0), stopping at the first
        // free cell. Reaching the start returns an empty list.
        while (HaveBlock(aEndX, aEndY)) {
            FPathNum2++;
            int xAdd = aStartX - aEndX;
            int yAdd = aStartY - aEndY;
            if(xAdd != 0){
                if(xAdd > 0){
                    xAdd = 1;
                }else{
                    xAdd = -1;
                }
            }
            if(yAdd != 0){
                if(yAdd > 0){
                    yAdd = 1;
                }else{
                    yAdd = -1;
                }
            }
            aEndX += xAdd;
            aEndY += yAdd;
            if(aStartX == aEndX && aStartY == aEndY) {
                Debug.Log(FPathNum + "," + FPathNum2);
                return DResPath;
            }
        }
        DStart.x = aStartX;
        DStart.y = aStartY;
        DEnd.x = aEndX;
        DEnd.y = aEndY;

        // The start goes into the open list so CountPath can move it to the closed list like any
        // other node; its SVal and TVal stay 0.
        RPathInfo tInfo = GetPosPathInfo(aStartX, aStartY, 0);
        DAddPath.Add(tInfo);

        CountPath(aStartX, aStartY, 0, tInfo);

        return DResPath;
    }

    /// <summary>
    /// Moves a value one step toward zero: 3 gives 2, -3 gives -2, and -1, 0 and 1 give 0.
    /// </summary>
    private int DelVal(int tVal)
    {
        int tRVal = Mathf.Abs(tVal) - 1;

        if(tRVal < 0) {
            tRVal = 0;
        }
        if(tVal < 0) {
            tRVal = -tRVal;
        }

        return tRVal;
    }

    /// <summary>
    /// Expands one node, then calls itself on the new cheapest open node. Each expansion adds a
    /// stack frame until the goal heads the open list, the list empties, or 1500 expansions pass.
    /// </summary>
    private void CountPath(int aX, int aY, float aAddVal, RPathInfo aPathInfo)
    {
        FPathNum++;
        DDelPath.Add(aPathInfo);
        DAddPath.Remove(aPathInfo);

        AddDAddPath(aX - 1, aY, aAddVal + 1, aPathInfo);
        AddDAddPath(aX + 1, aY, aAddVal + 1, aPathInfo);
        AddDAddPath(aX, aY - 1, aAddVal + 1, aPathInfo);
        AddDAddPath(aX, aY + 1, aAddVal + 1, aPathInfo);
        // Only the one diagonal pointing toward the goal is tried, and only when the goal differs
        // on both axes. It costs 1.4 and needs both side cells free, so the path never cuts a
        // blocked corner.
        int xAdd = (int)DEnd.x - aX;
        int yAdd = (int)DEnd.y - aY;
        if(xAdd != 0 && yAdd != 0) {
            if(xAdd > 0){
                xAdd = 1;
            }else{
                xAdd = -1;
            }
            if(yAdd > 0){
                yAdd = 1;
            }else{
                yAdd = -1;
            }
            if(!HaveBlock(aX+xAdd, aY) && !HaveBlock(aX, aY+yAdd)) {
                AddDAddPath(aX + xAdd,aY + yAdd, aAddVal + 1.4f, aPathInfo);
            }
        }

        // An empty open list means the goal is unreachable; DResPath stays empty and FPathVal
        // stays -1.
        if(DAddPath.Count == 0) {
            return ;
        }

        // The goal counts as reached only once it is the cheapest open node, not when it is first
        // added.
        if((DAddPath[0].X == DEnd.x && DAddPath[0].Y == DEnd.y) || FPathNum > 1500) {
            bool chkVal = FPathNum <= 1500 ;
            RPathInfo tInfo = DAddPath[0];
            FPathVal = -1;
            while(tInfo != null) {
                // Past the limit, leading nodes are skipped until one has a lower TVal than its
                // parent, or until the start is reached, and the partial path begins at that node.
                if(!chkVal) {
                    if(tInfo.RePath == null) {
                        chkVal = true;
                    }
                    else {
                        if(tInfo.TVal < tInfo.RePath.TVal) {
                            chkVal = true;
                        }
                    }
                }
                if(chkVal) {
                    DResPath.Add(new Vector2(tInfo.X, tInfo.Y));
                    // FPathVal takes the TVal of the first node added, which on a full path is the
                    // goal's total cost.
                    if(FPathVal == -1) {
                        FPathVal = tInfo.TVal;
                    }
                }
                tInfo = tInfo.RePath;
            }
        }
        else {
            CountPath(DAddPath[0].X, DAddPath[0].Y, DAddPath[0].SVal, DAddPath[0]);
        }
    }

    /// <summary>
    /// Logs one row per y across the box spanned by start and goal. Each cell shows its open-list
    /// node's Val formatted as 00.00, or xxxx when no open node is there.
    /// </summary>
    private void DrawDebug()
    {
        int tMinX, tMaxX, tMinY, tMaxY;
        if(DStart.x < DEnd.x) {
            tMinX = (int)DStart.x;
            tMaxX = (int)DEnd.x;
        }
        else{
            tMinX = (int)DEnd.x;
            tMaxX = (int)DStart.x;
        }
        if(DStart.y < DEnd.y) {
            tMinY = (int)DStart.y;
            tMaxY = (int)DEnd.y;
        }
        else{
            tMinY = (int)DEnd.y;
            tMaxY = (int)DStart.y;
        }

        for (int y=tMinY; y<=tMaxY; y++) {
            string tStr = string.Empty;
            for (int x=tMinX; x<=tMaxX; x++) {
                bool flg = false;
                for(int i=0; i<DAddPath.Count; i++) {
                    if(DAddPath[i].X == x && DAddPath[i].Y == y) {
                        tStr += string.Format("{0:00.00}", DAddPath[i].Val) + " ";
                        flg = true;
                        break;
                    }
                }
                if(!flg) {
                    tStr += "xxxx ";
                }
            }
            Debug.Log(tStr);
        }
        Debug.Log("---------------AStar--------------");
    }

    private RPathInfo GetPosPathInfo(int aX, int aY, float aAddVal)
    {
        RPathInfo tInfo = new RPathInfo();

        tInfo.X = aX;
        tInfo.Y = aY;
        // Euclidean distance to DEnd, so DEnd must already be set; for cell (0,0) and goal (3,4)
        // it is 5.
        tInfo.Val = Mathf.Sqrt(Mathf.Pow(aX - DEnd.x, 2) + Mathf.Pow(aY - DEnd.y, 2));

        return tInfo;
    }

    /// <summary>
    /// Cells that are blocked or already in the open or closed list are ignored, so a cell keeps
    /// the cost and parent it was first found with. Example: a neighbour one step from the start
    /// with Val 5 gets SVal 1 and TVal 6.
    /// </summary>
    private void AddDAddPath(int aX, int aY, float aSVal, RPathInfo rPathInfo)
    {
        if(aX<0 || aX>=BWidth || aY<0 || aY >= BHeight) {
            return ;
        }
        if(HaveBlock(aX, aY)) {
            return ;
        }

        for(int i=0; i<DAddPath.Count; i++) {
            if(DAddPath[i].X == aX && DAddPath[i].Y == aY) {
                return ;
            }
        }
        for(int i=0; i<DDelPath.Count; i++) {
            if(DDelPath[i].X == aX && DDelPath[i].Y == aY) {
                return ;
            }
        }

        RPathInfo tInfo = GetPosPathInfo(aX, aY, aSVal);
        tInfo.RePath = rPathInfo;
        tInfo.SVal = aSVal;
        tInfo.TVal = tInfo.SVal + tInfo.Val;

        int inst = -1;
        if(DAddPath.Count > 0) {
            if(tInfo.TVal < DAddPath[0].TVal) {
                inst = 0;
            }
            else if(tInfo.TVal >= DAddPath[DAddPath.Count-1].TVal) {
                inst = -1;
            }
            else {
                int x1 = 1;
                int x2 = DAddPath.Count - 2;
                while(x1 < x2) {
                    int x3 = (x1 + x2) / 2;
                    if(tInfo.TVal >= DAddPath[x3].TVal) {
                        x1 = x3 + 1;
                    }
                    else {
                        x2 = x3;
                    }
                }
                inst = x1;
            }
            // The final slot is the first entry with a larger TVal. Equal TVals therefore stay in
            // insertion order, and a node no lower than every entry goes to the end.
            for (int i=0; i<DAddPath.Count; i++) {
                if (tInfo.TVal < DAddPath[i].TVal) {
                    inst = i;
                    break;
                }
            }
        } 
        if(inst != -1) {
            DAddPath.Insert(inst, tInfo);
        }
        else{
            DAddPath.Add(tInfo);
        }

    }
}
