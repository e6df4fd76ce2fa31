/*
 * Cultivator head: each sample point marks its field as cultivated, and wheat whose centre lies
 * inside the collider is cut.
 */
using System;
using System.Linq;
using UnityEngine;

public class CultivatorKnife : BaseToolKnife {

    /// <summary>
    /// Points per side by level; level 1 gives 7 points in all, and an unknown level gives only the
    /// centre.
    /// </summary>
    protected override int getLeftRightRayCount() {
        int level = baseTool.toolLevel;
        if (level == 1) {
            return 3;
        } else if (level == 2) {
            return 6;
        } else if (level == 3) {
            return 9;
        } else {
            return 0;
        }
    }

	protected override void onWheatCollision(Wheat wheat) {
        if (collider.bounds.Contains(wheat.getCenter())) {
            wheat.cutByCultivator();
		}
	}

	protected override void onRayPoint(FieldItem fieldItem, Vector3 origin) {
		fieldItem.setCultivatePoint(origin);
	}

}
