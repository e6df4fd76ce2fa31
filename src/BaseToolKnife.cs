/*
 * Drives the working head of a tractor tool. Each frame, it only acts when the tool is attached to
 * a working tractor and, for seeders or fertilizers, there is stock. It then spreads a row of
 * sample points across the head and passes the field under each point to the subclass's
 * onRayPoint. After that it offers every wheat of the current farm to onWheatCollision. The owning
 * tool must be set through setBaseTool first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public abstract class BaseToolKnife : BaseKnifeType {

	protected const float CHECK_TIME = .05f;

	protected float checkTime;

	/** 刀头所属工具的引用 */
	protected BaseTool baseTool;

	/** 保存用来raycast探测的起始点 */
	protected List<Vector3> lsRayPos;

	private bool isInitRayPos; // 表示初始化了lsRayPos

	private FarmZx curFarm; // 保存当前大范围农田的引用

	protected override void myawake() {
		base.myawake();
		lsRayPos = new List<Vector3>();
	}

	protected override void myupdate() {
		base.myupdate();

		if (!isValid()) {
            return;
        }

		// The row is built once, on the first valid frame, so the point count follows the tool
		// level at that moment; nothing here resets the flag.
		if (!isInitRayPos) {
			isInitRayPos = true;
			initRayPos();
		}

		checkTime += Time.deltaTime;
		if (checkTime >= CHECK_TIME) {
			checkTime -= CHECK_TIME;
		}

		checkRaycast();

		setCurFarm();

		checkWheatCollision();
	}

	/// <summary>
	/// Points lie along local x, spaced 1/(count+1)/2 apart. With count 3 the step is 0.125, giving
	/// 0, ±0.125, ±0.25 and ±0.375, which is 2*count+1 points. A count of 0 leaves only the centre.
	/// </summary>
	private void initRayPos() {
		lsRayPos.Clear();
		int count = getLeftRightRayCount();
		Vector3 center = Vector3.zero;
		lsRayPos.Add(center);
		Vector3 perRadius = new Vector3(1f / (count + 1) / 2f, 0f, 0f);
		for (int i = 0; i < count; i++) {
			Vector3 left = center - perRadius * (i+1);
			Vector3 right = center + perRadius * (i+1);
			lsRayPos.Add(left);
			lsRayPos.Add(right);
		}
	}

	protected abstract int getLeftRightRayCount();
	
	private FarmZx getCurFarm() {
		return curFarm;
	}

	private void setCurFarm() {
		// The cached farm is kept while it still holds the collider's bounds; a new search runs
		// only when it does not.
		if (curFarm == null || !curFarm.isContainBounds(collider.bounds)) {
			curFarm = findCurFarm();
		}
	}

	/// <summary>
	/// Returns the first active farm that the collider lies over, if only in part, or null when it
	/// is off every farm.
	/// </summary>
	private FarmZx findCurFarm() {
		FarmZx farm = null;
		for (int j = 0; j < FarmGroupZx.lsActiveFarm.Count; j++) {
			FarmZx activeFarm = FarmGroupZx.lsActiveFarm[j];
			if (activeFarm.isContainBounds(collider.bounds)) {
				farm = activeFarm;
				break;
			}
		}
		return farm;
	}

	/// <summary>
	/// Every wheat of the current farm is offered, and the subclass applies its own hit test.
	/// </summary>
	private void checkWheatCollision() {
		BaseTractor tractor = baseTool.getTractor();
		if (tractor != null) {
			if (tractor.IsWork()) {
				if (getCurFarm() != null) {
					List<Wheat> curWheat = getCurFarm().getListWheat();
					for (int j = 0; j < curWheat.Count; j++) {
						Wheat wheat = curWheat[j];
						onWheatCollision(wheat);
					}
				}
			}
		}
	}

	private bool isWheat(GameObject go) {
		if (go != null && go.name.Contains("Wheat")) {
			return true;
		}
		return false;
	}

	protected abstract void onWheatCollision(Wheat wheat);
	
	public void setBaseTool(BaseTool tool) {
		baseTool = tool;
	}

	public override void setWork() {
		base.setWork();
	}

	public override void setIdle() {
		base.setIdle();
		if (curFarm != null) {
			// Going idle writes out the current farm's state.
			curFarm.WriteJson();
		}
	}

	/// <summary>
	/// Needs an attached tool on a tractor that has a device loaded and is working. A seeder
	/// without seed or a fertilizer without fertilizer stops the knife.
	/// </summary>
	private bool isValid() {
		if (baseTool == null) {
			return false;
		} else {
			BaseTractor tractor = baseTool.getTractor();
			if (tractor != null && tractor.IsLoadDevice() && tractor.IsWork()) {
				if (baseTool.isSeeder() && Info.GetSeedNum() <= 0) {
					return false;
				} else if (baseTool.isFertilizer() && Info.GetFerNum() <= 0) {
					return false;
				} else {
					return true;
				}
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Uses the first active farm that contains the point, then the first field in it that contains
	/// it. The search ends at that farm even if no field matches.
	/// </summary>
	private void checkRayPoint(Vector3 origin) {
		for (int j = 0; j < FarmGroupZx.lsActiveFarm.Count; j++) {
			FarmZx curFarm = FarmGroupZx.lsActiveFarm[j];
			if (curFarm.isContainPoint(origin)) {
				List<FieldItem> curField = curFarm.getListField();
				for (int k = 0; k < curField.Count; k++) {
					FieldItem fieldItem = curField[k];
					if (fieldItem.isContainPoint(origin)) {
						onRayPoint(fieldItem, origin);
						break;
					}
				}
				break;
			}
		}
	}

	private void checkRaycast() {
		for (int i = 0; i < lsRayPos.Count; i++) {
			// TransformPoint turns each local sample point into world space, so the row follows
			// the knife's position and rotation.
			var origin = transform.TransformPoint(lsRayPos[i]);
			checkRayPoint(origin);
		}
	}

	protected abstract void onRayPoint(FieldItem fieldItem, Vector3 origin);
}
