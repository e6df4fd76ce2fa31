// NGUI stand-in (a small working replacement of the NGUI widget kit): the callback type of tween finishes.
public class EventDelegate
{
	public delegate void Callback();
}
