using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Math, string, resource and transform helpers. Angles are in degrees.
/// </summary>
public static class Mh
{
	/// <summary>
	/// Wraps an angle into (-180, 180].
	/// </summary>
	public static float getAngle180(float angle)
	{
		angle = getAngle0To360(angle);
		if(angle > 180)
		{
			angle -= 360;
		}
		return angle;
	}

	/// <summary>
	/// Wraps an angle into [0, 360).
	/// </summary>
	public static float getAngle0To360(float angle)
	{
		angle = angle % 360;
		if(angle < 0)
		{
			angle += 360;
		}
		return angle;
	}

	/// <summary>
	/// Wraps an angle into [a, b), where b - a is 360.
	/// </summary>
	public static float getAngleAToB(float angle, float a, float b)
	{
		return a + getAngle0To360(angle - a);
	}

	/// <summary>
	/// The angle between two directions, 0 to 180.
	/// </summary>
	public static float getIncludedAngle(float a, float b)
	{
		return Mathf.Abs(getAngle180(a - b));
	}

	public static float clampAngle(float angle)
	{
		return getAngle0To360(angle);
	}

	public static float atan2(float y, float x)
	{
		return Mathf.Atan2(y, x) * 180f / Mathf.PI;
	}

	public static float sinDeg(float angle)
	{
		return Mathf.Sin(angle * Mathf.PI / 180f);
	}

	public static float cosDeg(float angle)
	{
		return Mathf.Cos(angle * Mathf.PI / 180f);
	}

	public static float getAngleOfTwoVector(Vector3 a, Vector3 b)
	{
		return Vector3.Angle(a, b);
	}

	public static float getLength(float a, float b)
	{
		return Mathf.Sqrt(a * a + b * b);
	}

	public static float getDis(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b);
	}

	public static Vector3 setVector3Y(Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	/// <summary>
	/// Frame-rate scale: 1 at 30 frames a second.
	/// </summary>
	public static float getRate()
	{
		return Time.deltaTime * 30f;
	}

	/// <summary>
	/// A quoted "(x,y,z)", so the save text's parser keeps it as one value.
	/// </summary>
	public static string vec3Str(Vector3 v)
	{
		return "\"(" + v.x.ToString("R", CultureInfo.InvariantCulture) + ","
			+ v.y.ToString("R", CultureInfo.InvariantCulture) + ","
			+ v.z.ToString("R", CultureInfo.InvariantCulture) + ")\"";
	}

	public static Vector3 strVec3(string str)
	{
		string[] array = str.Trim().Trim('"', '(', ')').Split(',');
		return new Vector3(float.Parse(array[0], CultureInfo.InvariantCulture),
			float.Parse(array[1], CultureInfo.InvariantCulture),
			float.Parse(array[2], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// "mm:ss"; minutes may pass 59.
	/// </summary>
	public static string formatTime(int seconds)
	{
		if(seconds < 0)
		{
			seconds = 0;
		}
		return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// "hh:mm:ss".
	/// </summary>
	public static string formatTimeWithHour(int seconds)
	{
		if(seconds < 0)
		{
			seconds = 0;
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// min included, max excluded.
	/// </summary>
	public static int getRandom(int min, int max)
	{
		return Random.Range(min, max);
	}

	/// <summary>
	/// Buildings are 1xx; items are 2xx.
	/// </summary>
	public static bool isBuildingId(int id)
	{
		return id >= 100 && id < 200;
	}

	/// <summary>
	/// Moves a UI transform far off screen; setVisible brings it back.
	/// </summary>
	public static void setInvisible(Transform tr)
	{
		Vector3 pos = tr.localPosition;
		if(pos.x < OFF_SCREEN / 2)
		{
			pos.x += OFF_SCREEN;
			tr.localPosition = pos;
		}
	}

	public static void setVisible(Transform tr)
	{
		Vector3 pos = tr.localPosition;
		if(pos.x >= OFF_SCREEN / 2)
		{
			pos.x -= OFF_SCREEN;
			tr.localPosition = pos;
		}
	}

	private const float OFF_SCREEN = 10000f;

	public static int findIndex(List<Transform> list, Transform tr)
	{
		return list.IndexOf(tr);
	}

	public static Transform createObject(GameObject prefab, Transform parent, string name)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform tr = go.transform;
		tr.parent = parent;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		go.name = name;
		return tr;
	}

	public static string readResourceFile(string path)
	{
		return (Resources.Load(path) as TextAsset).text;
	}

	public static bool isEmpty(string str)
	{
		return str == null || str.Trim().Length == 0;
	}

	/// <summary>
	/// A blank cell is 0.
	/// </summary>
	public static int parseInt(string str)
	{
		str = str.Trim();
		if(str.Length == 0)
		{
			return 0;
		}
		return int.Parse(str, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Table text writes a comma as COMMA, since ',' separates the cells.
	/// </summary>
	public static string ReplaceComma(string str)
	{
		return str.Replace("COMMA", ",").TrimEnd('\r');
	}
}
