// NGUI stand-in (a small working replacement of the NGUI widget kit): a scroll view keeps its movement; nothing scrolls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;

	public void ResetPosition() { }

	public void UpdatePosition() { }
}
