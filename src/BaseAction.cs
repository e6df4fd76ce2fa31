/*
 * Runs a sequence of queued callbacks against elapsed time. setDele appends callbacks, and while
 * isValid is true, Update adds frame time to curTime and turns it into an eased progress value for
 * the current step. Subclasses call checkEnd to fire the current step's callback once curTime
 * reaches that step's duration, move to the next step, and call endAction after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseAction : MonoBehaviour {
    public enum PolationType
    {
        Pow2In,
        Pow2Out,
        Linear,
        SwingIn,
        SwingOut
    }

	#region member variable
    /// <summary>
    /// Callbacks in firing order; entry i is paired with totalTime[i].
    /// </summary>
    protected List<DeleType.VoidDele> dele;
	protected float curTime;

	/// <summary>
	/// Step durations in seconds, compared with curTime. There must be an entry at actionIndex
	/// whenever Update runs with isValid set or checkEnd runs, or the list index throws.
	/// </summary>
	protected List<float> totalTime;
	protected bool isValid;

	protected PolationType polationType = PolationType.Linear;
	protected float percent;
    /// <summary>
    /// Index of the next step waiting to fire.
    /// </summary>
    int actionIndex;
	#endregion

    #region impleme mono
    void Awake()
    {
        // The lists are created in Awake, so setDele can be called before Start runs.
        dele = new List<DeleType.VoidDele>();
        totalTime = new List<float>();
    }

	void Start () {
        percent = 0;	
	}
	
	protected virtual void Update () {
		if (isValid) {
			curTime += Time.deltaTime;
            // Progress is not clamped. For example, curTime 0.5 and totalTime 2 give 0.25, which
            // Pow2In turns into 0.0625. Past the duration, the fraction goes above 1.
            percent = getPolation(curTime / totalTime[actionIndex]);
		}
	}
	#endregion
    /// <summary>
    /// Maps a 0..1 fraction onto an easing curve. Every type maps 0 to 0 and 1 to 1.
    /// </summary>
    protected float getPolation(float per)
	{
		switch (polationType) {
		case PolationType.Linear:
			return per;
			
		case PolationType.Pow2In:
			return per*per;
			
		case PolationType.Pow2Out:
			// Square root, so the curve starts fast. For example, 0.25 gives 0.5.
			return Mathf.Pow(per, 0.5f);

        case PolationType.SwingIn:
            // SwingIn backs off below 0 at first and comes back to 1 at per = 1, as SwingOut mirrored.
            return per*per*(3*per-2);
			

		case PolationType.SwingOut:
			// Shifting to per - 1 mirrors SwingIn. For example, per 0.5 becomes -0.5, and the
			// result is 0.25 * 0.5 + 1 = 1.125, which overshoots above 1 before settling.
			per--;
			return (per*per*(3*per+2)+1);

		default:
			return 0;
		}
	}

	#region public method
	/// <summary>
	/// curTime is not reset when a step fires, so each later duration is compared with the same
	/// running total. Once actionIndex passes the last callback, endAction runs on every call.
	/// </summary>
	protected void checkEnd()
    {
        if (curTime >= totalTime[actionIndex])
        {
            startAction(actionIndex);
            actionIndex++;
        }
        if (actionIndex >= dele.Count)
        {
            endAction();
        }
	}

	public bool isEnd()
    {
		return !isValid;
	}

	public void setDele(DeleType.VoidDele dele)
    {
        this.dele.Add(dele);
	}

	#endregion

	#region private method
	protected virtual void startAction(int index)
    {
        // A null entry fires nothing, but checkEnd still advances the index past it.
        if (dele[index] != null)
        {
            dele[index]();
        }
	}

	/// <summary>
	/// Hook for subclasses; it is empty here.
	/// </summary>
	protected virtual void endAction()
    {

	}
	#endregion

	public void setPolationType(PolationType type)
	{
		polationType = type;
	}
}
