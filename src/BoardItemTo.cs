/*
 * Tracks one production job: item id, owning house id, start and end times in seconds, and state.
 * Setting the start time makes SetProcudeSpeed derive EndTime with the building's level-2 speed
 * bonus and choose Waiting, Producing or Finished from the current time. Update, once per tick,
 * refreshes LeftTime while producing and moves to Finished once the clock passes EndTime.
 * setAccFinish finishes at once and has the owning house write its save.
 */
using UnityEngine;
using LitJson;

public class BoardItemTo {
	
	private int id;
	private int houseId;
	private long EndTime;
	private long StartTime;
	private long LeftTime;
	private Cons.ProduceState state;
	private ItemCompoundInfo info;
	
	private BaseProduceHouse produceHouse;
	
	public BoardItemTo(BaseProduceHouse produceHouse) {
		StartTime = 0;
		state = Cons.ProduceState.Waiting;
		this.produceHouse = produceHouse;
	}
	
	public void Update(float deltaTime) {
		produce(deltaTime);
	}
	public void Create(int houseId, int type) {
		setId(houseId, type);
		setState(Cons.ProduceState.Waiting);
	}

	void produce(float deltaTime) {
		if(state == Cons.ProduceState.Producing) {
			long curTime = TimeService.nowSec;
			// LeftTime changes only while Producing; since Finished needs curTime strictly past
			// EndTime, LeftTime reads 0 for one second first.
			LeftTime = EndTime - curTime;
			if(curTime > EndTime) {
				setState(Cons.ProduceState.Finished);
				Guide.instance.SendGuideNotification(Cons.GuideType.ClickFastFinishTurn);
			}
		}
	}
	
	void setId(int id) {
		this.id = id;
		info = Info.getItemCompoundInfoById(id);
	}
	
	void setId(int houseId, int id) {
		this.houseId = houseId;
		this.id = id;
		info = Info.getItemCompoundInfoById(id);
	}
	
	public void SetProcudeSpeed() {
		BuildingInfo bInfo = Info.getBuildingInfoById(houseId);
		int houseLevel = Global.dicBuildingLevel[houseId];
		int speedAdd = 0;
		if(houseLevel >= 2) {
			speedAdd = bInfo.lv2Speed;
		}
		// With requireTime 600 and lv2Speed 20, EndTime = StartTime + 600 × 80 / 100 = StartTime +
		// 480; below level 2 the full 600 s apply.
		EndTime = StartTime + info.requireTime * (100 - speedAdd) / 100;
		if(TimeService.nowSec >= EndTime) {
			setState(Cons.ProduceState.Finished);
		} else if(TimeService.nowSec >= StartTime) {
			setState(Cons.ProduceState.Producing);
		} else {
			setState(Cons.ProduceState.Waiting);
		}
	}

	public long GetEndTime() {
		return EndTime;
	}
	
	public void setState(Cons.ProduceState state) {
		this.state = state;
		if(state == Cons.ProduceState.Finished) {
			// Every call with Finished notifies the guide, including repeats.
			Guide.instance.SendGuideNotification(Cons.GuideType.GetShopItemFinished);
		}
	}
	
	public void setAccFinish() {
		setState(Cons.ProduceState.Finished);
		produceHouse.WriteJson();
	}
	
	public Cons.ProduceState getState() {
		return state;
	}
	
	public void setStartTime(long time) {
		StartTime = time;
		SetProcudeSpeed();
	}
	
	public long getStartTime() {
		return StartTime;
	}
	
	public int getLeftTime() {
		// The long is truncated to int.
		return (int)LeftTime;
	}
	
	public ItemCompoundInfo getInfo() {
		return info;
	}
	
	public int getID() {
		return id;
	}
	
	public void readJson(int houseId, JSONNode node) {
		setId(houseId, node["id"].AsInt);
		// The saved state is replaced on the next line, because setStartTime recomputes the state
		// from the times.
		setState((Cons.ProduceState)(node["status"].AsInt));
		setStartTime(long.Parse(node["startTime"]));
	}
	
	public void readJsonFinished(JSONNode node) {
		// Only the item id and its info are set; houseId and the times keep their earlier values.
		setId(node["id"].AsInt);
	}
	
}
