using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The train station's order (building 115): owns Global.curBoardBMissionID, the crate states
/// (1 = filled) and the crate order, saved by PrefHandle.WriteMission. The id stays -1 until the
/// station's level is reached.
/// </summary>
public class BoardB : MonoBehaviour
{
	public static BoardB instance;
	
	private MissionBig missionBig;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		if (Global.curBoardBMissionID < 0)
		{
			TryUnlock();
		}
	}
	
	public void TryUnlock()
	{
		if (Global.curLevel < Info.getBuildingInfoById(115).unlockLevel)
		{
			return;
		}
		List<BigOrderInfo> lsOrder = Info.getTrainOrderListByLevel(Global.curLevel);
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
		List<BigOrderInfo> lsOrder = Info.getTrainOrderListByLevel(Global.curLevel);
		int index = Mh.getRandom(0, lsOrder.Count);
		if (lsOrder.Count > 1 && lsOrder[index].id == Global.curBoardBMissionID)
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
		Global.curBoardBMissionID = id;
		int[] status = Global.curBoardBMissionStatus;
		int[] index = Global.curBoardBMissionIndex;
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
