/*
 * Hosts the UI. Awake publishes this component through the static instance field and creates the
 * dialog stack. OpenDialog instantiates a named prefab from the Resources "UI/" folder and parents
 * it under this transform. OpenDialog does not touch the stack: the stack changes only through
 * PushDialog and PopDialog, and callers read it with PeekDialog and CountDialog.
 */
using UnityEngine;
using System.Collections.Generic;
public class MainContainer : MonoBehaviour {
	#region memeber variable
	/// <summary>
	/// These names are prefab names under Resources/UI, passed to OpenDialog.
	/// </summary>
	public const string PANEL_NAME_SIGN = "SignPanel";
	public const string PANEL_NAME_SETTING = "SettingPanel";
	public const string PANEL_NAME_LIMIT = "LimitSellPanel";
    public const string PANEL_NAME_CRED = "CredictsPanel";
    public const string PANEL_NAME_DAILYSHOP = "DailyShopPanel";
    public const string PANEL_NAME_MISSIONBIG = "MissionBig";
    public const string PANEL_NAME_MISSIONBOARD = "MissionBoard";
    public const string PANEL_NAME_STOREPANEL = "StorePanel";

	public const string PANEL_NAME_PAY = "DialogPay";
	public const string PANEL_NAME_RANCH = "DialogRanch";
	public const string PANEL_NAME_PRODUCE = "DialogProduce";
	public const string PANEL_NAME_STORAGE = "DialogStorage";
	public const string PANEL_NAME_UPGRADE = "DialogUpgrade";
	public const string PANEL_NAME_COMFIRM = "DialogComfirm";
	public const string PANEL_NAME_HELP = "PanelHelp";
	public const string PANEL_NAME_QUIT = "DialogQuit";
    public const string PANEL_NAME_RATE = "RatePanel";

	/// <summary>
	/// Assigned in Awake, so the most recently awakened container wins.
	/// </summary>
	public static MainContainer instance;
	/// <summary>
	/// The top of the stack is the dialog pushed last. MainScene uses the count and the top dialog
	/// to decide what Escape closes.
	/// </summary>
	public Stack<BaseDialog> stackDialog;
	#endregion
	
	#region implement mono
	// Awake
	void Awake () {
		instance = this;
		stackDialog = new Stack<BaseDialog>();
	}
	
	// Update
	void Update () {
		
	}
	#endregion
	
	#region public method
	public Transform OpenDialog(string panelName) {
		// Loads from "UI/" + panelName, so PANEL_NAME_SETTING loads "UI/SettingPanel". A name with
		// no matching prefab makes Resources.Load return null.
		GameObject go = Instantiate(Resources.Load("UI/" + panelName)) as GameObject;
		go.transform.parent = transform;
		// The scale is reset after parenting, so the dialog keeps its prefab size rather than
		// inheriting the container's scaling.
		go.transform.localScale = Vector3.one;
		
		return go.transform;
	}
	
	public void PushDialog(BaseDialog dialog) {
		stackDialog.Push(dialog);
	}
	
	/// <summary>
	/// Returns null on an empty stack instead of letting Stack.Pop throw.
	/// </summary>
	public BaseDialog PopDialog() {
		if (stackDialog.Count > 0) {
			return stackDialog.Pop();
		}
		return null;
	}
	
	/// <summary>
	/// Like PopDialog, returns null on an empty stack and leaves the stack unchanged.
	/// </summary>
	public BaseDialog PeekDialog() {
		if (stackDialog.Count > 0) {
			return stackDialog.Peek();
		}
		return null;
	}
	
	public int CountDialog() {
		return stackDialog.Count;
	}
	#endregion
}
