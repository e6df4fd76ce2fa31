using System.Collections.Generic;

/// <summary>
/// One row a ranch; id is the ranch building id.
/// </summary>
public class AnimalInfo
{
	public int id;
	public string name;
	/// <summary>
	/// Money1 for one animal.
	/// </summary>
	public int cost;
	/// <summary>
	/// Seconds from feeding to full.
	/// </summary>
	public int eatTime;

	public AnimalInfo ()
	{
	}

	public static List<AnimalInfo> readInfo ()
	{
		string path = Global.getConfigPath ("Animals");
		string txt = Mh.readResourceFile (path);
		List<AnimalInfo> list = new List<AnimalInfo> ();
		string[] array = txt.Split ('\n');

		for (int i = 1; i < array.Length; i++) {
			if (!Mh.isEmpty (array [i])) {
				list.Add (getInfo (array [i]));
			}
		}

		return list;
	}

	private static AnimalInfo getInfo (string str)
	{
		string[] array = str.Split (',');
		AnimalInfo info = new AnimalInfo ();
		info.id = Mh.parseInt (array [0]);
		info.name = Mh.ReplaceComma (array [1]);
		info.cost = Mh.parseInt (array [2]);
		info.eatTime = Mh.parseInt (array [3]);
		return info;
	}
}
