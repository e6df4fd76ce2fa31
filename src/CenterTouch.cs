/*
 * Touch handling for the central screen area. Drags orbit the camera cube around the current house
 * or machine, and presses set static flags other code can read. Silent clicks cast one ray from
 * the mouse. A hit on layer "Far" within 50 units is passed by object name to MainCamera; a hit on
 * layer "Wheat" within 60 units opens the wheat dialog with the formatted remaining grow time.
 * StartRotateCamera turns the current machine's camera cube one full turn, and both dragging and
 * this rotation stop while SmallPic is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CenterTouch : MonoBehaviour
{

    private UIEventListener listener;
    public static bool isCastDrag;
    public static bool isRotateCamera;
    private float minAngle = 10;
    private float maxAngle = 45;

    public static CenterTouch instance = null;

    void Awake()
    {
        instance = this;
        listener = gameObject.AddComponent<UIEventListener>();
        listener.isForeverEnable = true;

        listener.onDrag = MyOnDrag;
        listener.onPress = MyOnPress;
        listener.onSilentClick = MyOnClick;
    }

    void MyOnDrag(GameObject go, Vector2 delta)
    {
        if (SmallPic.isOpen)
        {
            return;
        }

        // Only House and Machine modes orbit; any other mode on top of the camera-mode stack
        // ignores the drag.
        Cons.CameraMode curMode = Global.curCameraMode.Peek();

        if (curMode != Cons.CameraMode.Machine && curMode != Cons.CameraMode.House)
        {
            return;
        }

        isCastDrag = true;

        Transform cube = null;
        Transform target = null;
        if (curMode == Cons.CameraMode.House)
        {
            cube = Global.getCurHouse().getCubeCamera();
            target = Global.getCurHouse().getBody();
        }
        else if (curMode == Cons.CameraMode.Machine)
        {
            cube = Machines.instance.getCurMachine().getCubeCamera();
            target = Machines.instance.getCurMachine().transform;
        }

        // Horizontal drag yaws around world up at 0.3 degrees per unit of delta, e.g. delta.x 10
        // turns 3 degrees.
        cube.RotateAround(target.position, Vector3.up, delta.x * 0.3f);
        
        float xAngle = Mh.getAngle180(cube.localEulerAngles.x);
        float ang = delta.y * 0.3f;

        // Pitch step is 0.3 per unit of vertical drag, clamped to plus or minus 5 degrees, e.g.
        // delta.y 30 gives 9, which is clamped to 5.
        float angLimit = 5f;
        if (ang > angLimit)
        {
            ang = angLimit;
        }
        else if (ang < -angLimit)
        {
            ang = -angLimit;
        }

        // Pitch moves freely strictly between 10 and 45 degrees. At or past a limit, a step
        // applies only when delta.y has the sign allowed there: positive at the lower limit,
        // negative at the upper. One step can pass a limit by up to 5 degrees, but further steps
        // that way are refused.
        if ((xAngle > minAngle && xAngle < maxAngle) ||
            (xAngle <= minAngle && delta.y > 0) ||
            (xAngle >= maxAngle && delta.y < 0))
        {
            cube.RotateAround(target.position, cube.right, ang);
        }
    }

    void MyOnPress(GameObject go, bool isPress)
    { 
        // Every press or release clears isCastDrag, so it is true only after a drag since the last
        // press change.
        isCastDrag = false;

        if (isPress)
        {
            isRotateCamera = true;
        }
        else
        {
            isRotateCamera = false;
        }
    }

    void MyOnClick(GameObject go)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Both raycasts use the same ray and are tested independently, so one click can trigger
        // both handlers.
        LayerMask layerMaskFar = 1 << LayerMask.NameToLayer("Far");
        if (Physics.Raycast(ray, out hit, 50, layerMaskFar.value))
        {
            string strName = hit.collider.gameObject.name;
            Debug.Log("strName:" + strName);
            MainCamera.instance.checkClick(strName);
        }

        LayerMask layerMask = 1 << LayerMask.NameToLayer("Wheat");
        if (Physics.Raycast(ray, out hit, 60, layerMask.value))
        {
            Wheat wheat = hit.transform.GetComponent<Wheat>();
            long leftTime = wheat.GetGrowLeftTime();
            string strTime = Mh.formatTimeWithHour((int)leftTime);
            DialogWheat.instance.openDialog(strTime, wheat.wheatId);
        }
    }

    public void StartRotateCamera()
    {
        StartCoroutine(RotateCamera());
    }

    /// <summary>
    /// Ends when SmallPic opens, when the camera mode leaves Machine, or after 720 frames of 0.5
    /// degrees each (360 / 0.5).
    /// </summary>
    IEnumerator RotateCamera()
    {
        float total = 0;
        float each = 0.5f;

        while (true)
        {
            if (SmallPic.isOpen)
            {
                break;
            }

            Cons.CameraMode mode = Global.curCameraMode.Peek();
            if (mode != Cons.CameraMode.Machine)
            {
                break;
            }

            Transform trCube = null;
            Transform trTarget = null;

            trCube = Machines.instance.getCurMachine().getCubeCamera();
            trTarget = Machines.instance.getCurMachine().transform;
            trCube.RotateAround(trTarget.position, Vector3.up, each);

            total += each;

            if (total >= 360)
            {
                break;
            }

            yield return 0;
        }
    }
}
