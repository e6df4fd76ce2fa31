using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The train station's order (building 115): owns Global.curBoardBMissionID, the crate states
/// (1 = filled) and the crate order, saved by PrefHandle.WriteMission. The id stays -1 until the
/// station's level is reached. BoardC does the same for the harbor.
/// </summary>
public class BoardB : MonoBehaviour
{
	public static BoardB instance;
	
	private MissionBig missionBig;
	protected int buildingId = 115;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		if (getId() < 0)
		{
			TryUnlock();
		}
	}
	
	public void TryUnlock()
	{
		if (Global.curLevel < Info.getBuildingInfoById(buildingId).unlockLevel)
		{
			return;
		}
		setOrder(getOrders()[0].id);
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
		List<BigOrderInfo> lsOrder = getOrders();
		int index = Mh.getRandom(0, lsOrder.Count);
		if (lsOrder.Count > 1 && lsOrder[index].id == getId())
		{
			index = (index + 1) % lsOrder.Count;
		}
		setOrder(lsOrder[index].id);
	}
	
	protected virtual List<BigOrderInfo> getOrders()
	{
		return Info.getTrainOrderListByLevel(Global.curLevel);
	}
	
	protected virtual int getId()
	{
		return Global.curBoardBMissionID;
	}
	
	protected virtual void setOrder(int id)
	{
		Global.curBoardBMissionID = id;
		clearCrates(Global.curBoardBMissionStatus, Global.curBoardBMissionIndex);
	}
	
	/// <summary>
	/// All crates empty, in a shuffled order.
	/// </summary>
	protected void clearCrates(int[] status, int[] index)
	{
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
