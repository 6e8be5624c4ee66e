/*
 * Keeps registered GameObjects ordered by their local y. Each Update quicksorts the list in
 * descending y and mirrors every swap into the objects' sibling indices, so objects lower down get
 * later sibling indices. Objects must be added with AddObj and removed with DelObj to take part.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjSortMgr {
    private static ObjSortMgr FIns;
    public static ObjSortMgr Ins {
        get {
            if (FIns == null) {
                FIns = new ObjSortMgr();
            }
            return ObjSortMgr.FIns;
        }
    }

    private List<GameObject> FGObj = new List<GameObject>();
    public void Clear() {
        FGObj.Clear();
    }

    public void AddObj(GameObject aObj)    {
        FGObj.Add(aObj);
    }

    public void DelObj(GameObject aObj)    {
        FGObj.Remove(aObj);
    }

    public void Update()
    {
        SortAnmIndex();
    }


    private void SortAnmIndex() {
        // An empty list passes -1 as right, and quickSort skips it because left is not less than
        // right.
        quickSort(FGObj, 0, FGObj.Count-1);
    }

    public static void quickSort(List<GameObject> list, int left, int right) {
        if(left<right) {
            int index=partition(list, left, right);
            quickSort(list, left, index-1);
            quickSort(list, index+1, right);
        }
    }

    private static int partition(List<GameObject> list, int left, int right) {
        int i=left-1;
        int j=right;
        // The pivot is the last element's y. The two comparisons below move larger y values to the
        // left.
        float x = list[right].transform.localPosition.y;
        while(true) {
            while( list[++i].transform.localPosition.y > x ) {	if (i == right)  break;	}
			while( list[--j].transform.localPosition.y < x ) { if (j == left ) break;	}
            if(i>=j)break;
            swap(list, i,j);
        }
        swap(list, i,right);
        return i;
    }

    public static void swap(List<GameObject> list, int left, int right) {
        // Each object's sibling index is set to its new list position before the two list entries
        // are exchanged.
        list[left].transform.SetSiblingIndex(right);
        list[right].transform.SetSiblingIndex(left);
        GameObject tObj = list[left];
        list[left] = list[right];
		list[right] = tObj;
    }
}
