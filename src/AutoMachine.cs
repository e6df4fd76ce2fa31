/*
 * Drives a farm machine by itself across the field straight ahead, in parallel strips joined by
 * three-point turns. isAutoValid finds that field by raycast and sorts the nearest corner and
 * current heading into angleType 1 to 8, which sets the first targetAngle and the side of each
 * turn. checkAutoValid reruns it every half second to enable the auto button, and startAutoWork
 * requires it to pass. autoWorkImpl then advances MoveState on each call and feeds hValue and
 * vValue to machineHandle, swapping angleType after each turn so that turns alternate sides.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoMachine : BaseMachine
{
	/// <summary>
	/// The cycle is START, UP, then either BACK_LEFT, RIGHT, FOR_RIGHT or BACK_RIGHT, LEFT,
	/// FOR_LEFT, and then back to UP for the next strip.
	/// </summary>
	public enum MoveState
	{
		START = 0,
		UP = 1,
		BACK_LEFT = 2,
		BACK_RIGHT = 3,
		FOR_LEFT = 4,
		FOR_RIGHT = 5,
		RIGHT = 6,
		LEFT = 7
	}

	private const float AUTO_CHECK_GAP = 0.5f;

	public float magnitude;
	public AutoMachine.MoveState state;

	/// <summary>
	/// 1 to 4 are the corners nearest (minX,minZ), (maxX,minZ), (maxX,maxZ) and (minX,maxZ) facing
	/// along Z; 5 to 8 are those same corners, in that order, facing along X.
	/// </summary>
	private int angleType;
	private float totalForMoveLength;
	/// <summary>
	/// These are recorded when a backward turn ends; RIGHT and LEFT measure travel along originDir
	/// from this point.
	/// </summary>
	private Vector3 originPosition;
	private Vector3 originDir;
	private float gapMinX;
	private float gapMaxX;
	private float gapMinZ;
	private float gapMaxZ;
	public float targetAngle;
	/// <summary>
	/// Low throttle used while turning nearly in place.
	/// </summary>
	private const float VV = 0.2f;
	private float autoCheckTime;

	private Transform trNearestFarmWheat;
	private FarmZx frontFarm;

	public float vValue;
	public float hValue;

	public float diffangle;

	protected override void myupdate ()
	{ 
		base.myupdate ();
	}

	private void timerDele ()
	{
		if (isShoudStop ()) {
			stopAutoWork ();
		}
	}

	protected void stateChange (MoveState state0)
	{
		state = state0;
		totalForMoveLength = 0;
	}

	/// <summary>
	/// Called after each turn so the stored class matches the machine now heading back the other
	/// way: 1 and 4 swap, as do 2 and 3, 5 and 6, and 7 and 8. The value 8, and any value outside 1
	/// to 7, gives 7.
	/// </summary>
	private int getExchangeAngle (int angleType)
	{
		if (angleType == 1) {
			return 4;
		} else if (angleType == 2) {
			return 3;
		} else if (angleType == 3) {
			return 2;
		} else if (angleType == 4) {
			return 1;
		} else if (angleType == 5) {
			return 6;
		} else if (angleType == 6) {
			return 5;
		} else if (angleType == 7) {
			return 8;
		} else {
			return 7;
		}
	}

	protected float getTargetAngle (int angleType)
	{
		if (angleType == 1 || angleType == 2) {
			return 0;
		} else if (angleType == 3 || angleType == 4) {
			return 180;
		} else if (angleType == 5 || angleType == 8) {
			return 90;
		} else if (angleType == 7 || angleType == 6) {
			return 270;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Runs only while this is the selected machine. The overshoot is kept, so a 0.6 s frame leaves
	/// 0.1 s toward the next check.
	/// </summary>
	protected void checkAutoValid ()
	{
		if (Machines.instance.getCurMachine () == this) {
			autoCheckTime += Time.deltaTime;
			if (autoCheckTime >= AUTO_CHECK_GAP) {
				autoCheckTime -= AUTO_CHECK_GAP;
				if (isAutoValid ()) {
					BtnAuto.instance.setValid (true);
				} else {
					BtnAuto.instance.setValid (false);
				}
			}
		}
	}

	/// <summary>
	/// Besides returning its answer, this overwrites frontFarm, angleType and targetAngle, which
	/// autoWorkImpl reads. A tractor with no device loaded, or no field ahead, fails at once.
	/// </summary>
	protected bool isAutoValid ()
	{
		if (isTractor () && !IsLoadDevice ()) {
			return false;
		}

		getFrontFarm ();
		if (frontFarm == null) {
			return false;
		}

		FarmZx farm = frontFarm;
		float curX = transform.position.x;
		float curZ = transform.position.z;

		// Picks the nearer X side and the nearer Z side; at x=2 in a field spanning 0 to 10, minX
		// is nearer. Each corner then accepts two headings within 20 degrees, one along Z and one
		// along X, both pointing into the field; any other heading fails.
		if (Mathf.Abs (curX - farm.minX) < Mathf.Abs (curX - farm.maxX)) {
			if (Mathf.Abs (curZ - farm.minZ) < Mathf.Abs (curZ - farm.maxZ)) {//1
				if (Mathf.Abs (Mh.getAngleAToB (transform.localEulerAngles.y, -180, 180)) < 20) {
					angleType = 1;
					targetAngle = getTargetAngle (angleType);
					return true;
				} else if (Mathf.Abs (transform.localEulerAngles.y - 90) < 20) {
					angleType = 5;
					targetAngle = getTargetAngle (angleType);
					return true;
				}
			} else {//4
				if (Mathf.Abs (transform.localEulerAngles.y - 180) < 20) {
					angleType = 4;
					targetAngle = getTargetAngle (angleType);
					return true;
				} else if (Mathf.Abs (transform.localEulerAngles.y - 90) < 20) {
					angleType = 8;
					targetAngle = getTargetAngle (angleType);
					return true;
				}
			}
		} else {
			if (Mathf.Abs (curZ - farm.minZ) < Mathf.Abs (curZ - farm.maxZ)) {//2
				if (Mathf.Abs (Mh.getAngleAToB (transform.localEulerAngles.y, -180, 180)) < 20) {
					angleType = 2;
					targetAngle = getTargetAngle (angleType);
					return true;
				} else if (Mathf.Abs (transform.localEulerAngles.y - 270) < 20) {
					angleType = 6;
					targetAngle = getTargetAngle (angleType);
					return true;
				}
			} else {//3
				if (Mathf.Abs (transform.localEulerAngles.y - 180) < 20) {
					angleType = 3;
					targetAngle = getTargetAngle (angleType);
					return true;
				} else if (Mathf.Abs (transform.localEulerAngles.y - 270) < 20) {
					angleType = 7;
					targetAngle = getTargetAngle (angleType);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The state resets to START only when the check passes; otherwise the call does nothing.
	/// </summary>
	public override void startAutoWork ()
	{ 
		if (isAutoValid ()) {
			state = MoveState.START;
			base.startAutoWork ();
		}
	}

	public override void stopAutoWork ()
	{ 
		base.stopAutoWork ();
	}

	public override bool IsMoveForward ()
	{
		if (isAutoWork) {
			return true;
		}
		return base.IsMoveForward ();
	}

	/// <summary>
	/// When the forward ray hits the bounds of several nearby fields, the last one in the list
	/// wins; if none is hit, frontFarm stays null.
	/// </summary>
	protected void getFrontFarm ()
	{
		frontFarm = null;

		Ray ray = new Ray (transform.position, transform.forward);

		List<FarmZx> listFarm = FarmGroupZx.instance.getNearFarm (transform.position);
		for (int i = 0; i < listFarm.Count; i++) {
			float distance;
			if (listFarm [i].collider.bounds.IntersectRay (ray, out distance)) {
				frontFarm = listFarm [i];
			}
		}
	}

	/// <summary>
	/// A harvester counts a wheat as done at Harvest level, and a tractor at Cultivate with a
	/// Cultivator or Seed with a Seeder. Any other machine or tool never counts as done.
	/// </summary>
	protected bool isFinish (Wheat wheat)
	{
		Wheat.WheatLevel wheatLevel = wheat.getWheatLevel ();
		if (this is BaseHarvester) {
			return wheatLevel == Wheat.WheatLevel.Harvest;
		} else if (this is BaseTractor) {
			BaseTractor tractor = (BaseTractor)this;
			BaseTool curTool = tractor.getTool ();
			if (curTool is Cultivator) {
				return wheatLevel == Wheat.WheatLevel.Cultivate;
			} else if (curTool is Seeder) {
				return wheatLevel == Wheat.WheatLevel.Seed;
			}
		}
		return false;
	}

	/// <summary>
	/// True only when every wheat in the field ahead is done, which includes a field with no wheat.
	/// </summary>
	protected bool isHarvestOver ()
	{
		if (frontFarm == null) {
			return false;
		}
		List<Wheat> listWheat = frontFarm.getListWheat ();
		for (int i = 0; i < listWheat.Count; i++) {
			if (!isFinish (listWheat [i])) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checked only during the backward turns. Strips advance away from the start corner, so
	/// angleType 1 and 4 stop at or beyond maxX, 2 and 3 at or below minX, 5 and 6 at or beyond
	/// maxZ, and 7 and 8 at or below minZ.
	/// </summary>
	protected bool isShoudStop ()
	{ 
		Vector3 curPosition = transform.position;
		
		if (state == MoveState.BACK_LEFT || state == MoveState.BACK_RIGHT) {
			if (frontFarm != null) {
				if (angleType == 1 || angleType == 4) {
					if (curPosition.x >= frontFarm.maxX) {
						return true;
					}
				}
				if (angleType == 3 || angleType == 2) {
					if (curPosition.x <= frontFarm.minX) {
						return true;
					}
				}
				if (angleType == 5 || angleType == 6) {
					if (curPosition.z >= frontFarm.maxZ) {
						return true;
					}
				}
				if (angleType == 7 || angleType == 8) {
					if (curPosition.z <= frontFarm.minZ) {
						return true;
					}
				}
			}
		}
		return false;
	}

	protected float getMoveBackLength ()
	{
		if (this is BaseHarvester) {
			return 7;
		} else if (this is BaseTractor) {
			return 12;
		}
		return 0;
	}

	/// <summary>
	/// Falls from 1 to 0 over the first 0.2 s, then toward -0.5 over the next 0.8 s, where Lerp's
	/// clamping holds it. At 0.1 s this gives 0.5, and at 0.6 s it gives -0.25.
	/// </summary>
	private float getMoveBackVValue (float stateTime)
	{
		if (stateTime < VV) {
			return Mathf.Lerp (1, 0, stateTime / VV);
		} else {
			return Mathf.Lerp (0, -0.5f, (stateTime - VV) / 0.8f);
		}
	}

	/// <summary>
	/// Three 3-unit rays go forward from 2 units ahead, at -1, 0 and 1 across, and one 2-unit ray
	/// goes backward from 5 units behind; a hit on any of them returns true.
	/// </summary>
	protected bool checkCollision ()
	{
		Vector3 start1 = transform.TransformPoint (0, 2.2f, 2);
		Vector3 start2 = transform.TransformPoint (-1, 2.2f, 2);
		Vector3 start3 = transform.TransformPoint (1, 2.2f, 2);

		Vector3 start11 = transform.TransformPoint (0, 2.2f, -5);

		Ray ray = new Ray (start1, transform.forward);
		Ray ray2 = new Ray (start2, transform.forward);
		Ray ray3 = new Ray (start3, transform.forward);

		Ray ray11 = new Ray (start11, -transform.forward);

		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 3f)) {
			return true;
		} else if (Physics.Raycast (ray2, out hit, 3f)) {
			return true;
		} else if (Physics.Raycast (ray3, out hit, 3f)) {
			return true;
		} else if (Physics.Raycast (ray11, out hit, 2f)) {
			return true;
		}
		return false;
	}

	protected void autoWorkImpl ()
	{
		if (isShoudStop ()) {
			stopAutoWork ();
		}

		switch (state) {
		case MoveState.START:
			{
				// Creeps toward targetAngle, steering by the sign of the difference, until the
				// heading is within 1 degree.
				float angle = Mh.getAngleAToB (transform.localEulerAngles.y, targetAngle - 180, targetAngle + 180);
				float diff = targetAngle - angle;
				if (diff >= 1) {
					hValue = 1;
					vValue = VV;
				} else if (diff <= -1) {
					hValue = -1;
					vValue = VV;
				} else {
					state = MoveState.UP; 
				}
				break;
			}
		case MoveState.UP:
			{
				// Drives full ahead holding the snapped axis. Once the tail crosses the far edge,
				// angleType 1, 3, 6 and 8 turn toward heading +90 and the others toward -90.
				if (CheckMoveUpOver ()) {
					if (angleType == 1 || angleType == 3 || angleType == 6 || angleType == 8) {
						stateChange (MoveState.BACK_LEFT);
						targetAngle = Mh.getAngle0To360 (getStraightAngle (transform.localEulerAngles.y) + 90);
					} else if (angleType == 2 || angleType == 4 || angleType == 5 || angleType == 7) {
						stateChange (MoveState.BACK_RIGHT);
						targetAngle = Mh.getAngle0To360 (getStraightAngle (transform.localEulerAngles.y) - 90);
					}
				} else {
					vValue = 1;
					hValue = getHValue (true);
				}
				break;
			}
		case MoveState.BACK_LEFT:
			{
				// Reverses with full left lock until the heading reaches targetAngle, then records
				// where the middle leg starts.
				if (isLeftOfAngle (transform.localEulerAngles.y, targetAngle)) {
					vValue = -0.2f;
					hValue = -1;
				} else {
					stateChange (MoveState.RIGHT);
					originPosition = transform.localPosition;
					originDir = transform.forward;
				}
				break;
			}
		case MoveState.RIGHT:
			{
				// With the base length of 0, the machine drives only until its projected travel
				// along originDir turns positive. A positive length drives forward until it covers
				// that distance, and a negative one reverses until it covers its magnitude.
				float maxMoveLength = getRotate2MoveLength ();
				Vector3 dir = transform.localPosition - originPosition;
				dir = Vector3.Project (dir, originDir);
				if (maxMoveLength >= 0 && Vector3.Dot (dir, originDir) <= 0) {
					vValue = 1;
					hValue = getHValue (true); 
				} else if (maxMoveLength >= 0 && dir.sqrMagnitude < maxMoveLength * maxMoveLength) {
					vValue = 1;
					hValue = getHValue (true); 
				} else if (maxMoveLength < 0 && dir.sqrMagnitude < maxMoveLength * maxMoveLength) {
					vValue = -1;
					hValue = getHValue (false); 
				} else {
					stateChange (MoveState.FOR_RIGHT);
					targetAngle = Mh.getAngle0To360 (getStraightAngle (transform.localEulerAngles.y) + 90);
				}
				break;
			}
		case MoveState.FOR_RIGHT:
			{
				// Adds a second 90 degrees, for 180 in total, then swaps angleType so the next
				// turn goes the other way.
				if (isLeftOfAngle (transform.localEulerAngles.y, targetAngle)) {
					vValue = VV;
					hValue = 1;
				} else {
					stateChange (MoveState.UP);
					angleType = getExchangeAngle (angleType);
				}
				break;
			}
		case MoveState.BACK_RIGHT:
			{
				if (isRightOfAngle (transform.localEulerAngles.y, targetAngle)) {
					vValue = -0.2f;
					hValue = 1;
				} else {
					stateChange (MoveState.LEFT);
					originPosition = transform.localPosition;
					originDir = transform.forward;
				}
				break;
			}
		case MoveState.LEFT:
			{
				float maxMoveLength = getRotate2MoveLength ();
				Vector3 dir = transform.localPosition - originPosition;
				dir = Vector3.Project (dir, originDir);
				if (maxMoveLength >= 0 && Vector3.Dot (dir, originDir) <= 0) {
					vValue = 1;
					hValue = getHValue (true);
				} else if (maxMoveLength >= 0 && dir.sqrMagnitude < maxMoveLength * maxMoveLength) {
					vValue = 1;
					hValue = getHValue (true); 
				} else if (maxMoveLength < 0 && dir.sqrMagnitude < maxMoveLength * maxMoveLength) {
					vValue = -1;
					hValue = getHValue (false);
				} else {
					stateChange (MoveState.FOR_LEFT);
					targetAngle = Mh.getAngle0To360 (getStraightAngle (transform.localEulerAngles.y) - 90);
				}
				break;
			}
		case MoveState.FOR_LEFT:
			{
				if (isRightOfAngle (transform.localEulerAngles.y, targetAngle)) {
					vValue = VV;
					hValue = -1;
				} else {
					stateChange (MoveState.UP);
					angleType = getExchangeAngle (angleType);
				}
					
				break;
			}
		}

		machineHandle (hValue, vValue, MOVE_TYPE.AUTOWORK);
	}

	/// <summary>
	/// The snapped heading picks the edge: the tail must reach maxZ at 0, maxX at 90, minZ at 180
	/// and minX otherwise. frontFarm must be set before this runs.
	/// </summary>
	private bool CheckMoveUpOver ()
	{
		float angle = getStraightAngle (transform.localEulerAngles.y);
		if (angle == 0) {
			return GetMachineTail ().z >= frontFarm.maxZ;
		} else if (angle == 90) {
			return GetMachineTail ().x >= frontFarm.maxX;
		} else if (angle == 180) {
			return GetMachineTail ().z <= frontFarm.minZ;
		} else {
			return GetMachineTail ().x <= frontFarm.minX;
		}
	}

	/// <summary>
	/// Steering is the error between the snapped axis and the actual heading, scaled by 0.1 and
	/// negated when reversing, so a 5 degree error gives 0.5.
	/// </summary>
	private float getHValue (bool isForward)
	{
		float curAngle = getStraightAngle (transform.localEulerAngles.y);
		float diff = Mh.getAngle180 (curAngle - transform.localEulerAngles.y);
		float multi = isForward ? 0.1f : -0.1f;
		return diff * multi;
	}

	/// <summary>
	/// Returns 0, 90 or 180 when Mh.getIncludedAngle to that axis is under 45, and otherwise 270.
	/// </summary>
	private float getStraightAngle (float curY)
	{
		curY = Mh.getAngleAToB (curY, 0, 360);
		if (Mh.getIncludedAngle (curY, 0) < 45) {
			return 0;
		} else if (Mh.getIncludedAngle (curY, 90) < 45) {
			return 90;
		} else if (Mh.getIncludedAngle (curY, 180) < 45) {
			return 180;
		} else {
			return 270;
		}
	}

	/// <summary>
	/// BACK_LEFT and FOR_RIGHT keep turning until this becomes false; the difference is also stored
	/// in diffangle.
	/// </summary>
	private bool isLeftOfAngle (float curAngle, float angle)
	{
		diffangle = Mh.getAngle0To360 (angle - curAngle);
		return diffangle < 180;
	}

	private bool isRightOfAngle (float curAngle, float angle)
	{
		return Mh.getAngle0To360 (curAngle - angle) < 180;
	}

	/// <summary>
	/// A base length of 0 makes RIGHT and LEFT end as soon as the machine edges past its origin.
	/// </summary>
	protected virtual float getRotate2MoveLength ()
	{
		return 0;
	}

	protected virtual Vector3 GetMachineTail ()
	{
		return Vector3.zero;
	}
}
