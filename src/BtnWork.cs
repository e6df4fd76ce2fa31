/*
 * Work toggle button. A click flips between working and idle, updates the icon, and calls setWork
 * or setIdle on the current machine from Machines. A guide notification is sent each time work
 * starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnWork : MonoBehaviour
{

    public static BtnWork instance;

    bool isWork;

    UISprite spriteIcon;

    /// <summary>
    /// Guide steps handed to UIEventListener.Get together with the click handler.
    /// </summary>
    List<int> guideEnable = new List<int>();

    void Awake()
    {
        instance = this;

        guideEnable.Add(Guide.GUIDE_STEP_4_WORK);
        guideEnable.Add(Guide.GUIDE_STEP_9_WORK);
        guideEnable.Add(Guide.GUIDE_STEP_18_WORK);

        spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();

        UIEventListener.Get(gameObject, guideEnable).onClick = click;
    }

    public void setWorkState()
    {
        isWork = true;
        spriteIcon.spriteName = "UI_work_light";
    }

    public void setIdleState()
    {
        isWork = false;
        spriteIcon.spriteName = "UI_work";
    }

    void click(GameObject go)
    {
        // During guide step 4, a click cannot turn work off once it is on.
        if (Global.curGuideStep == Guide.GUIDE_STEP_4_WORK && isWork)
        {
            return;
        }

        isWork = !isWork;

        if (isWork)
        {
            setWorkState();
            Machines.instance.getCurMachine().setWork();

            Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_WORK);
        }
        else
        {
            setIdleState();
            Machines.instance.getCurMachine().setIdle();
        }
    }
}
