// NGUI stand-in (a small working replacement of the NGUI widget kit): a panel keeps its clip region and offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
}
