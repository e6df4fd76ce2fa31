/*
 * Holds a walkable graph of waypoints, the numbered children Cube1 to CubeN, and finds shortest
 * routes through it. Awake creates the farm list and the dicEnd map. Start copies 20 farm
 * transforms from FarmGroupZx and then runs three steps in order: initPos collects the waypoints
 * and maps each farm to its destination waypoint, initEdge fills an n-by-n matrix with MAX_DIS,
 * and setData writes the edge weights. getMinDisPath snaps the start onto the nearest waypoint
 * when needed and runs Dijkstra to the farm's mapped waypoint. The waypoint list and matrix are
 * static, while dicEnd is read through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubePos1 : MonoBehaviour {

	public static CubePos1 instance = null;//指向自己的指针。
	
	/// <summary>
	/// Index i holds the child named Cube(i+1), so index 0 is Cube1.
	/// </summary>
	private static List<Transform> listPos = new List<Transform>();
    /// <summary>
    /// disMatrix[a][b] is the truncated distance between waypoints a and b, or MAX_DIS when no edge
    /// joins them; it stays symmetric.
    /// </summary>
    private static int[][] disMatrix;

    /// <summary>
    /// Means no edge and also seeds each minimum search: any sum that includes a missing edge is at
    /// least MAX_DIS and never beats it, so real routes must total under 100000.
    /// </summary>
    public static int MAX_DIS = 100000;

	// 用于记录农场中的货物对应着水塔的哪个位置
    public Dictionary<Transform, Transform> dicEnd;

    void Awake()
    {
		dicEnd = new Dictionary<Transform, Transform>();
		instance = this;
		
		lsTrFarm = new List<Transform>();
    }

    // Use this for initialization
    void Start () {
		
		// 注意 ，农场对应水塔位置是有顺序的。
		for(int i = 0; i < 20; i ++)
		{
			// Needs FarmGroupZx.instance set, with at least 20 entries in lsTrCubeBuy, before this
			// Start runs.
			lsTrFarm.Add(FarmGroupZx.instance.lsTrCubeBuy[i]);
		}   
		
        // initEdge sizes the matrix from listPos, and the getCube calls in setData need listPos
        // filled, so these three must run in this order.
        initPos();
        initEdge();
        setData();
    }

    private void initPos()
    {
        // Cleared first because the list is static and would otherwise keep the waypoints from an
        // earlier Start.
        listPos.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Looks children up by name rather than by child order, and a missing name stores null
            // at that index; with 64 children this yields Cube1 to Cube64 at indexes 0 to 63.
            Transform tr = transform.Find("Cube" + (i + 1));
            listPos.Add(tr);
        }
		// Dictionary.Add throws on a repeated key, so the 20 farm transforms must be distinct;
		// farm i gets the waypoint on its own line, so lsTrCubeBuy order decides the mapping.
		dicEnd.Add(instance.lsTrFarm[0], getCube(56));
		dicEnd.Add(instance.lsTrFarm[1], getCube(64));
		dicEnd.Add(instance.lsTrFarm[2], getCube(63));
		dicEnd.Add(instance.lsTrFarm[3], getCube(62));
		dicEnd.Add(instance.lsTrFarm[4], getCube(61));
		dicEnd.Add(instance.lsTrFarm[5], getCube(60));
		dicEnd.Add(instance.lsTrFarm[6], getCube(27));
		dicEnd.Add(instance.lsTrFarm[7], getCube(59));
		dicEnd.Add(instance.lsTrFarm[8], getCube(57));
		dicEnd.Add(instance.lsTrFarm[9], getCube(55));
		dicEnd.Add(instance.lsTrFarm[10], getCube(51));
		dicEnd.Add(instance.lsTrFarm[11], getCube(50));
		dicEnd.Add(instance.lsTrFarm[12], getCube(43));
		dicEnd.Add(instance.lsTrFarm[13], getCube(42));
		dicEnd.Add(instance.lsTrFarm[14], getCube(38));
		dicEnd.Add(instance.lsTrFarm[15], getCube(30));
		dicEnd.Add(instance.lsTrFarm[16], getCube(29));
		dicEnd.Add(instance.lsTrFarm[17], getCube(28));
		dicEnd.Add(instance.lsTrFarm[18], getCube(20));
		dicEnd.Add(instance.lsTrFarm[19], getCube(19));
    }
	private List<Transform> lsTrFarm;

    public static Transform getCube(int i)
    {
        // Numbers are 1-based: getCube(1) returns listPos[0], and 0 or a number past the count
        // throws.
        return listPos[i - 1];
    }

    private void initEdge()
    {
        // The diagonal is MAX_DIS too, so no waypoint has an edge to itself.
        int num = listPos.Count;
        disMatrix = new int[num][];
        for (int i = 0; i < disMatrix.Length; i++)
        {
            disMatrix[i] = new int[num];
            for (int j = 0; j < disMatrix[i].Length; j++)
            {
                disMatrix[i][j] = MAX_DIS;
            }
        }
    }

    private static void setEdge(Transform trCube1, Transform trCube2)
    {
        // A transform not in listPos gives index -1, and the array access below then throws.
        int index1 = listPos.IndexOf(trCube1);
        int index2 = listPos.IndexOf(trCube2);
        // The cast truncates: waypoints 12.9 units apart get weight 12.
        int dis = (int)Vector3.Distance(trCube1.position, trCube2.position);
        disMatrix[index1][index2] = dis;
        disMatrix[index2][index1] = dis;
    }

    private static void setEdge(int num1, int num2)
    {
        setEdge(getCube(num1), getCube(num2));
    }

    private static void setEdgeMaxDis(Transform trCube1, Transform trCube2)
    {
        int index1 = listPos.IndexOf(trCube1);
        int index2 = listPos.IndexOf(trCube2);
        disMatrix[index1][index2] = MAX_DIS;
        disMatrix[index2][index1] = MAX_DIS;
    }

    private static void setEdgeMaxDis(int num1, int num2)
    {
        setEdgeMaxDis(getCube(num1), getCube(num2));
    }

    /// <summary>
    /// The graph is undirected. Any waypoint left out of these calls is unreachable.
    /// </summary>
    private void setData()
    {
        // Corridor edges between route waypoints; each pair is listed once, since setEdge writes
        // both directions.
        setEdge(1, 2);
        setEdge(1, 10);
        setEdge(2, 3);
        setEdge(2, 8);
        setEdge(10, 9);
        setEdge(10, 11);
        setEdge(3, 4);
        setEdge(3, 7);
        setEdge(8, 7);
        setEdge(8, 9);
        setEdge(9, 12);
        setEdge(11, 12);
        setEdge(11, 21);
        setEdge(4, 5);
        setEdge(7, 6);
        setEdge(7, 13);
        setEdge(12, 13);
        setEdge(21, 22);
        setEdge(5, 6);
        setEdge(5, 15);
        setEdge(6, 14);
        setEdge(13, 14);
        setEdge(22, 23);
        setEdge(15, 14);
        setEdge(15, 16);
        setEdge(14, 25);
        setEdge(23, 24);
        setEdge(16, 17);
        setEdge(25, 24);
        setEdge(25, 26);
        setEdge(24, 58);
        setEdge(17, 18);
        setEdge(17, 34);
        setEdge(26, 18);
        setEdge(58, 45);
        setEdge(18, 32);
        setEdge(34, 35);
        setEdge(45, 31);
        setEdge(45, 54);
        setEdge(32, 31);
        setEdge(32, 33);
        setEdge(35, 36);
        setEdge(54, 53);
        setEdge(33, 37);
        setEdge(36, 37);
        setEdge(53, 48);
        setEdge(53, 52);
        setEdge(37, 39);
        setEdge(48, 47);
        setEdge(48, 49);
        setEdge(52, 49);
        setEdge(39, 40);
        setEdge(47, 46);
        setEdge(40, 41);
        setEdge(46, 44);
        setEdge(41, 44);


        // Edges from here on join each farm's destination waypoint to the corridor waypoints next
        // to it, such as 56 to 33, 35 and 37, so a route can end there.
        setEdge(33, 56);
        setEdge(35, 56);
        setEdge(37, 56);

        setEdge(44, 64);
        setEdge(46, 64);
        setEdge(46, 63);
        setEdge(44, 63);

        setEdge(32, 62);
        setEdge(33, 62);
        setEdge(31, 61);
        setEdge(14, 60);
        setEdge(25, 60);

        setEdge(24, 27);
        setEdge(58, 27);
        setEdge(24, 59);
        setEdge(58, 59);

        setEdge(44, 57);
        setEdge(46, 57);
        setEdge(44, 55);
        setEdge(46, 55);
        setEdge(46, 51);
        setEdge(44, 51);
        setEdge(31, 50);
        setEdge(32, 50);
        
        setEdge(25, 43);
        setEdge(26, 43);

        setEdge(24, 42);
        setEdge(25, 42);


        setEdge(24, 38);
        setEdge(25, 38);

        setEdge(46, 30);
        setEdge(44, 30);

        setEdge(41, 29);
        setEdge(44, 29);

        setEdge(24, 28);
        setEdge(27, 28);
        setEdge(58, 28);

        setEdge(34, 20);
        setEdge(32, 20);

        setEdge(33, 20);
        setEdge(62, 20);

        setEdge(46, 19);
        setEdge(47, 19);
    }

    public static int getDis(Transform tr1, Transform tr2)
    {
        // Returns MAX_DIS for unconnected waypoints, including the same waypoint passed twice.
        int index1 = listPos.IndexOf(tr1);
        int index2 = listPos.IndexOf(tr2);
        return disMatrix[index1][index2];
    }

    public static List<Transform> getPath(List<Transform> list0, Transform tr)
    {
        // Builds a new list each time, so the paths stored for different settled waypoints never
        // share storage: getPath([A, B], C) gives [A, B, C] and getPath(null, C) gives [C].
        List<Transform> list = new List<Transform>();
        if (list0 != null)
        {
            list.AddRange(list0);
        }
        list.Add(tr);
        return list;
    }

    /// <summary>
    /// 少角度中返回的最近点。
    /// </summary>
    public static Transform getMinAngleDisPos(Transform trMachine, ref float delAngle)
    {
        float minDis = CubePos1.MAX_DIS;
        Transform minTr = null;
        
        for (int i = 0; i < listPos.Count; i++)
        {
            Transform tr0 = listPos[i];
            float dis = Vector3.Distance(trMachine.position, tr0.position);
            Vector3 delPos = tr0.position - trMachine.position;
          

            //判断与前方的夹角
            float forwardAngle = Mh.getAngleOfTwoVector(delPos, trMachine.transform.forward);
            if (forwardAngle > 90)
            {
                continue;
            }
            //判断左右
            float angle = Mh.atan2(delPos.x, delPos.z);
            float delAngle0 = Mh.getAngle180(angle - trMachine.eulerAngles.y);

            // Among the waypoints kept, the nearest wins. delAngle is written only on a new best,
            // so when no waypoint is kept the method returns null and leaves the caller's delAngle
            // unchanged.
            if (dis < minDis)
            {
                minDis = dis;
                minTr = tr0;
                delAngle = delAngle0;
            }
        }
        return minTr;
    }

    /// <summary>
    /// 已知起点 和 终点，求最短路径。输出为一组点的集合。
    /// 现在是知道起点和终点 ，但是终点不一定和所有的地图上的点有直线连接(有些地方 比如超市门口附近)，我们需要重新找到离起点最近的点，作为起点。
    /// </summary>
    public static List<Transform> getMinDisPath(Transform trStart, Transform trEnd)
    {
		// The indexer throws KeyNotFoundException when trEnd is not one of the mapped farms; tr is
		// null only if initPos did not find the mapped child CubeN.
		Transform tr = instance.dicEnd[trEnd];
        if (tr == null)
        {
            return new List<Transform>();
        }

        // 现在是知道起点和终点 ，但是起点不一定和所有的地图上的点有直线连接(有些地方 比如超市门口附近)，我们需要重新找到离起点最近的点，作为起点。

        if (!listPos.Contains(trStart))
        {
            int minDis = MAX_DIS;
            Transform minTr = null;
            for (int i = 0; i < listPos.Count; i++)
            {
                Transform tr0 = listPos[i];
                int dis = (int)Vector3.Distance(trStart.position, tr0.position);
                // Distances are truncated and compared with a strict less-than, so 4.7 and 4.2
                // both count as 4 and the one earlier in listPos wins.
                if (dis < minDis)
                {
                    minDis = dis;
                    minTr = tr0;
                }
            }
            trStart = minTr;
        }
        // When the start is already the destination, the path has one element.
        if (trStart == tr)
        {
            return getPath(null, trStart);
        }

        // Dijkstra by scanning every settled/unsettled pair each round, O(n^3). listDis and
        // listPath run parallel to listSet, giving the distance and path at the same index.
        List<Transform> listSet = new List<Transform>();
        List<Transform> listUnuse = new List<Transform>();
        for (int i = 0; i < listPos.Count; i++)
        {
            Transform tr0 = listPos[i];
            if (tr0 == trStart)
            {
                listSet.Add(tr0);
            }
            else
            {
                listUnuse.Add(tr0);
            }
        }

        List<int> listDis = new List<int>();
        List<List<Transform>> listPath = new List<List<Transform>>();
        listDis.Add(0);
        // Index 0 of listDis and listPath is the start: distance 0, path [start].
        listPath.Add(getPath(null, trStart));

        while (listUnuse.Count > 0)
        {
            // Each round settles the unsettled waypoint with the smallest settled distance plus
            // edge weight; the strict less-than keeps the first pair found when two tie.
            int min = MAX_DIS;
            Transform minTr = null;
            List<Transform> minList = null;
            for (int i = 0; i < listSet.Count; i++)
            {
                Transform setTrTemp = listSet[i];
                int setDisTemp = listDis[i];
                List<Transform> setListTemp = listPath[i];
                for (int j = 0; j < listUnuse.Count; j++)
                {
                    Transform unuseTrTemp = listUnuse[j];
                    int dis = setDisTemp + getDis(setTrTemp, unuseTrTemp);
                    if (dis < min)
                    {
                        min = dis;
                        minTr = unuseTrTemp;
                        minList = getPath(setListTemp, unuseTrTemp);
                    }
                }
            }
            // No waypoint left is reachable, so the destination can't be reached.
            if (minTr == null)
            {
                return null;
            }
            // Added at the same index minTr takes in listSet, which keeps the three lists aligned.
            listDis.Add(min);
            listPath.Add(minList);

            listSet.Add(minTr);
            listUnuse.Remove(minTr);

            // Stops once the destination is settled; the returned path runs from the snapped start
            // to the destination waypoint, both included.
            if (minTr == tr)
            {
                return minList;
            }
        }
        return null;
    }

    private static void showPath(List<Transform> list)
    {
        string str = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            str  += list[i].name +",\t" ;
        }
        Debug.Log(str);
    }
}
