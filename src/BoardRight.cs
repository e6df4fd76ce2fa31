/*
 * Shows a mission's required materials in a fixed set of slots, where slot i's transform and its
 * MissionMaterial script share index i in the two lists. setMissionA fills and shows the leading
 * slots and hides the rest, and Clear hides them all.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BoardRight : MonoBehaviour
{
	public List<Transform> lsTrMissionMaterial;
	private List<MissionMaterial> lsScMissionMaterial;
	
	private void Awake()
	{
		lsScMissionMaterial = new List<MissionMaterial>();
		for (int i = 0; i < lsTrMissionMaterial.Count; i ++)
		{
			lsScMissionMaterial.Add(lsTrMissionMaterial[i].GetComponent<MissionMaterial>());
		}
	}
	
	public void Clear()
	{
		for (int i = 0; i < lsScMissionMaterial.Count; i ++)
		{
			lsTrMissionMaterial[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	public void setMissionA(MissionA mission)
	{
		List<ItemNum> lsRequire = mission.getLsRequire();
		for (int i = 0; i < lsScMissionMaterial.Count; i ++)
		{
			// If the mission needs more items than there are slots, the extra requirements are not
			// shown.
			if (i < lsRequire.Count)
			{
				lsScMissionMaterial[i].setItemNum(lsRequire[i]);
				lsTrMissionMaterial[i].gameObject.SetActiveRecursively(true);
			}
			else
			{
				lsTrMissionMaterial[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public MissionMaterial getMissionMaterial(int index)
	{
		return lsScMissionMaterial[index];
	}
}
