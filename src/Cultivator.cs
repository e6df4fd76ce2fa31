/*
 * Cultivator tool. On awake it binds its CultivatorKnife to itself and starts idle. It spins its
 * wheel from vertical input while working, and it tilts its body between idle and work poses.
 */
using UnityEngine;

public class Cultivator : BaseTool {

	public Transform trWheel;
	public Transform trKnife;

	public Transform trBody;

	protected override void myawake() {
		base.myawake();
		knife = trKnife.GetComponent<CultivatorKnife>();
		knife.setBaseTool(this);
		setIdle();
	}

	private void rotateWheel(float vValue) {
		if (tractor != null && tractor.IsWork()) {
			// The wheel turns opposite to the input: -4 times vValue, scaled by Mh.getRate().
			float wheelDelta = -4 * vValue * Mh.getRate();
			trWheel.Rotate(new Vector3(wheelDelta, 0, 0));
		}
	}

	public override void toolHandle(float hValue, float vValue) {
		base.toolHandle(hValue, vValue);
		rotateWheel(vValue);
	}
	
	public override void setIdle() {
        base.setIdle();
		// Over 0.5 s the body tilts to -8 degrees about x; setWork returns it to zero.
		TweenRotation.RotateCrossZero(trBody.gameObject, 0.5f, new Vector3(-8f, 0, 0));
	}
	
	public override void setWork() {
        base.setWork();
		TweenRotation.RotateCrossZero(trBody.gameObject, 0.5f, new Vector3(0, 0, 0));
	}

    /// <summary>
    /// Levels 1 and 2 give 0 and 4, and any other level gives 7.5.
    /// </summary>
    public override float getRotate2MoveLength() {
        if (toolLevel == 1) {
            return 0f;
        } else if (toolLevel == 2) {
            return 4f;
        } else {
            return 7.5f;
        }
    }
}
