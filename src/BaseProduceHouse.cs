using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

/// <summary>
/// A production building: its queue of BoardItemTo (as many produce at once as the house's
/// level, the rest wait behind them) and its finished output, saved as the house's json.
/// </summary>
public class BaseProduceHouse : BaseHouse {

	private List<BoardItemTo> lsItemTo = new List<BoardItemTo>();
	private List<BoardItemTo> lsItemFinished = new List<BoardItemTo>();

	protected override void myupdate() {
		base.myupdate();
		for(int i = 0; i < lsItemTo.Count; i++) {
			lsItemTo[i].Update(Time.deltaTime);
		}
		bool isChanged = false;
		for(int i = 0; i < lsItemTo.Count; i++) {
			if(lsItemTo[i].getState() == Cons.ProduceState.Finished) {
				lsItemFinished.Add(lsItemTo[i]);
				lsItemTo.RemoveAt(i);
				i--;
				isChanged = true;
			}
		}
		// A first item still waiting (the clock was set back) starts now.
		if(isChanged || (lsItemTo.Count > 0 && lsItemTo[0].getState() == Cons.ProduceState.Waiting)) {
			setQueueTime();
			if(ProduceDialog.instance != null) {
				ProduceDialog.instance.notifyUpdateItemTo(houseId);
			}
		}
	}

	/// <summary>
	/// The first lv items (lv: the house's level) produce at once; each one after them starts when
	/// the earliest of those ahead of it ends. An item with a free place keeps the start it was
	/// given (the end of the item whose place it took), or starts now when it had none or that
	/// start is still to come. Finished items wait for the next update to move.
	/// </summary>
	private void setQueueTime() {
		long now = TimeService.nowSec;
		int lv = Mathf.Max(Global.dicBuildingLevel[houseId], 1);
		List<long> lsEnd = new List<long>();
		for(int i = 0; i < lsItemTo.Count; i++) {
			BoardItemTo item = lsItemTo[i];
			if(item.getState() == Cons.ProduceState.Finished) {
				continue;
			}
			long start = item.getStartTime() > 0 ? System.Math.Min(item.getStartTime(), now) : now;
			if(lsEnd.Count >= lv) {
				start = lsEnd.Min();
				lsEnd.Remove(start);
			}
			item.setStartTime(start);
			lsEnd.Add(item.GetEndTime());
		}
	}

	public int getHouseID() {
		return houseId;
	}

	public List<BoardItemTo> getListItemTo() {
		return lsItemTo;
	}

	public List<BoardItemTo> getListItemFinished() {
		return lsItemFinished;
	}

	public void CreateNewItemTo(int compoundId) {
		BoardItemTo item = new BoardItemTo(this);
		item.Create(houseId, compoundId);
		lsItemTo.Add(item);
		setQueueTime();
	}

	/// <summary>
	/// The finished item goes into storage, unless the warehouse refuses it.
	/// </summary>
	public void onFinishedPress(int index) {
		BoardItemTo item = lsItemFinished[index];
		if(Info.addNum(item.getID(), item.getInfo().compoundNum)) {
			lsItemFinished.RemoveAt(index);
		}
	}

	/// <summary>
	/// Shows the body's model of the level ("Level1".."Level3"); an upgrade also times the queue
	/// again with the level's speed.
	/// </summary>
	public void initHouseMode(int level, bool isUpgrade) {
		for(int i = 1; i <= 3; i++) {
			getBody().Find("Level" + i).gameObject.active = i == Mathf.Max(level, 1);
		}
		if(isUpgrade) {
			setQueueTime();
		}
	}

	public override bool isNote() {
		return lsItemFinished.Count > 0;
	}

	/// <summary>
	/// An item just finished (paid, saved at once) is saved with the output it moves to.
	/// </summary>
	protected override string getJson() {
		List<BoardItemTo> lsFinished = new List<BoardItemTo>(lsItemFinished);
		StringBuilder sb = new StringBuilder();
		sb.Append("{\nitemTo:[");
		for(int i = 0; i < lsItemTo.Count; i++) {
			BoardItemTo item = lsItemTo[i];
			if(item.getState() == Cons.ProduceState.Finished) {
				lsFinished.Add(item);
				continue;
			}
			sb.Append("{id:").Append(item.getID()).Append(",status:").Append((int)item.getState());
			sb.Append(",startTime:").Append(item.getStartTime()).Append("},");
		}
		sb.Append("],\nfinished:[");
		for(int i = 0; i < lsFinished.Count; i++) {
			sb.Append("{id:").Append(lsFinished[i].getID()).Append("},");
		}
		sb.Append("],\n}");
		return sb.ToString();
	}

	/// <summary>
	/// Each item's state comes back from the clock, so production went on while the game was
	/// closed.
	/// </summary>
	protected override void readJsonData(string strData) {
		JSONNode node = JSONNode.Parse(strData);
		JSONNode ls = node["itemTo"];
		for(int i = 0; i < ls.Count; i++) {
			BoardItemTo item = new BoardItemTo(this);
			item.readJson(houseId, ls[i]);
			lsItemTo.Add(item);
		}
		ls = node["finished"];
		for(int i = 0; i < ls.Count; i++) {
			BoardItemTo item = new BoardItemTo(this);
			item.readJsonFinished(ls[i]);
			lsItemFinished.Add(item);
		}
	}
}
