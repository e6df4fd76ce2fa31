using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The harbor's order (building 116): BoardB's logic on Global.curBoardCMissionID and its crates.
/// </summary>
public class BoardC : BoardB
{
	public static new BoardC instance;
	
	void Awake()
	{
		instance = this;
		buildingId = 116;
	}
	
	protected override List<BigOrderInfo> getOrders()
	{
		return Info.getShipOrderListByLevel(Global.curLevel);
	}
	
	protected override int getId()
	{
		return Global.curBoardCMissionID;
	}
	
	protected override void setOrder(int id)
	{
		Global.curBoardCMissionID = id;
		clearCrates(Global.curBoardCMissionStatus, Global.curBoardCMissionIndex);
	}
}
