/*
 * Loading scene. Awake picks the load type on first entry: guide if the guide-step pref is 0, fake
 * otherwise. Start runs the matching coroutine and hides the platform splash once per process.
 * Fake and guide loads fill the bar over 5 seconds of frame time, while game and main loads show
 * the async progress in Update. FixedUpdate alternates the tractor sprite every 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class Load : MonoBehaviour {
	
	public enum LOAD_TYPE {
		NONE,
		FAKE,
		GAME,
		MAIN,
		GUIDE
	}

	/// <summary>
	/// Static, so a type set before this scene loads survives the change and Awake only chooses one
	/// when it is still NONE.
	/// </summary>
	public static LOAD_TYPE curLoadType = LOAD_TYPE.NONE;

	private AsyncOperation async;
	
	private UISprite spTractor;
	private UISprite spProgress;
	private UILabel lbTip;

	private int spProgressWidth;

	/// <summary>
	/// Static, so the splash is hidden only once even if the loading scene is entered again.
	/// </summary>
	private static bool isHideSplash = false;

	/// <summary>
	/// Static, so the FakeLoad component in the next scene can read how far the guide bar got.
	/// </summary>
	public static float fakeLoadingTime;

	private int tractorAnimIndex;
	 
	private float time;

	private float curStep;

	private float step = 0.2f;

	private string[] tractorAnimName = { "UI_loading1", "UI_loading2"};

	private static string[] TIPS = {
		"Use auto-work to release your hands.",
		"Finish more Orders to gain more coins and exp.",
		"Always keep some crop so you may grow more.",
		"Upgrade your harvester to increase your productivity.",
		"Better farm machines deliver higher productivity.",
		"Apply fertilizers help your crops grow faster.",
		"The wider your Cultivator is, the faster the work will be.",
		"You need the correct type of Harvesting Header installed on your Harvester.",
		"Don't panic if your vehicle got stuck, just push it with another vehicle.",
		"Finish Freight Train orders for massive bonus."
	};

	void Awake() {
		Global.init();
		Global.curScene = Cons.SceneType.LOAD;
		spTractor = transform.Find("Tractor").GetComponent<UISprite>();
		spProgress = transform.Find("Progress").GetComponent<UISprite>();
		lbTip = transform.Find("Tip").GetComponent<UILabel>();
		lbTip.text = TIPS[Mh.getRandom(0, 10)];
		spProgressWidth = spProgress.width;
		spProgress.width = 0;
		int guideStep = PlayerPrefs.GetInt("PREF_GUIDE_STEP", 0);
		if (curLoadType == LOAD_TYPE.NONE) {
			if (guideStep == 0) {
				curLoadType = LOAD_TYPE.GUIDE;
			} else {
				curLoadType = LOAD_TYPE.FAKE;
			}
		}
		Debug.Log("load awake");
	}

	// Use this for initialization
	void Start () {
		Debug.Log("load start");
		curStep = step;
		switch (curLoadType) {
			case LOAD_TYPE.FAKE:
				StartCoroutine(FakeLoad());
				break;
			case LOAD_TYPE.GAME:
				StartCoroutine(LoadGame());
				break;
			case LOAD_TYPE.MAIN:
				StartCoroutine(LoadMain());
				break;
			case LOAD_TYPE.GUIDE:
				StartCoroutine(LoadGuide());
				break;
		}
		Invoke("HideFakeLoading", 0.1f);

	}

	void Update() {
		if (async != null) {
			spProgress.width = (int)(spProgressWidth * async.progress);
		}
	}

	void FixedUpdate() {
		time += Time.fixedDeltaTime;
		// curStep moves on by 0.2 each time, so the sprite changes at 0.2, 0.4, 0.6 s of fixed
		// time.
		if (time >= curStep) {
			changeTractorAnim();
			curStep += step;
		}
	}

	private void HideFakeLoading() {
		if (!isHideSplash) {
			UnityInterface.HideFakeLoading();
			isHideSplash = true;
		}
	}

	IEnumerator FakeLoad() {
		fakeLoadingTime = 0f;
		while (fakeLoadingTime < 5f) {
			fakeLoadingTime += Time.deltaTime;
			spProgress.width = (int)(spProgressWidth * fakeLoadingTime / 5f);
			yield return 0;
		}
		// This is a blocking load after the 5-second bar, unlike the other load types.
		Application.LoadLevel("sceneMain");
		Global.curScene = Cons.SceneType.MAIN;
	}

	IEnumerator LoadGuide() {
		fakeLoadingTime = 0f;
		while (fakeLoadingTime < 5f) {
			fakeLoadingTime += Time.deltaTime;
			spProgress.width = (int)(spProgressWidth * fakeLoadingTime / 5f);
			yield return 0;
		}
		MainScene.isShowedFullScreen = true;
		MainCamera.isShowFullScreen = true;
		if (UnityInterface.IsHighScene()) {
			// The operation is not kept in async, so Update does not drive the bar for this load.
			Application.LoadLevelAsync("sceneGame");
		} else {
			Application.LoadLevelAsync("sceneLow");
		}
		Global.curScene = Cons.SceneType.GAME;
	}

	IEnumerator LoadGame() {
		if (UnityInterface.IsHighScene()) {
			async = Application.LoadLevelAsync("sceneGame");
		} else {
			async = Application.LoadLevelAsync("sceneLow");
		}
		Global.curScene = Cons.SceneType.GAME;
		yield return async;
	}
	
	IEnumerator LoadMain() {
		async = Application.LoadLevelAsync("sceneMain");
		Global.curScene = Cons.SceneType.MAIN;
		yield return async;
	}

	private void changeTractorAnim() {
		// The index toggles between 0 and 1, matching the two sprite names.
		tractorAnimIndex = (tractorAnimIndex + 1) % 2;
		spTractor.spriteName = tractorAnimName[tractorAnimIndex];
	}
}
