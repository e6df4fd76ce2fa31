/*
 * Loads the item table from the "Items" config. The header row is skipped, and each other row that
 * Mh.isEmpty does not flag is read by getInfo into one ItemBasicInfo. RETURN tokens in its text
 * columns are turned back into line breaks.
 */
using System.Collections.Generic;

public class ItemBasicInfo
{
	public int id;
	public string name;
	public string desc;
	public int unlockLevel;
	public int expBonus;
	public int sellPrice;
	/// <summary>
	/// Money2 paid for one missing unit.
	/// </summary>
	public int goldPrice;
	/// <summary>
	/// Money2 per hour of time left, to finish at once.
	/// </summary>
	public int acceleratePrice;

	public ItemBasicInfo ()
	{
	}

	public static List<ItemBasicInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Items");
		string txt = Mh.readResourceFile (path);
		List<ItemBasicInfo> list = new List<ItemBasicInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static ItemBasicInfo getInfo (string str)
	{
		str = str.Replace ("RETURN", "\n");
		// Eight columns are read by position, 0 to 7. A shorter row throws
		// IndexOutOfRangeException, and since readInfo catches nothing, this stops the whole load.
		string[] array = str.Split (',');
		ItemBasicInfo info = new ItemBasicInfo ();
		info.id = Mh.parseInt (array [0]);
		info.name = Mh.ReplaceComma (array [1]);
		info.desc = Mh.ReplaceComma (array [2]);
		info.unlockLevel = Mh.parseInt (array [3]);
		info.expBonus = Mh.parseInt (array [4]);
		info.sellPrice = Mh.parseInt (array [5]);
		info.goldPrice = Mh.parseInt (array [6]);
		info.acceleratePrice = Mh.parseInt (array [7]);
		return info;
	}
}
