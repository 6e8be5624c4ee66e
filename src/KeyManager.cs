/*
 * A MonoBehaviour that samples keyboard and joystick input once per frame into fields that other
 * code reads. Start publishes the instance to Ins, so the static Is...Press helpers work only
 * after a KeyManager has started. Each Update reads both axes, and it records the highest held key
 * code only while IsFindAllKey is set. It then refreshes the seven KeyKind bindings from those
 * values.
 */
using UnityEngine;

public class KeyManager : MonoBehaviour {

    public static bool IsUpPress() { return Ins.UpKeyKind.IsDown;}
    public static bool IsDownPress() { return Ins.DownKeyKind.IsDown; } 
    public static bool IsLeftPress() { return Ins.LeftKeyKind.IsDown; } 
    public static bool IsRightPress() { return Ins.RightKeyKind.IsDown; } 
    public static bool IsAPress() { return Ins.AKeyKind.IsDown; } 
    public static bool IsBPress() { return Ins.BKeyKind.IsDown; } 
    public static bool IsCPress() { return Ins.CKeyKind.IsDown; } 

	private static KeyManager FIns = null;
	public static KeyManager Ins { get { return KeyManager.FIns; } }

	private bool FIsFindAllKey = false;
	public bool IsFindAllKey { 
        get { return FIsFindAllKey; } 
        set{ FIsFindAllKey = value;  } 
    }

	private int FKeyDownValue = 0;
	public int KeyDownValue {
		get { return FKeyDownValue; }
	}
	private float FJoyX;
	public float JoyX {
		get { return FJoyX; }
	}
	private float FJoyY;
	public float JoyY {
		get { return FJoyY; }
	}

	public KeyKind UpKeyKind = new KeyKind(EJoy.Vertical, 1);
	public KeyKind DownKeyKind = new KeyKind(EJoy.Vertical, -1);
	public KeyKind LeftKeyKind = new KeyKind(EJoy.Horizontal, -1);
	public KeyKind RightKeyKind = new KeyKind(EJoy.Horizontal, 1);
	/// <summary>
	/// Key bindings hold raw KeyCode numbers, which ChkKeyKindDown casts back when it polls.
	/// </summary>
	public KeyKind AKeyKind = new KeyKind(EJoy.Key, 353);
	public KeyKind BKeyKind = new KeyKind(EJoy.Key, 10);
	public KeyKind CKeyKind = new KeyKind(EJoy.Key, 351);

    void Start() {
        FIns = this;
    }

	/// <summary>
	/// Scans codes from 510 down to 1 and returns the first one held, so the highest code wins when
	/// several keys are held. A result of 0 means no key is held.
	/// </summary>
	public int GetNowKeyValue() {
		int tValue = 0;
		for (int i=510;i>=1;i--) {
			if (Input.GetKey((KeyCode)i)) { 
				tValue =i;
				break;
			}
		}
		return tValue;
	}

    void Update () {
		FKeyDownValue = 0;
		// When IsFindAllKey is off, KeyDownValue stays 0 for the frame.
		if (FIsFindAllKey) {
			for (int i=510;i>=1;i--) {
				if (Input.GetKey((KeyCode)i)) { 
					FKeyDownValue =i;
					break;
				}
			}
		}

		FJoyX = Input.GetAxis("Horizontal");
		FJoyY = Input.GetAxis("Vertical");

		ChkKeyKindDown(UpKeyKind);
		ChkKeyKindDown(DownKeyKind);
		ChkKeyKindDown(LeftKeyKind);
		ChkKeyKindDown(RightKeyKind);

		ChkKeyKindDown(AKeyKind);
		ChkKeyKindDown(BKeyKind);
		ChkKeyKindDown(CKeyKind);
    }

	/// <summary>
	/// For an axis binding, IsDown is true while the axis is on the binding's side and has not
	/// moved back toward centre since the last frame. For Right, 0.4 after 0.2 counts as down, but
	/// 0.3 after 0.4 does not. RecJoy stores this frame's value for the next comparison.
	/// </summary>
	private void ChkKeyKindDown(KeyKind aKeyKind) {
		if (aKeyKind.Kind == EJoy.Key) {
			aKeyKind.IsDown = Input.GetKey((KeyCode)aKeyKind.Value);
		}
		else if (aKeyKind.Kind == EJoy.Horizontal) {
			if (aKeyKind.Value > 0) {
				aKeyKind.IsDown = FJoyX > 0 && FJoyX >= aKeyKind.RecJoy;
			}
			else {
				aKeyKind.IsDown = FJoyX < 0 && FJoyX <= aKeyKind.RecJoy;
			}
			aKeyKind.RecJoy = FJoyX;
		}
		else if (aKeyKind.Kind == EJoy.Vertical) {
			if (aKeyKind.Value > 0) {
				aKeyKind.IsDown = FJoyY > 0 && FJoyY >= aKeyKind.RecJoy;
			}
			else {
				aKeyKind.IsDown = FJoyY < 0 && FJoyY <= aKeyKind.RecJoy;
			}
			aKeyKind.RecJoy = FJoyY;
		}
	}

	/// <summary>
	/// Rebinds a KeyKind to the input that is active now, preferring horizontal, then vertical,
	/// then a key found by the IsFindAllKey scan. With nothing active, the binding is left
	/// unchanged.
	/// </summary>
	private void SetKeyKindDown(KeyKind aKeyKind) {
		if (FJoyX > 0) {
			aKeyKind.Set(EJoy.Horizontal, 1);
		}
		else if (FJoyX < 0) {
			aKeyKind.Set(EJoy.Horizontal, -1);
		}
		else if (FJoyY > 0) {
			aKeyKind.Set(EJoy.Vertical, 1);
		}
		else if (FJoyY < 0) {
			aKeyKind.Set(EJoy.Vertical, -1);
		}
		else if (FKeyDownValue > 0) {
			aKeyKind.Set(EJoy.Key, FKeyDownValue);
		}
  }
}
