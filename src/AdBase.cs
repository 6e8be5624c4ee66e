using UnityEngine;
using GoogleMobileAds.Api;

//----共通プロトタイプ
public delegate void TwoIntDelegate(int n1, int n2);
/// <summary>
/// Shared callback signatures; what each argument means is decided by the code that invokes it.
/// </summary>
public delegate void ThreeIntDelegate(int n1, int n2, int n3);
public delegate void StrDubDelegate(string s1, double n1);
public delegate void OneIntDelegate(int n1);
public delegate void OneStrDelegate(string s1);
public delegate void BoolDelegate(bool b1);
public delegate void VoidDelegate();
