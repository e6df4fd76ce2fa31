using UnityEngine;

/// <summary>
/// The animal model of the ranch screen: its "Body" shows the selected animal, turns under the
/// finger and plays the product for a moment after each collection.
/// </summary>
public class UIRanch : MonoBehaviour {

	private const float PRODUCT_TIME = 1f;

	public bool isProductPlay = false;

	private float productTime;
	private Transform trBody;
	private RanchController controller;

	protected virtual void Awake() {
		trBody = transform.Find("Body");
		hide();
	}

	void Update() {
		if(isProductPlay) {
			productTime -= Time.deltaTime;
			if(productTime <= 0f) {
				isProductPlay = false;
			}
		}
	}

	/// <summary>
	/// The body shows only while the selected slot holds an animal.
	/// </summary>
	public void show() {
		trBody.gameObject.SetActiveRecursively(controller != null && controller.GetStatus() != RanchController.RanchStatus.Empty);
	}

	public void hide() {
		trBody.gameObject.SetActiveRecursively(false);
	}

	public void setController(RanchController controller) {
		this.controller = controller;
	}

	public Transform getTrBody() {
		return trBody;
	}

	public void playProduct() {
		isProductPlay = true;
		productTime = PRODUCT_TIME;
	}
}
