using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The order board's orders: six slots, of which only the first is open below level 5. Saved at
/// Global.getJsonPath(transform).
/// </summary>
public class BoardA : BaseType
{
	public static BoardA instance;
	
	private const int MISSION_COUNT = 6;
	private const int ALL_SLOT_LEVEL = 5;
	
	private List<MissionA> lsMission;
	
	protected override void myawake()
	{
		base.myawake();
		instance = this;
		lsMission = new List<MissionA>();
	}
	
	/// <summary>
	/// The tables and the level are read in MainCamera.Awake, so the orders are made here.
	/// </summary>
	protected override void mystart()
	{
		base.mystart();
		for (int i = 0; i < MISSION_COUNT; i ++)
		{
			lsMission.Add(new MissionA());
		}
		if (!readJson())
		{
			for (int i = 0; i < MISSION_COUNT; i ++)
			{
				lsMission[i].CreateOrder();
			}
			WriteJson();
		}
		CheckMissionComplete();
	}
	
	protected override void myupdate()
	{
		bool isNew = false;
		for (int i = 0; i < lsMission.Count; i ++)
		{
			if (lsMission[i].Update())
			{
				isNew = true;
			}
		}
		if (isNew)
		{
			WriteJson();
			CheckMissionComplete();
		}
	}
	
	/// <summary>
	/// Redraws the notes shown on the board and marks the mission button while an open slot's
	/// order can be handed in.
	/// </summary>
	public void CheckMissionComplete()
	{
		bool complete = false;
		for (int i = 0; i < lsMission.Count; i ++)
		{
			lsMission[i].Sync();
			if ((i == 0 || Global.curLevel >= ALL_SLOT_LEVEL) && lsMission[i].CheckComplete())
			{
				complete = true;
			}
		}
		BtnMission.instance.SetNote(complete);
	}
	
	public MissionA getMissionA(int index)
	{
		return lsMission[index];
	}
	
	protected override string getJson()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("{\nmissions:[\n");
		for (int i = 0; i < lsMission.Count; i ++)
		{
			lsMission[i].getJson(sb);
			sb.Append(",\n");
		}
		sb.Append("]\n}\n");
		return sb.ToString();
	}
	
	protected override void readJsonData(string strData)
	{
		JSONNode missions = JSONNode.Parse(strData)["missions"];
		for (int i = 0; i < lsMission.Count; i ++)
		{
			lsMission[i].readJson(missions[i]);
		}
	}
}
