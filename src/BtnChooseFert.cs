/*
 * Fertiliser selector button. A click cycles the shared Global.curChooseFert, and setSprite then
 * updates the icon and calls UpdateCurId, so curId becomes 234, 235 or 236. Show refreshes sprite,
 * id and the count label from Info.getItemNum; the showing flag only records Show and Hide for
 * callers.
 */
using UnityEngine;

public class BtnChooseFert : MonoBehaviour
{

    public static BtnChooseFert instance;

    UISprite spriteIcon;
    UILabel labelNum;
    int curId;
    bool showing;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        curId = -1;
        spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();
        labelNum = transform.Find("LabelNum").GetComponent<UILabel>();
        UIEventListener.Get(gameObject).onClick = clickHandle;
    }

    public void Show()
    {
        setSprite();
        UpdateNum();
        showing = true;
    }

    public void UpdateNum()
    {
        labelNum.text = Info.getItemNum(curId).ToString();
    }

    public void Hide()
    {
        showing = false;
    }

    public bool isShowing()
    {
        return showing;
    }

    public int GetCurId()
    {
        return curId;
    }

    void UpdateCurId()
    {
        // Values other than 1 and 2, such as 0 or 3, fall through to 236, matching the third
        // sprite.
        if (Global.curChooseFert == 1)
        {
            curId = 234;
        }
        else if (Global.curChooseFert == 2)
        {
            curId = 235;
        }
        else
        {
            curId = 236;
        }
    }


    void clickHandle(GameObject go)
    {
        // Steps 1→2→3→1, and 0 goes to 1.
        Global.curChooseFert = (Global.curChooseFert % 3) + 1;

        setSprite();
    }

    void setSprite()
    {
        if (Global.curChooseFert == 1)
        {
            spriteIcon.spriteName = "UI_fertilizer1";
        }
        else if (Global.curChooseFert == 2)
        {
            spriteIcon.spriteName = "UI_fertilizer2";
        }
        else
        {
            spriteIcon.spriteName = "UI_fertilizer3";
        }

        UpdateCurId();
    }
}
