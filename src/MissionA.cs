using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One order of the order board: the items it asks for and its rewards. After a delete the slot
/// counts down to the next order; after a delivery the truck is out until the next order comes.
/// Times are seconds on the TimeService clock.
/// </summary>
public class MissionA
{
	private const int STATE_OPEN = 0;
	private const int STATE_REFRESH = 1;
	private const int STATE_DELIVER = 2;
	
	private const int DELIVER_TIME = 30;
	
	private List<ItemNum> lsRequire = new List<ItemNum>();
	private int goldReward;
	private int expReward;
	private int state;
	private long endTime;
	private MissionANote missionANote;
	
	public List<ItemNum> getLsRequire()
	{
		return lsRequire;
	}
	
	public void setMissionANote(MissionANote note)
	{
		missionANote = note;
	}
	
	public bool isRefreshing()
	{
		return state != STATE_OPEN;
	}
	
	public bool isRefreshType()
	{
		return state == STATE_REFRESH;
	}
	
	public int getRefreshLeftTime()
	{
		long left = endTime - TimeService.nowSec;
		return left > 0 ? (int)left : 0;
	}
	
	public int getGoldReward()
	{
		return goldReward;
	}
	
	public int getExpReward()
	{
		return expReward;
	}
	
	public bool CheckComplete()
	{
		if (isRefreshing())
		{
			return false;
		}
		for (int i = 0; i < lsRequire.Count; i ++)
		{
			if (Info.getItemNum(lsRequire[i].id) < lsRequire[i].num)
			{
				return false;
			}
		}
		return true;
	}
	
	public void setRefreshing()
	{
		setWaiting(STATE_REFRESH, Info.getProInfoByLevel(Global.curLevel).refreshTime);
	}
	
	public void setDeliver()
	{
		setWaiting(STATE_DELIVER, DELIVER_TIME);
	}
	
	private void setWaiting(int newState, int seconds)
	{
		state = newState;
		endTime = TimeService.nowSec + seconds;
		BoardA.instance.CheckMissionComplete();
	}
	
	public void GainMission()
	{
		for (int i = 0; i < lsRequire.Count; i ++)
		{
			Info.subNum(lsRequire[i].id, lsRequire[i].num);
		}
		Global.AddMoney1(goldReward);
		Global.AddXp(expReward);
		MissionBoard.instance.ShowWoman(goldReward, expReward);
	}
	
	/// <summary>
	/// Up to the level's number of kinds (ProInfo) of the items the level has unlocked; the
	/// rewards are what the items sell for and their exp bonus.
	/// </summary>
	public void CreateOrder()
	{
		state = STATE_OPEN;
		lsRequire.Clear();
		List<ItemBasicInfo> lsItem = Info.getLsItemBasicInfoByLevel(Global.curLevel);
		ProInfo pro = Info.getProInfoByLevel(Global.curLevel);
		int kind = Mh.getRandom(1, pro.itemKinds + 1);
		for (int i = 0; i < kind && lsItem.Count > 0; i ++)
		{
			ItemBasicInfo info = lsItem[Mh.getRandom(0, lsItem.Count)];
			lsItem.Remove(info);
			lsRequire.Add(new ItemNum(info.id, Mh.getRandom(pro.minNum, pro.maxNum + 1)));
		}
		setReward();
	}
	
	private void setReward()
	{
		goldReward = 0;
		expReward = 0;
		for (int i = 0; i < lsRequire.Count; i ++)
		{
			ItemBasicInfo info = Info.getItemBasicInfoById(lsRequire[i].id);
			goldReward += info.sellPrice * lsRequire[i].num;
			expReward += info.expBonus * lsRequire[i].num;
		}
	}
	
	/// <summary>
	/// True when the waiting time is over and a new order has come.
	/// </summary>
	public bool Update()
	{
		if (isRefreshing() && TimeService.nowSec >= endTime)
		{
			CreateOrder();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The note is a child of the board dialog and is gone once the board closes.
	/// </summary>
	public void Sync()
	{
		if (missionANote != null)
		{
			missionANote.Sync();
		}
	}
	
	public void getJson(StringBuilder sb)
	{
		sb.Append("{state:").Append(state).Append(",endTime:").Append(endTime).Append(",require:[");
		for (int i = 0; i < lsRequire.Count; i ++)
		{
			sb.Append("{id:").Append(lsRequire[i].id).Append(",num:").Append(lsRequire[i].num).Append("},");
		}
		sb.Append("]}");
	}
	
	public void readJson(JSONNode node)
	{
		state = node["state"].AsInt;
		endTime = node["endTime"].AsLong;
		lsRequire.Clear();
		JSONNode require = node["require"];
		for (int i = 0; i < require.Count; i ++)
		{
			lsRequire.Add(new ItemNum(require[i]["id"].AsInt, require[i]["num"].AsInt));
		}
		setReward();
	}
}
