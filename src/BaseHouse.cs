using UnityEngine;

/// <summary>
/// A building of the farm: its id, the camera rig ("CubeCamera") and body ("Body") children that
/// house mode looks through and turns around, and its marks on the map.
/// </summary>
public class BaseHouse : BaseType {

	public int houseId;

	private Transform trCubeCamera;
	private Transform trBody;

	protected override void myawake() {
		base.myawake();
		trCubeCamera = transform.Find("CubeCamera");
		trBody = transform.Find("Body");
	}

	public Transform getCubeCamera() {
		return trCubeCamera;
	}

	public Transform getBody() {
		return trBody;
	}

	/// <summary>
	/// A place that is no building of the table (the farm land) is never locked.
	/// </summary>
	public bool isLocked() {
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		return info != null && Global.curLevel < info.unlockLevel;
	}

	/// <summary>
	/// Open to the player's level and still to be bought.
	/// </summary>
	public bool isNew() {
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		return info != null && info.lv0Price > 0 && !isLocked() && Global.dicBuildingLevel[houseId] == 0;
	}

	/// <summary>
	/// Something waits here to be collected.
	/// </summary>
	public virtual bool isNote() {
		return false;
	}

	/// <summary>
	/// The camera goes to this house (from the map).
	/// </summary>
	public void enter() {
		Global.curSelHouse = this;
		Global.enterHouseMode();
	}
}
