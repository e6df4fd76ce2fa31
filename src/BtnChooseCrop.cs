/*
 * Crop selector button. Each click advances the shared Global.curChooseCrop from Wheat to Corn to
 * Pea to Potato and back to Wheat, then refreshes the icon. setSprite always ends by calling
 * UpdateCurId, so curId follows the crop. Show also fills the count label from
 * Info.getItemNum(curId). The showing flag only records Show and Hide for callers; Hide changes
 * nothing visible here.
 */
using UnityEngine;

public class BtnChooseCrop : MonoBehaviour 
{

    public static BtnChooseCrop instance;

    UISprite spriteIcon;
    UILabel labelNum;
    int curId;
    bool showing;

	// Use this for initialization
    void Awake()
    {
        instance = this;
        // Stays -1 until setSprite runs through Show, a click or forceToProType.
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
        // Reads the stock count for curId, so call it after setSprite has set a real id.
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

    /// <summary>
    /// Any crop not matched above, Corn included, maps to 202.
    /// </summary>
    void UpdateCurId()
    {
        if (Global.curChooseCrop == Cons.ProType.Wheat)
        {
            curId = 201;
        }
        else if (Global.curChooseCrop == Cons.ProType.Pea)
        {
            curId = 203;
        }
        else if (Global.curChooseCrop == Cons.ProType.Potato)
        {
            curId = 204;
        }
        else
        {
            curId = 202;
        }
    }


    /// <summary>
    /// Any value other than Wheat, Corn or Pea, Potato included, wraps to Wheat.
    /// </summary>
    void clickHandle(GameObject go)
    {
        if (Global.curChooseCrop == Cons.ProType.Wheat)
        {
            Global.curChooseCrop = Cons.ProType.Corn;
        }
        else if (Global.curChooseCrop == Cons.ProType.Corn)
        {
            Global.curChooseCrop = Cons.ProType.Pea;
        }
        else if (Global.curChooseCrop == Cons.ProType.Pea)
        {
            Global.curChooseCrop = Cons.ProType.Potato;
        }
        else
        {
            Global.curChooseCrop = Cons.ProType.Wheat;
        }

        setSprite();
    }

    /// <summary>
    /// Jumps straight to the given crop, bypassing the click cycle, and refreshes sprite and id.
    /// </summary>
    public void forceToProType(Cons.ProType type)
    {
        Global.curChooseCrop = type;
        setSprite();
    }

    void setSprite()
    {
        if (Global.curChooseCrop == Cons.ProType.Wheat)
        {
            spriteIcon.spriteName = "UI_wheat";
        }
        else if (Global.curChooseCrop == Cons.ProType.Pea)
        {
            spriteIcon.spriteName = "UI_peas";
        }
        else if (Global.curChooseCrop == Cons.ProType.Potato)
        {
            spriteIcon.spriteName = "UI_potato";
        }
        else
        {
            spriteIcon.spriteName = "UI_corn";
        }

        UpdateCurId();
    }
}
