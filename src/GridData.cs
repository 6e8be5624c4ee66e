/*
 * A grid entry holding a kind, a team and a scene object; distance compares the two objects' local
 * positions.
 */
using UnityEngine;

public class GridData : AStarBlock
{
    public GridData()
    {
    }

    public int Kind;
    public GameObject Obj;
    public int TeamNo;

    public float GetDistance(GridData aData)
    {
        return (Obj.transform.localPosition - aData.Obj.transform.localPosition).magnitude;
    }
}
