/*
 * A component whose Obj array carries the assets that ResManager.Init reads as texture lists.
 */
using UnityEngine;

public class MultObject : MonoBehaviour {
	public Object[] Obj;

	void Start() {
	}

	void Update() {
	}
}
