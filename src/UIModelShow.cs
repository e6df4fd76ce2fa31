using UnityEngine;

/// <summary>
/// The stage of the ranch screen's animal models: a background ("Bg") and the four models, each a
/// child carrying its UIRanch.
/// </summary>
public class UIModelShow : MonoBehaviour {

	public static UIModelShow instance;

	private Transform trBg;

	void Awake() {
		instance = this;
		trBg = transform.Find("Bg");
		HideBg();
	}

	public void ShowBg() {
		trBg.gameObject.SetActiveRecursively(true);
	}

	public void HideBg() {
		trBg.gameObject.SetActiveRecursively(false);
	}

	public UIRanch LoadModel(Cons.RanchType type) {
		switch(type) {
		case Cons.RanchType.Hen:
			return UIHen.instance;
		case Cons.RanchType.Pig:
			return UIPig.instance;
		case Cons.RanchType.Sheep:
			return UISheep.instance;
		}
		return UICow.instance;
	}
}
