/*
 * Combat state for a grid entry: stats, the current target and the attack timer, with health and
 * selection mirrored onto an attached health bar.
 */
using UnityEngine;

public class UnitData : GridData
{
    public UnitData()
    {
    }

    public bool IsDestroy;
    public UnitData AttObj;
    public int MaxHP = 100;
    public int HP = 100;
    public int AttackRange = 300;
    public int Attack = 5;
    public int Defence = 1;
    public float MaxAttTime = 1;
    public BloodEffect BloodEff;
    public float AttTime;
    public GameObject ObjImg;

    public void SetHP(int aHP)
    {
        // HP is clamped to 0..MaxHP, so with MaxHP 200, SetHP(50) sets the bar Rate to 0.25.
        if (aHP < 0) {
            aHP = 0;
        }
        if (aHP > MaxHP) {
            aHP = MaxHP;
        }
        HP = aHP;
        if (BloodEff != null) {
            BloodEff.Rate = (float)HP / MaxHP;
        }
    }

    public void SetSelect(bool isSelect)
    {
        if (BloodEff == null) {
            return;
        }
        if (isSelect) {
            BloodEff.SetColor(new Color(1f, 1f, 1f, 1f));
        }
        else {
            BloodEff.SetColor(new Color(1f, 1f, 1f, 0.5f));
        }
    }
}
