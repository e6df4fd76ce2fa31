using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The harbor's order (building 116): owns Global.curBoardCMissionID, the crate states
/// (1 = filled) and the crate order, saved by PrefHandle.WriteMission. The id stays -1 until the
/// harbor's level is reached.
/// </summary>
public class BoardC : MonoBehaviour
{
	public static BoardC instance;
	
	private MissionBig missionBig;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		if (Global.curBoardCMissionID < 0)
		{
			TryUnlock();
		}
	}
	
	public void TryUnlock()
	{
		if (Global.curLevel < Info.getBuildingInfoById(116).unlockLevel)
		{
			return;
		}
		List<BigOrderInfo> lsOrder = Info.getShipOrderListByLevel(Global.curLevel);
		setOrder(lsOrder[0].id);
	}
	
	public void setMissionBig(MissionBig mb)
	{
		missionBig = mb;
	}
	
	/// <summary>
	/// After a delivery another order of the level comes, a different one when there is a choice.
	/// </summary>
	public void Refresh()
	{
		List<BigOrderInfo> lsOrder = Info.getShipOrderListByLevel(Global.curLevel);
		int index = Mh.getRandom(0, lsOrder.Count);
		if (lsOrder.Count > 1 && lsOrder[index].id == Global.curBoardCMissionID)
		{
			index = (index + 1) % lsOrder.Count;
		}
		setOrder(lsOrder[index].id);
	}
	
	/// <summary>
	/// All crates empty, in a shuffled order.
	/// </summary>
	private void setOrder(int id)
	{
		Global.curBoardCMissionID = id;
		int[] status = Global.curBoardCMissionStatus;
		int[] index = Global.curBoardCMissionIndex;
		for (int i = 0; i < status.Length; i ++)
		{
			status[i] = 0;
			index[i] = i;
		}
		for (int i = index.Length - 1; i > 0; i --)
		{
			int j = Mh.getRandom(0, i + 1);
			int t = index[i];
			index[i] = index[j];
			index[j] = t;
		}
		PrefHandle.WriteMission();
	}
}
