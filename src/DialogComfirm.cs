/*
 * A shared confirm dialog: OpenDialog fills the message, an optional price or item row and the OK
 * callback, then opens with a scale animation. OK closes the dialog, runs the callback and
 * notifies the tutorial guide, while Cancel only closes it. The shorter OpenDialog overloads all
 * funnel into the five-argument one, and an optional close callback runs from the base close hook.
 */
using UnityEngine;

public class DialogComfirm : BaseDialog {
    public enum COMFIRM_TYPE
    {
        TEXT,
        PAYMONEY1,
        PAYMONEY2,
        GAINITEM
    }
    public static DialogComfirm instance;
    private Transform trBtnCancel, trBtnOK, trMoney;
    private UILabel labelInfo, labelPrice;
    private UISprite spriteMoney;
    public delegate void OkDelegate();
    public OkDelegate onOK;
    public OkDelegate onClose;
    /// <summary>
    /// Caches child widgets by name, so the prefab must contain BtnCancel, BtnOK, LabelInfo and
    /// SpriteMoney with a LabelPrice child, or the lookups throw on a null transform.
    /// </summary>
    protected override void myawake()
    {
        base.myawake();
        instance = this;
        isChangeCameraMode = false;
        trBtnCancel = transform.Find("BtnCancel");
        trBtnOK = transform.Find("BtnOK");
        trMoney = transform.Find("SpriteMoney");
        labelInfo = transform.Find("LabelInfo").GetComponent<UILabel>();
        labelPrice = trMoney.Find("LabelPrice").GetComponent<UILabel>();
        spriteMoney = trMoney.GetComponent<UISprite>();
        UIEventListener.Get(trBtnCancel.gameObject).onClick = CancelClick;
        UIEventListener.Getf(trBtnOK.gameObject).onClick = OKClick;
    }

    public void OpenDialog(COMFIRM_TYPE type, OkDelegate dele, string strText, int price)
    {
        OpenDialog(type, dele, strText, price, 0);
    }

    public void OpenDialog(COMFIRM_TYPE type,OkDelegate dele,string strText,int price,int itemId)
    {
        // Literal RETURN markers become line breaks, so "Buy?RETURNSure" shows on two lines.
        strText = strText.Replace("RETURN", "\n");
        if(type == COMFIRM_TYPE.TEXT)
        {
            trMoney.gameObject.SetActiveRecursively(false);
        }
        else if(type == COMFIRM_TYPE.PAYMONEY1)
        {
            trMoney.gameObject.SetActiveRecursively(true);
            spriteMoney.spriteName = "UI_money1";
            labelPrice.text = "x" + price;
        }
        else if (type == COMFIRM_TYPE.PAYMONEY2)
        {
            trMoney.gameObject.SetActiveRecursively(true);
            spriteMoney.spriteName = "UI_gold";
            labelPrice.text = "x" + price;
        }
        else
        {
            // Any other type, GAINITEM here, shows the item sprite with its count, moves OK to x
            // zero and hides Cancel, so the dialog can only be acknowledged.
            trMoney.gameObject.SetActiveRecursively(true);
            spriteMoney.spriteName = Info.getItemSpriteName(itemId);
            labelPrice.text = "x" + price;
            trBtnOK.localPosition = new Vector3(0, trBtnOK.localPosition.y, 0);
            trBtnCancel.gameObject.SetActiveRecursively(false);
        }
        onOK = dele;
        labelInfo.text = strText;
        openScale();
        // Only this exact message text shows the feature view, while BeforeClose calls
        // CloseFeatureView on every close.
        if (strText == "Back to main title?")
        {
            Global.TryShowFeatureView();
        }
    }

    public void OpenDialog(OkDelegate dele, string strText)
    {
        OpenDialog(COMFIRM_TYPE.TEXT, dele, strText, 0);
    }

    public void OpenDialog(OkDelegate dele, OkDelegate closeDele, string strText)
    {
        onClose = closeDele;
        OpenDialog(dele, strText);
    }

    void CancelClick(GameObject go)
    {
        closeScale();
    }

    void OKClick(GameObject go)
    {
        // The dialog starts closing before onOK runs, and the guide notification goes out even
        // when no callback was given.
        closeScale();
        if (onOK != null)
        {
            onOK();
        }
        Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_COMFIRM);
    }

    protected override void AfterClose()
    {
    }

    protected override void BeforeClose()
    {
        if (onClose != null)
        {
            onClose();
        }
        UnityInterface.CloseFeatureView();
    }
}
