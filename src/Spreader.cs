/*
 * Spreader tool. It binds its SpreaderKnife and starts idle, and it spins its wheel from vertical
 * input while the tractor works.
 */
using UnityEngine;

public class Spreader : BaseTool {
	
	public Transform trCurWheel;
	public Transform trCurKnife;
	
	protected override void myawake() {
		base.myawake();
        knife = trCurKnife.GetComponent<SpreaderKnife>();
        knife.setBaseTool(this);
        setIdle();
    }

    private void rotateWheel(float vValue) {
		if (tractor != null && tractor.IsWork()) {
			// The factor is +4 here, while the cultivator's wheel uses -4.
			float wheelDelta = 4 * vValue * Mh.getRate();
			trCurWheel.Rotate(new Vector3(wheelDelta, 0, 0));
		}
		
	}
	
	public override void toolHandle(float hValue, float vValue) {
		base.toolHandle(hValue, vValue);
		rotateWheel(vValue);
	}

    /// <summary>
    /// Levels 1 and 2 give 2 and 4, and any other level gives 6.
    /// </summary>
    public override float getRotate2MoveLength() {
        if (toolLevel == 1) {
            return 2f;
        } else if (toolLevel == 2) {
            return 4f;
        } else {
            return 6f;
        }
    }
}
