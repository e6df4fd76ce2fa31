using System.Collections.Generic;

/// <summary>
/// An item id and a count.
/// </summary>
public class ItemNum
{
	public int id;
	public int num;

	public ItemNum ()
	{
	}

	public ItemNum (int id, int num)
	{
		this.id = id;
		this.num = num;
	}

	/// <summary>
	/// Reads a table cell such as "201:2;222:1".
	/// </summary>
	public static List<ItemNum> parseList (string str)
	{
		List<ItemNum> list = new List<ItemNum> ();
		string[] array = str.Split (';');
		for (int i = 0; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				string[] pair = array [i].Split (':');
				list.Add (new ItemNum (Mh.parseInt (pair [0]), Mh.parseInt (pair [1])));
			}
		}
		return list;
	}
}
