/*
 * Holds an integer kind/value pair plus a pressed flag and a float, starting false and zero.
 */
using UnityEngine;

public class KeyKind {
    public int Kind;
    public int Value;

    public bool IsDown = false;
    public float RecJoy = 0f;
    public KeyKind(int aKind, int aValue) {
        // Routes through Set, so construction and later reassignment store the pair identically.
        Set(aKind, aValue);
    }

    public void Set(int aKind, int aValue) {
        Kind = aKind;
        Value = aValue;
    }
}
