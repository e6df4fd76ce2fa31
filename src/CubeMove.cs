/*
 * Turns a waypoint route into invisible marker cubes and steers the attached object through them,
 * frame by frame. The static getMovePath asks CubePos1 for the shortest route to a farm's mapped
 * waypoint. It creates one marker at each waypoint and stores the markers in the static listCube,
 * which every CubeMove instance reads. Each Update calls autoMove1, which turns toward the marker
 * at index, moves forward a fixed step and advances index once it is within 3 units. Awake empties
 * listCube, so getMovePath must run after the CubeMove objects have woken for a route to be
 * followed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeMove : MonoBehaviour {

    private const int LOC_RIGHT = 1;
    private const int LOC_UP = 2;
    private const int LOC_LEFT = 3;
    private const int LOC_BOTTOM = 4;

    /// <summary>
    /// Degree/radian factors used by cosDeg, sinDeg and atan2; they are static fields rather than
    /// constants.
    /// </summary>
    public static float angleToRadian = Mathf.PI / 180;
    public static float radianToAngle = 180 / Mathf.PI;

    /// <summary>
    /// Shared by every CubeMove: getMovePath replaces it and autoMove1 reads from it.
    /// </summary>
    private static List<Transform> listCube;

    private void Awake()
    {
        // Each instance's Awake swaps in a new empty list, dropping any route built before it.
        listCube = new List<Transform>();
    }

    // Use this for initialization
    private void Start () {
	}
	
    /// <summary>
    /// trEnd is the farm key looked up in CubePos1.dicEnd, not a waypoint. The result holds only
    /// newly created marker cubes, one per path waypoint, and never the waypoints themselves.
    /// </summary>
    public static List<Transform> getMovePath(Transform trMachine, Transform trStart, Transform trEnd)
    {
        // Can return null when the destination is unreachable, and the test below then throws on
        // listPath.Count.
        List<Transform> listPath = CubePos1.getMinDisPath(trStart, trEnd);
        List<Transform> list = new List<Transform>();
        // A single waypoint occurs when the start already is the destination waypoint; it gets one
        // marker, with trMachine as its predecessor.
        if (listPath.Count == 1)
        {
            addCubeNext(trMachine, listPath[0], null, list);
        }
        else
        {
            // An empty path skips this loop and yields no markers. For [A, B, C] the calls are
            // (trMachine, A, B), (A, B, C) and (B, C, null), which give markers at A, B and C in
            // that order.
            for (int i = 0; i < listPath.Count; i++)
            {
                Transform tr = listPath[i];
                if (i == 0)
                {
                    addCubeNext(trMachine, listPath[i], listPath[i+1], list);
                }
                else if (i == listPath.Count - 1)
                {
                    addCubeNext(listPath[i-1], listPath[i], null, list);
                }
                else
                {
                    addCubeNext(listPath[i-1], listPath[i], listPath[i+1], list);
                }
            }
        }
        // Replacing the shared list redirects every CubeMove at once; index is kept per instance,
        // and getMovePath does not reset it.
        listCube = list;
        return list;
    }

    private static void showPath(List<Transform> list)
    {
        string str = "move ";
        for (int i = 0; i < list.Count; i++)
        {
            str += list[i].name + ",\t";
        }
        Debug.Log(str);
    }

    /// <summary>
    /// Position in listCube of the marker being steered toward; it only ever grows.
    /// </summary>
    private int index = 0;

	// Update is called once per frame
	void Update () {
        autoMove1();
    }

    public static float cosDeg(float angle)
    {
        return Mathf.Cos(angle * angleToRadian);
    }

    public static float sinDeg(float angle)
    {
        return Mathf.Sin(angle * angleToRadian);
    }

    /// <summary>
    /// Takes dy before dx, as Mathf.Atan2 does, and returns degrees: atan2(1, 1) = 45.
    /// </summary>
    public static float atan2(float dy, float dx)
    {
        return Mathf.Atan2(dy, dx) * radianToAngle;
    }

    /// <summary>
    /// Steers along the markers of the last route that getMovePath built.
    /// </summary>
    private void autoMove1()
    {
        // Past the last marker, or on an empty route, the object stops moving.
        if (index >= listCube.Count)
        {
            return;
        }

        listCube[index].renderer.material.color = Color.red;
        Transform tr = listCube[index];
        Vector3 posDel = tr.position - transform.position;
        posDel = posDel.normalized;

        // Passing x as dy and z as dx measures the heading from +z toward +x, the same sense as
        // the yaw in eulerAngles.y; a target straight along +x gives atan2(1, 0) = 90.
        float desDeg = atan2(posDel.x, posDel.z);
        float curDeg = transform.eulerAngles.y;
        float convertDeg = Mh.getAngle180(desDeg - curDeg);

        // Turns by a share of the remaining difference each frame rather than snapping: a 90
        // degree difference with deltaTime 0.02 turns 90 * 0.02 * 3 = 5.4 degrees this frame.
        float nextDeg = curDeg + convertDeg * Time.deltaTime * 3;

        transform.eulerAngles = Mh.setVector3Y(transform.eulerAngles, nextDeg);

        // The forward step in local space is fixed per frame and not scaled by deltaTime, so at 60
        // frames per second it covers 9 units a second.
        transform.Translate(0, 0, 0.15f);

        // Turning is gradual, so the object may not pass exactly through a marker; the 3-unit
        // radius counts a near pass as reached.
        if (Vector3.Distance(transform.position, tr.position) < 3)
        {
            listCube[index].renderer.material.color = Color.white;
            index++;
        }
    }

    private void getDeltaPos()
    {
        Transform trA = GameObject.Find("Cube8A").transform;
        Transform trB = GameObject.Find("Cube8B").transform;
        Transform trC = GameObject.Find("Cube8C").transform;

        Transform trCenter = CubePos1.getCube(8);
        Vector3 delA = trCenter.InverseTransformPoint(trA.position);
        Vector3 delB = trCenter.InverseTransformPoint(trB.position);
        Vector3 delC = trCenter.InverseTransformPoint(trC.position);

        Transform trA7 = GameObject.Find("Cube7A").transform;
        Transform trB7 = GameObject.Find("Cube7B").transform;
        Transform trC7 = GameObject.Find("Cube7C").transform;

        Transform trCenter7 = CubePos1.getCube(7);
        Vector3 delA7 = trCenter7.InverseTransformPoint(trA7.position);
        Vector3 delB7 = trCenter7.InverseTransformPoint(trB7.position);
        Vector3 delC7 = trCenter7.InverseTransformPoint(trC7.position);
    }

    private static void addCubeBottomRight(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(2.6f, 0, -8.6f);
        Vector3 locB = new Vector3(3.8f, 0, -3.5f);
        Vector3 locC = new Vector3(9.2f, 0, -2.3f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeLeftBottom(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(-8.6f, 0, -2.6f);
        Vector3 locB = new Vector3(-3.5f, 0, -3.8f);
        Vector3 locC = new Vector3(-2.3f, 0, -9.1f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeUpLeft(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(-2.6f, 0, 8.6f);
        Vector3 locB = new Vector3(-3.8f, 0, 3.5f);
        Vector3 locC = new Vector3(-9.2f, 0, 2.3f);
        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeRightUp(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(8.6f, 0, 2.6f);
        Vector3 locB = new Vector3(3.5f, 0, 3.8f);
        Vector3 locC = new Vector3(2.3f, 0, 9.1f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeLeftUp(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(-3.3f, 0, -2.6f);
        Vector3 locB = new Vector3(1.5f, 0, -0.6f);
        Vector3 locC = new Vector3(3.2f, 0, 5.6f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeUpRight(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(-2.6f, 0, 3.3f);
        Vector3 locB = new Vector3(0.6f, 0, -1.5f);
        Vector3 locC = new Vector3(5.6f, 0, -3.2f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeRightBottom(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(3.3f, 0, 2.6f);
        Vector3 locB = new Vector3(-1.5f, 0, 0.6f);
        Vector3 locC = new Vector3(-3.2f, 0, -5.6f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }

    private static void addCubeBottomLeft(Transform trCube, List<Transform> list)
    {
        Vector3 locA = new Vector3(2.6f, 0, -3.3f);
        Vector3 locB = new Vector3(0.6f, 0, 1.5f);
        Vector3 locC = new Vector3(-5.6f, 0, 3.2f);

        createCube(trCube, locA, list);
        createCube(trCube, locB, list);
        createCube(trCube, locC, list);
    }


    private static void addCubeRight(Transform trCube, List<Transform> list)
    {
        Vector3 loc = new Vector3(3.1f, 0, 0);
        createCube(trCube, loc, list);
    }

    private static void addCubeLeft(Transform trCube, List<Transform> list)
    {
        Vector3 loc = new Vector3(-3.1f, 0, 0);
        createCube(trCube, loc, list);
    }

    private static void addCubeUp(Transform trCube, List<Transform> list)
    {
        Vector3 loc = new Vector3(0, 0, 3.1f);
        createCube(trCube, loc, list);
    }

    private static void addCubeBottom(Transform trCube, List<Transform> list)
    {
        Vector3 loc = new Vector3(0, 0, -3.1f);
        createCube(trCube, loc, list);
    }

    private static void addCubeOri(Transform trCube, List<Transform> list)
    {
        // A zero offset puts the marker on the waypoint's own position.
        Vector3 loc = Vector3.zero;
        createCube(trCube, loc, list);
    }

    /// <summary>
    /// loc is in trOri's local space, so the marker's position follows trOri's rotation and scale.
    /// </summary>
    private static Transform createCube(Transform trOri, Vector3 loc, List<Transform> list)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Transform tr = go.transform;
        tr.position = trOri.TransformPoint(loc);

        tr.parent = null;
        // Without its collider the marker takes no part in physics; Object.Destroy removes the
        // collider at the end of the frame.
        Destroy(tr.GetComponent<BoxCollider>());
        tr.localScale = trOri.localScale;
        // Copying the waypoint's name lets logged routes show waypoint names.
        tr.name = trOri.name;

        // Markers start hidden; autoMove1 changes their material color but does not enable the
        // renderer.
        tr.renderer.enabled = false;
        list.Add(tr);
        return tr;
    }

    private static int getDirectIndex(float angle)
    {
        float curAngle = Mh.clampAngle(angle);
        float angle180 = Mh.getAngle180(angle);
        if (curAngle > 150 && curAngle < 210)
        {
            return LOC_RIGHT;
        }
        else if (curAngle > 240 && curAngle < 300)
        {
            return LOC_UP;
        }
        else if (angle180 > -30 && angle180 < 30)
        {
            return LOC_LEFT;
        }
        else if (curAngle > 60 && curAngle < 120)
        {
            return LOC_BOTTOM;
        }
        return 0;
    }

    private static float getAngle(Transform tr1, Transform tr2)
    {
        Vector3 pos = tr2.position - tr1.position;
        return Mh.atan2(pos.z, pos.x);
    }

    /// <summary>
    /// trNext is ignored, and only one marker is placed at trCur's own position. A null trPrev
    /// skips the waypoint, so this does not run when trMachine is missing.
    /// </summary>
    private static void addCubeNext(Transform trPrev, Transform trCur, Transform trNext, List<Transform> list)
    {
        if (trPrev == null || trCur == null || list == null)
        {
            return;
        }
        addCubeOri(trCur, list);
    }


}
