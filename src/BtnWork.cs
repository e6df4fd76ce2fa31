using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Toggles work on the current machine. During the guide the button responds only at steps 4, 9 and
/// 18.
/// </summary>
public class BtnWork : MonoBehaviour
{

    public static BtnWork instance;

    bool isWork;

    UISprite spriteIcon;

    List<int> guideEnable = new List<int>();

    void Awake()
    {
        instance = this;

        guideEnable.Add(4);
        guideEnable.Add(9);
        guideEnable.Add(18);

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
        // At guide step 4 work cannot be switched off again, so the tutorial cannot be undone.
        if (Global.curGuideStep == 4 && isWork)
        {
            return;
        }

        isWork = !isWork;

        if (isWork)
        {
            setWorkState();
            Machines.instance.getCurMachine().setWork();

            // Tells the guide that work was started, so it can move on.
            Guide.instance.SendGuideNotification(1002);
        }
        else
        {
            setIdleState();
            Machines.instance.getCurMachine().setIdle();
        }
    }
}
