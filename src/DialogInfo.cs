/*
 * Shows a short-lived text message: openDialog sets the label and restarts its alpha tween from
 * the beginning, so repeated calls replay the fade instead of continuing it.
 */
using UnityEngine;

public class DialogInfo : MonoBehaviour {
    public static DialogInfo instance;
    private Transform trLabelInfo;
    private UILabel labelInfo;
    private TweenAlpha ta;
    void Awake()
    {
        instance = this;
        trLabelInfo = transform.Find("LabelInfo");
        labelInfo = trLabelInfo.GetComponent<UILabel>();
        ta = trLabelInfo.GetComponent<TweenAlpha>();
    }

    public void openDialog(string strText)
    {
        labelInfo.text = strText;
        ta.ResetToBeginning();
        ta.Play();
    }
}
