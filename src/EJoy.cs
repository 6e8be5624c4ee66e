using UnityEngine;

/// <summary>
/// What a KeyKind is bound to: a key, or a side of the horizontal or vertical axis.
/// </summary>
public class EJoy {
	public static int Key = 0;
	public static int Horizontal = 1;
	public static int Vertical = 2;
}
