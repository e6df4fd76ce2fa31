/*
 * Continues the loading bar in the next scene after a guide load, starting from
 * Load.fakeLoadingTime; for any other load type it destroys itself at once.
 */
using UnityEngine;

public class FakeLoad : MonoBehaviour {

	private UISprite spTractor;
	private UISprite spProgress;

	private int spProgressWidth;

	private float fakeloadtime;

	void Awake() {
		if (Load.curLoadType == Load.LOAD_TYPE.GUIDE) {
			fakeloadtime = Load.fakeLoadingTime;
			spTractor = transform.Find("Tractor").GetComponent<UISprite>();
			spProgress = transform.Find("Progress").GetComponent<UISprite>();
			spProgressWidth = spProgress.width;
			SetProgressWidth();
		} else {
			Destroy(gameObject);
		}
	}

	void Update() {
		fakeloadtime += Time.deltaTime;
		SetProgressWidth();
		if (fakeloadtime > 5f) {
			Destroy(gameObject);
		}
	}

	void SetProgressWidth() {
		// The width is scaled by elapsed time over 5 s; for example, 2.5 s on a 400-wide bar gives
		// 200.
		spProgress.width = (int)(spProgressWidth * fakeloadtime/ 5f);
	}
}
