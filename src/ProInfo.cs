using System.Collections.Generic;

/// <summary>
/// The shape of the order board's orders from a player level on.
/// </summary>
public class ProInfo
{
	public int level;
	/// <summary>
	/// How many different items an order asks for.
	/// </summary>
	public int itemKinds;
	public int minNum;
	public int maxNum;
	/// <summary>
	/// Seconds before a new order replaces a taken or deleted one.
	/// </summary>
	public int refreshTime;

	public ProInfo ()
	{
	}

	public static List<ProInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Pro");
		string txt = Mh.readResourceFile (path);
		List<ProInfo> list = new List<ProInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static ProInfo getInfo (string str)
	{
		string[] array = str.Split (',');
		ProInfo info = new ProInfo ();
		info.level = Mh.parseInt (array [0]);
		info.itemKinds = Mh.parseInt (array [1]);
		info.minNum = Mh.parseInt (array [2]);
		info.maxNum = Mh.parseInt (array [3]);
		info.refreshTime = Mh.parseInt (array [4]);
		return info;
	}
}
