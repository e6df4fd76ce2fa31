/*
 * Loads the building table from the "Buildings" config. The text is split into rows on line feeds,
 * the first row is skipped, and each other row that Mh.isEmpty does not flag becomes one
 * BuildingInfo, whose columns getInfo reads in a fixed order. BoardB looks a row up by id through
 * Info and compares its unlockLevel with Global.curLevel.
 */
using System.Collections.Generic;

public class BuildingInfo
{
	public int id;
	public string name;
	public string desc;
	public int unlockLevel;
	/// <summary>
	/// Money1 to unlock; lv1Price and lv2Price raise level 1 to 2 and 2 to 3.
	/// </summary>
	public int lv0Price;
	public int lv1Price;
	public int lv2Price;
	/// <summary>
	/// Percent of production time saved from level 2.
	/// </summary>
	public int lv2Speed;
	public int lv2Unlock;
	public int lv3Unlock;
	public string lv2Desc;
	public string lv3Desc;
	/// <summary>
	/// Recipe ids (ItemCompoundInfo) the building makes.
	/// </summary>
	public List<int> lsProduce;

	public BuildingInfo ()
	{
	}

	public static List<BuildingInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Buildings");
		string txt = Mh.readResourceFile (path);
		List<BuildingInfo> list = new List<BuildingInfo> ();
		string[] array = txt.Split ('\n');

		// Starts at 1, so the first row is taken as a header and never parsed.
		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static BuildingInfo getInfo (string str)
	{
		// Rows were already cut on line feeds, so a line break inside a text cell is stored as the
		// token RETURN and restored here, before the columns are split.
		str = str.Replace ("RETURN", "\n");
		// Columns are read by position, 0 to 12, so a row with fewer than 13 columns throws
		// IndexOutOfRangeException.
		string[] array = str.Split (',');
		BuildingInfo info = new BuildingInfo ();
		info.id = Mh.parseInt (array [0]);
		info.name = Mh.ReplaceComma (array [1]);
		info.desc = Mh.ReplaceComma (array [2]);
		info.unlockLevel = Mh.parseInt (array [3]);
		info.lv0Price = Mh.parseInt (array [4]);
		info.lv1Price = Mh.parseInt (array [5]);
		info.lv2Price = Mh.parseInt (array [6]);
		info.lv2Speed = Mh.parseInt (array [7]);
		info.lv2Unlock = Mh.parseInt (array [8]);
		info.lv3Unlock = Mh.parseInt (array [9]);
		info.lv2Desc = Mh.ReplaceComma (array [10]);
		info.lv3Desc = Mh.ReplaceComma (array [11]);
		info.lsProduce = new List<int> ();
		// Column 12 holds recipe ids separated by ';'; pieces that Mh.isEmpty flags are dropped.
		string[] produce = array [12].Split (';');
		for (int i = 0; i < produce.Length; i++) {
			if (!Mh.isEmpty (produce [i])) {
				info.lsProduce.Add (Mh.parseInt (produce [i]));
			}
		}
		return info;
	}
}
