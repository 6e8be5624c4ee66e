using UnityEngine;

public class RFightData {
	public int Prop = 0;//屬性 0無1火2土3水
	public int AttProp = 0;//攻屬性 0無1火2土3水
	public int MaxHp = 0;
	public int Hp = 0;
	public int Attack = 0;//攻擊力
	public int Defence = 0;//防禦力

	/// <summary>
	/// Damage is at least 1 and Hp stops at 0. Example: Attack 10 and Defence 4 on an advantaged hit
	/// gives 20 - 2 = 18.
	/// </summary>
	public int BeAttack(int aAttProp, RFightData aAttFight) {
		int tDamage = aAttFight.Attack;
		int tDefence = Defence;
		if (IsPropHit(aAttProp, Prop)) {
			tDamage = tDamage*2;
			tDefence = tDefence/2;
		}
		if (IsPropHit(Prop, aAttProp)) {
				tDamage = tDamage/2;
      }
		tDamage -= tDefence;
		if (tDamage <= 0) tDamage =1;
		Hp = Hp - tDamage;
		if (Hp <= 0)  Hp=0; 
		return tDamage;
	}

	public static bool IsPropHit(int aProp, int bProp) {
		// True when bProp is 0 or one below aProp, wrapping so that 1 beats 3.
		return bProp == 0 || bProp == aProp - 1 || (bProp == 3 && aProp == 1);
	}

}
