/*
 * Fills a recipe panel for one target item: its title, owned count, build time and up to four
 * ingredient slots, each with an icon and an owned/needed count. Awake caches the labels and the
 * four slot transforms by child name and hooks the click handlers. setTargetType must run before
 * any icon click, because OnIconClick reads the recipe that setTargetType stores. Other code
 * reaches the panel through the static instance, and closing moves the panel aside rather than
 * disabling it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardInfoFrom : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last panel that woke.
    /// </summary>
    public static BoardInfoFrom instance;

    UILabel labelTitle;
    UILabel labelWarehouseNum;
    UILabel labelTime;

    List<Transform> lsNum;
    List<Transform> lsIcon;

    List<UILabel> lsLabelNum;
    List<UISprite> lsSpriteIcon;

    /// <summary>
    /// Recipe stored by setTargetType; the order of its ingredient list matches the slot order.
    /// </summary>
    ItemCompoundInfo compoundInfo;

    void Awake()
    {
        instance = this;
        labelTitle = transform.Find("LabelTitle").GetComponent<UILabel>();
        labelTime = transform.Find("LabelTime").GetComponent<UILabel>();
        labelWarehouseNum = transform.Find("LabelWareHouse").GetComponent<UILabel>();

        lsIcon = new List<Transform>();
        lsNum = new List<Transform>();
        lsLabelNum = new List<UILabel>();
        lsSpriteIcon = new List<UISprite>();
        // Slots are found by 1-based names, SpriteIcon1 to SpriteIcon4 and LabelNum1 to LabelNum4.
        // The four lists share indexes, so slot i's icon, number, label and sprite all sit at
        // position i.
        for (int i = 0; i < 4; i++)
        {
            Transform tr = transform.Find("SpriteIcon" + (i + 1));
            Transform trNum = transform.Find("LabelNum" + (i + 1));

            UIEventListener.Get(tr.gameObject).onClick = OnIconClick;
            lsIcon.Add(tr);
            lsNum.Add(trNum);
            lsLabelNum.Add(trNum.GetComponent<UILabel>());
            lsSpriteIcon.Add(tr.GetComponent<UISprite>());
        }

        UIEventListener.Get(transform.Find("BtnClose").gameObject).onClick = OnCloseClick;
    }

    private void OnIconClick(GameObject go)
    {
        // Needs setTargetType to have stored a recipe first.
        List<ItemNum> ingredients = compoundInfo.lsItemBasic;
        for (int i = 0; i < lsIcon.Count; i++)
        {
            // The index of the clicked slot picks the ingredient at the same index, in the order
            // setTargetType filled them.
            if (lsIcon[i].gameObject == go)
            {
                ItemNum ingredient = ingredients[i];
                ItemBasicInfo itemInfo = Info.getItemBasicInfoById(ingredient.id);

                DialogInfo.instance.openDialog(itemInfo.desc);
            }
        }
    }

    public void setTitlle(string str)
    {
        labelTitle.text = str;
    }

    /// <summary>
    /// Shows owned over needed: 3 and 5 give "3/5".
    /// </summary>
    public void setNum(UILabel label, int curNum, int needNum)
    {
        label.text = curNum + "/" + needNum;
    }

    public void setIcon(UISprite sprite, string iconName)
    {
        sprite.spriteName = iconName;
    }

    public void setTime(int timeSec)
    {
        labelTime.text = Mh.formatTime(timeSec);
    }

    public void setTargetType(int houseId, int targetId)
    {
        labelWarehouseNum.text = Info.getItemNum(targetId) + " in";
        compoundInfo = Info.getItemCompoundInfoById(targetId);
        BuildingInfo houseInfo = Info.getBuildingInfoById(houseId);
        int speedPercent = 0;
        // The level-2 speed bonus applies at building level 2 and above; below that the full time
        // is shown.
        if (Global.dicBuildingLevel[houseId] >= 2)
        {
            speedPercent = houseInfo.lv2Speed;
        }
        // Recipes that yield more than one item show the count after the name, as in "name x 3".
        if (compoundInfo.compoundNum > 1)
        {
            setTitlle(compoundInfo.name + " x " + compoundInfo.compoundNum);
        }
        else
        {
            setTitlle(compoundInfo.name);
        }
        
        // Integer math truncates: requireTime 125 with lv2Speed 20 gives 125 * 80 / 100 = 100
        // seconds, and 7 with 25 gives 525 / 100 = 5.
        setTime(compoundInfo.requireTime * (100 - speedPercent) / 100);

        List<ItemNum> list = compoundInfo.lsItemBasic;
        // Assumes at most four ingredients, one per slot built in Awake; a fifth would index past
        // the slot lists.
        for (int i = 0; i < list.Count; i++)
        {
            ItemNum num = list[i];
            setIcon(lsSpriteIcon[i], Info.getItemSpriteName(num.id));
            setNum(lsLabelNum[i], Info.getItemNum(num.id), num.num);
        }

        // Slots past the ingredient count are hidden, so a two-ingredient recipe shows slots 1 and
        // 2 and hides 3 and 4, and icons left over from an earlier recipe stay out of view.
        for (int i = 0; i < lsIcon.Count; i++)
        {
            if (i < list.Count)
            {
                lsIcon[i].gameObject.SetActiveRecursively(true);
                lsNum[i].gameObject.active = true;
            }
            else
            {
                lsIcon[i].gameObject.SetActiveRecursively(false);
                lsNum[i].gameObject.active = false;
            }
        }
    }

    private Vector3 centerToLB(Transform tr, Vector3 posCenter)
    {
        Vector3 posLB = new Vector3();
        UIWidget trWidget = tr.GetComponent<UIWidget>();
        if (tr.parent != null)
        {
            UIWidget widget = tr.parent.GetComponent<UIWidget>();
            if (trWidget != null && widget != null)
            {
                posLB.x = posCenter.x + widget.width / 2f - trWidget.width / 2f;
                posLB.y = posCenter.y + widget.height / 2f - trWidget.height / 2f;
            }
        }
        return posLB;
    }

    private Vector3 lBtoCenter(Transform tr, Vector3 posLB)
    {
        Vector3 posCenter = new Vector3();
        UIWidget trWidget = tr.GetComponent<UIWidget>();
        if (tr.parent != null)
        {
            UIWidget widget = tr.parent.GetComponent<UIWidget>();
            if (trWidget != null && widget != null)
            {
                posCenter.x = posLB.x - widget.width / 2f + trWidget.width / 2f;
                posCenter.y = posLB.y - widget.height / 2f + trWidget.height / 2f;
            }
        }
        return posCenter;
    }

    private float changeY(Transform tr, float yLB, float parentH)
    {
        UIWidget trWidget = tr.GetComponent<UIWidget>();
        float yCenter = 0;
        if (trWidget != null)
        {
            yCenter = yLB - parentH / 2 + trWidget.height / 2f;
        }
        return yCenter;
    }

    private float getWidth(Transform tr)
    {
        UIWidget trWidget = tr.GetComponent<UIWidget>();
        if (trWidget != null)
        {
            return trWidget.width;
        }
        return 0;
    }

    private float getHeight(Transform tr)
    {
        UIWidget trWidget = tr.GetComponent<UIWidget>();
        if (trWidget != null)
        {
            return trWidget.height;
        }
        return 0;
    }

    private void OnCloseClick(GameObject go)
    {
        // Moves the panel to local position (0, 1000) instead of deactivating it, so its cached
        // fields, handlers and static instance stay in place for the next setTargetType.
        transform.localPosition = new Vector3(0, 1000);
    }
}
