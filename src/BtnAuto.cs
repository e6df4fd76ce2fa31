/*
 * Toggle button for automatic work. A click flips the auto flag, swaps the icon sprite, switches
 * the work button to match, and starts or stops auto work on the machine that Machines reports as
 * current. Call checkAutoState after switching machines to resync the icon with that machine.
 */
using UnityEngine;

public class BtnAuto : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static BtnAuto instance;

    bool isAuto;
    bool isValid;

    UISprite spriteIcon;

    void Awake()
    {
        instance = this;

        spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();

        UIEventListener.Get(gameObject).onClick = clickHandle;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setAutoOnState()
    {
        isAuto = true;
        spriteIcon.spriteName = "UI_auto_light";
    }

    public void setAutoOffState()
    {
        isAuto = false;
        spriteIcon.spriteName = "UI_auto";
    }

    void clickHandle(GameObject go)
    {
        // The flag flips before the branch, so the branch acts on the new state. setAutoOnState
        // and setAutoOffState then write the same value again.
        isAuto = !isAuto;

        if (isAuto)
        {
            setAutoOnState();
            BtnWork.instance.setWorkState();
            Machines.instance.getCurMachine().startAutoWork();
        }
        else
        {
            setAutoOffState();
            BtnWork.instance.setIdleState();
            Machines.instance.getCurMachine().stopAutoWork();
        }
    }

    public bool getValid()
    {
        return isValid;
    }

    public void setValid(bool isValid)
    {
        this.isValid = isValid;
    }

    /// <summary>
    /// Only the flag and icon change here. Unlike a click, it does not touch the work button or
    /// start or stop the machine.
    /// </summary>
    public void checkAutoState()
    {
        bool isAutoWork = Machines.instance.getCurMachine().IsAutoWork();
        if (isAutoWork)
        {
            setAutoOnState();
        }
        else
        {
            setAutoOffState();
        }
    }

}
