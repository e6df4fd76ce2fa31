/*
 * Seeder tool. It binds its SeederKnife and puts the knife into idle directly. It turns the
 * carriage wheel whenever a tractor is attached and the seeding wheel only while working. It also
 * tilts its "bigwheel" child between idle and work poses.
 */
using UnityEngine;

public class Seeder : BaseTool {

	public Transform trCurWheel;
	public Transform trCurCarWheel;
	public Transform trCurKnife;
    private Transform trCurWorkBox;

	protected override void myawake() {
		base.myawake();
        trCurWorkBox = transform.Find("bigwheel");
        knife = trCurKnife.GetComponent<SeederKnife>();
        knife.setBaseTool(this);
        knife.setIdle();
    }

    private void rotateCylinder(float vValue) {
		if (tractor != null) {
			// The rotation is -5 times vValue, scaled by Mh.getRate(). The if covers only the
			// seeding wheel, so the carriage wheel turns even when the tractor is not working.
			float wheelDelta = - 5 * vValue * Mh.getRate();
			if (tractor.IsWork())
				trCurWheel.Rotate(new Vector3(wheelDelta, 0, 0));
			trCurCarWheel.Rotate(new Vector3(wheelDelta, 0, 0));
		}
	}
    
    public override void setIdle() {
        base.setIdle();
        // Over 0.5 s the work box tilts to -20 degrees about x when idle and to -2 degrees when
        // working.
        TweenRotation.RotateCrossZero(trCurWorkBox.gameObject, 0.5f, new Vector3(-20f, 0, 0));
    }

    public override void setWork() {
        base.setWork();
        TweenRotation.RotateCrossZero(trCurWorkBox.gameObject, 0.5f, new Vector3(-2f, 0, 0));
    }

    public override void toolHandle(float hValue, float vValue) {
		base.toolHandle(hValue, vValue);
		rotateCylinder(vValue);
	}

    /// <summary>
    /// Levels 1 and 2 give 0.5 and 5.5, and any other level gives 8.5.
    /// </summary>
    public override float getRotate2MoveLength() {
        if (toolLevel == 1) {
            return .5f;
        } else if (toolLevel == 2) {
            return 5.5f;
        } else {
            return 8.5f;
        }
    }
}
