/*
 * Loads the grocery table from the "Grocery" config. Row 0 is skipped as a header, and each row
 * that Mh.isEmpty does not flag is read by column position into one GroceryInfo.
 */
using System.Collections.Generic;

/// <summary>
/// A good of the grocery: num of itemId for price Money1, from level unlock.
/// </summary>
public class GroceryInfo
{
	public int id;
	public int itemId;
	public int num;
	public int price;
	public int unlock;

	public GroceryInfo ()
	{
	}

	public static List<GroceryInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Grocery");
		string txt = Mh.readResourceFile (path);
		List<GroceryInfo> list = new List<GroceryInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static GroceryInfo getInfo (string str)
	{
		// Unlike the other tables, this one has no RETURN token handling, since every column is a
		// number. A row with fewer than five columns throws IndexOutOfRangeException.
		string[] array = str.Split (',');
		GroceryInfo info = new GroceryInfo ();
		info.id = Mh.parseInt (array [0]);
		info.itemId = Mh.parseInt (array [1]);
		info.num = Mh.parseInt (array [2]);
		info.price = Mh.parseInt (array [3]);
		info.unlock = Mh.parseInt (array [4]);
		return info;
	}
}
