using UnityEngine;

/// <summary>
/// One animal slot of a ranch: bought hungry, eats one feed for its AnimalInfo.eatTime on the real
/// clock, is then full and gives one product when pressed, and is hungry again.
/// </summary>
public class RanchController {

	public enum RanchStatus {
		Empty,
		Hungry,
		Eating,
		Full,
		// the model shows the product just collected; hungry after it
		Collecting
	}

	private BaseRanchHouse house;
	private RanchStatus status = RanchStatus.Empty;
	private long eatStartTime;
	private int pressCount;
	private UIRanch model;

	public RanchController(BaseRanchHouse house) {
		this.house = house;
	}

	public RanchStatus GetStatus() {
		if(status == RanchStatus.Eating && TimeService.nowSec >= eatStartTime + getEatTime()) {
			setFull();
		} else if(status == RanchStatus.Collecting && (model == null || !model.isProductPlay)) {
			status = RanchStatus.Hungry;
		}
		return status;
	}

	private int getEatTime() {
		return Info.getAnimalInfoById(house.GetHouseId()).eatTime;
	}

	/// <summary>
	/// Products collected from this slot since the game started.
	/// </summary>
	public int getPressCount() {
		return pressCount;
	}

	public void SetModel(UIRanch model) {
		this.model = model;
	}

	public void SetHungry() {
		status = RanchStatus.Hungry;
	}

	public void feed() {
		status = RanchStatus.Eating;
		eatStartTime = TimeService.nowSec;
	}

	public float getEatRate() {
		RanchStatus curStatus = GetStatus();
		if(curStatus == RanchStatus.Eating) {
			return Mathf.Clamp01((float)(TimeService.nowSec - eatStartTime) / getEatTime());
		}
		return curStatus == RanchStatus.Full ? 1f : 0f;
	}

	/// <summary>
	/// Seconds until full; 0 unless eating.
	/// </summary>
	public long GetEatLeftTime() {
		if(GetStatus() != RanchStatus.Eating) {
			return 0;
		}
		return eatStartTime + getEatTime() - TimeService.nowSec;
	}

	/// <summary>
	/// Tells the guide, which waits for a full cow at steps 112/113.
	/// </summary>
	public void setFull() {
		status = RanchStatus.Full;
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_COW_FULL);
	}

	/// <summary>
	/// Collects the product of a full animal into storage; false when not full or the warehouse
	/// refuses it.
	/// </summary>
	public bool press() {
		if(GetStatus() != RanchStatus.Full || !Info.addNum(house.getProductId(), 1)) {
			return false;
		}
		pressCount++;
		status = RanchStatus.Hungry;
		if(model != null) {
			model.playProduct();
			status = RanchStatus.Collecting;
		}
		house.WriteJson();
		return true;
	}

	public string getJson() {
		return "{status:" + (int)GetStatus() + ",eatStartTime:" + eatStartTime + "}";
	}

	public void readJson(JSONNode node) {
		status = (RanchStatus)node["status"].AsInt;
		eatStartTime = long.Parse(node["eatStartTime"]);
	}
}
