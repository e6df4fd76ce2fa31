/*
 * Seeder head: each sample point marks its field as seeded, and only cultivated wheat inside the
 * collider is sown with the crop currently chosen.
 */
using System;
using System.Linq;
using UnityEngine;

public class SeederKnife : BaseToolKnife {

	protected override void onWheatCollision(Wheat wheat) {
        if (wheat.isCultivateState()) {
			if (collider.bounds.Contains(wheat.getCenter())) {
				wheat.cutBySeeder(Global.curChooseCrop);
			}
		}
	}

	protected override void onRayPoint(FieldItem fieldItem, Vector3 origin) {
		fieldItem.setSeedPoint(origin);
	}

    /// <summary>
    /// Points per side give 7, 17 and 29 points for levels 1 to 3, and only the centre for other
    /// levels.
    /// </summary>
    protected override int getLeftRightRayCount() {
        int level = baseTool.toolLevel;
        if (level == 1) {
            return 3;
        } else if (level == 2) {
            return 8;
        } else if (level == 3) {
            return 14;
        } else {
            return 0;
        }
    }
}
