// NGUI stand-in (a small working replacement of the NGUI widget kit): adding prefab children and switching objects on/off.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.active = state;
	}
}
