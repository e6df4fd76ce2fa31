/*
 * Loads vehicle records from the Vehicles config resource. readInfo splits the text into lines,
 * and getInfo turns each kept line into a VehicleInfo from nine comma-separated fields in a fixed
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleInfo
{
	public int id;
	public string type;
	public int cls;
	public int parentId;
	public string name;
	public string info;
	public int speed;
	public int price;
	public string help;

	public VehicleInfo ()
	{
	}

	public static List<VehicleInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Vehicles");
		string txt = Mh.readResourceFile (path);
		List<VehicleInfo> list = new List<VehicleInfo> ();
		string[] array = txt.Split ('\n');

		// Starting at 1 skips the first line, and blank lines are skipped as well.
		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static VehicleInfo getInfo (string str)
	{
		// RETURN markers become newlines so text fields can hold line breaks. A line with fewer
		// than nine fields throws IndexOutOfRangeException.
		str = str.Replace ("RETURN", "\n");
		string[] array = str.Split (',');
		VehicleInfo info = new VehicleInfo ();
		info.id = Mh.parseInt (array [0]);
		info.type = array [1];
		info.cls = Mh.parseInt (array [2]);
		info.parentId = Mh.parseInt (array [3]);
		info.name = array [4];
		info.info = Mh.ReplaceComma (array [5]);
		info.speed = Mh.parseInt (array [6]);
		info.price = Mh.parseInt (array [7]);
		info.help = Mh.ReplaceComma (array [8]);
		return info;
	}
}
