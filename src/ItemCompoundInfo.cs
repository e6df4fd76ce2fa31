/*
 * Holds the recipe table from the "Compounds" config, read row by row like the other tables, and
 * checks and takes a recipe's ingredients from storage through Info. getMissingItems reports what
 * is short without changing storage. comsumeItems then removes the full amounts and does no check
 * of its own.
 */
using System.Collections.Generic;

/// <summary>
/// A recipe: its id is the item it makes.
/// </summary>
public class ItemCompoundInfo
{
	public int id;
	public string name;
	public int compoundNum;
	/// <summary>
	/// Seconds.
	/// </summary>
	public int requireTime;
	public List<ItemNum> lsItemBasic;

	public ItemCompoundInfo ()
	{
	}

	public static List<ItemCompoundInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Compounds");
		string txt = Mh.readResourceFile (path);
		List<ItemCompoundInfo> list = new List<ItemCompoundInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static ItemCompoundInfo getInfo (string str)
	{
		str = str.Replace ("RETURN", "\n");
		string[] array = str.Split (',');
		ItemCompoundInfo info = new ItemCompoundInfo ();
		info.id = Mh.parseInt (array [0]);
		info.name = Mh.ReplaceComma (array [1]);
		info.compoundNum = Mh.parseInt (array [2]);
		info.requireTime = Mh.parseInt (array [3]);
		info.lsItemBasic = ItemNum.parseList (array [4]);
		return info;
	}

	/// <summary>
	/// The ingredients short in storage, each with the count missing; empty when all are there.
	/// </summary>
	public List<ItemNum> getMissingItems ()
	{
		List<ItemNum> list = new List<ItemNum> ();
		for (int i = 0; i < lsItemBasic.Count; i++) {
			int have = Info.getItemNum (lsItemBasic [i].id);
			// Only the shortfall is listed: a recipe needing 3 of an item with 1 in storage yields
			// that id with 2.
			if (have < lsItemBasic [i].num) {
				list.Add (new ItemNum (lsItemBasic [i].id, lsItemBasic [i].num - have));
			}
		}
		return list;
	}

	public void comsumeItems ()
	{
		for (int i = 0; i < lsItemBasic.Count; i++) {
			// Takes each ingredient's full num, whatever is in storage; getMissingItems is the
			// only check in this class.
			Info.subNum (lsItemBasic [i].id, lsItemBasic [i].num);
		}
	}
}
