using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The register of the scene's houses: every building is a child of this object carrying its
/// BaseHouse script. Reads and writes their saves and gathers what the reminders need.
/// </summary>
public class HouseFunc : MonoBehaviour {

	public static HouseFunc instance;

	void Awake() {
		instance = this;
	}

	private List<BaseHouse> getListHouse() {
		List<BaseHouse> ls = new List<BaseHouse>();
		for(int i = 0; i < transform.childCount; i++) {
			BaseHouse house = transform.GetChild(i).GetComponent<BaseHouse>();
			if(house != null) {
				ls.Add(house);
			}
		}
		return ls;
	}

	public BaseHouse getHouse(int houseId) {
		List<BaseHouse> ls = getListHouse();
		for(int i = 0; i < ls.Count; i++) {
			if(ls[i].houseId == houseId) {
				return ls[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each house reads its save; production houses show their level.
	/// </summary>
	public void Init() {
		List<BaseHouse> ls = getListHouse();
		for(int i = 0; i < ls.Count; i++) {
			BaseProduceHouse produceHouse = ls[i] as BaseProduceHouse;
			BaseRanchHouse ranchHouse = ls[i] as BaseRanchHouse;
			if(produceHouse != null) {
				produceHouse.readJson();
				produceHouse.initHouseMode(Global.dicBuildingLevel[produceHouse.houseId], false);
			} else if(ranchHouse != null) {
				ranchHouse.Init();
			}
		}
	}

	public void WriteToJson() {
		List<BaseHouse> ls = getListHouse();
		for(int i = 0; i < ls.Count; i++) {
			if(ls[i] is BaseProduceHouse || ls[i] is BaseRanchHouse) {
				ls[i].WriteJson();
			}
		}
	}

	/// <summary>
	/// The item each production house is making now.
	/// </summary>
	public List<BoardItemTo> GetNtfProductionInfo() {
		List<BoardItemTo> lsRes = new List<BoardItemTo>();
		List<BaseHouse> ls = getListHouse();
		for(int i = 0; i < ls.Count; i++) {
			BaseProduceHouse produceHouse = ls[i] as BaseProduceHouse;
			if(produceHouse == null) {
				continue;
			}
			List<BoardItemTo> lsItemTo = produceHouse.getListItemTo();
			for(int j = 0; j < lsItemTo.Count; j++) {
				if(lsItemTo[j].getState() == Cons.ProduceState.Producing) {
					lsRes.Add(lsItemTo[j]);
				}
			}
		}
		return lsRes;
	}

	/// <summary>
	/// The animal that is full first (eating or already full), its product and the time in ms.
	/// </summary>
	public void GetNtfRanchInfo() {
		Global.ntf_ranch = false;
		long minTime = long.MaxValue;
		List<BaseHouse> ls = getListHouse();
		for(int i = 0; i < ls.Count; i++) {
			BaseRanchHouse ranchHouse = ls[i] as BaseRanchHouse;
			if(ranchHouse == null) {
				continue;
			}
			List<RanchController> lsController = ranchHouse.getListController();
			for(int j = 0; j < lsController.Count; j++) {
				RanchController.RanchStatus status = lsController[j].GetStatus();
				long leftTime = lsController[j].GetEatLeftTime();
				if((status == RanchController.RanchStatus.Eating || status == RanchController.RanchStatus.Full) && leftTime < minTime) {
					minTime = leftTime;
					Global.ntf_ranch = true;
					Global.ntf_ranch_type = ranchHouse.getProductId();
					Global.ntf_ranch_time = leftTime * 1000L;
				}
			}
		}
	}
}
