/*
 * Fertilizer head: each sample point marks its field as fertilized, and only wheat that has
 * already been seeded and lies inside the collider is fertilized.
 */
using System;
using System.Linq;
using UnityEngine;


public class SpreaderKnife : BaseToolKnife {
    
    private int curFertilizerLevel;

    /// <summary>
    /// Level 1 gives 3 per side, so 7 points in all; an unknown level leaves only the centre.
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
        if (wheat.isAlreadySeeder()) {
            if (collider.bounds.Contains(wheat.getCenter())) {
                wheat.cutBySpreader();
            }
        }
	}

	protected override void onRayPoint(FieldItem fieldItem, Vector3 origin) {
        fieldItem.setFertilizePoint(origin);
    }
}
