using System.Collections.Generic;

public class ExpInfo
{
	public int level;
	/// <summary>
	/// Total xp that ends this level.
	/// </summary>
	public int exp;
	/// <summary>
	/// Money2 paid on reaching this level.
	/// </summary>
	public int bonus;
	/// <summary>
	/// Farm plots the player may own at this level.
	/// </summary>
	public int farmLimit;

	public ExpInfo ()
	{
	}

	public static List<ExpInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Exp");
		string txt = Mh.readResourceFile (path);
		List<ExpInfo> list = new List<ExpInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static ExpInfo getInfo (string str)
	{
		string[] array = str.Split (',');
		ExpInfo info = new ExpInfo ();
		info.level = Mh.parseInt (array [0]);
		info.exp = Mh.parseInt (array [1]);
		info.bonus = Mh.parseInt (array [2]);
		info.farmLimit = Mh.parseInt (array [3]);
		return info;
	}
}
