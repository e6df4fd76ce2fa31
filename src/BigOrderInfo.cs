/*
 * Loads the train or ship order table into BigOrderInfo rows, one for each non-empty line after
 * the first; getInfo reads the comma-separated columns in a fixed order.
 */
using System.Collections.Generic;

/// <summary>
/// A train or ship order: 8 crates, and a bonus when all are filled.
/// </summary>
public class BigOrderInfo
{
	public int id;
	public int unlockLevel;
	public int totalCoin;
	public int totalExp;
	public List<ItemNum> lsProduce;

	public BigOrderInfo ()
	{
	}

	public static List<BigOrderInfo> readInfo (Cons.MissionBigType type)
	{
		// Any type other than Train reads the ship table.
		string path = Global.getConfigPath (type == Cons.MissionBigType.Train ? "TrainOrders" : "ShipOrders");
		string txt = Mh.readResourceFile (path);
		List<BigOrderInfo> list = new List<BigOrderInfo> ();
		string[] array = txt.Split ('\n');

		// Starting at 1 skips the table's first line, its header row.
		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static BigOrderInfo getInfo (string str)
	{
		string[] array = str.Split (',');
		BigOrderInfo info = new BigOrderInfo ();
		info.id = Mh.parseInt (array [0]);
		info.unlockLevel = Mh.parseInt (array [1]);
		info.totalCoin = Mh.parseInt (array [2]);
		info.totalExp = Mh.parseInt (array [3]);
		info.lsProduce = ItemNum.parseList (array [4]);
		return info;
	}
}
