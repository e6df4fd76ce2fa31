/*
 * Drives the title screen. Awake finds the buttons by child name and wires their click handlers.
 * Start starts the music, shows a full-screen once per run through a static flag, and may open the
 * sign dialog. Update handles Escape and, when the limited sale is active, redraws a countdown
 * about twice a second. The countdown text is kept in lastStrTime and pushed to a LimitSellPanel
 * registered through SetScriptLimitSell.
 */
using UnityEngine;

public class MainScene : MonoBehaviour
{
    #region member variable
    public static MainScene instance = null; 

    /// <summary>
    /// Static, so the flag outlives reloads of this scene and the full-screen shows only on the
    /// first Start.
    /// </summary>
    public static bool isShowedFullScreen = false;

	const float timeInterval = 0.5f; //每间隔
	/// <summary>
	/// 3 * 24 * 60 * 60 = 259200 seconds.
	/// </summary>
	const long LIMIT_TIME = 3 * 24 * 60 * 60; //试玩时间（秒）

    LimitSellPanel scriptLimitSell;

    Transform trPlay;
    Transform trMoreGame;
    Transform trBtnSign;
    Transform trBtnLimitSell;
    Transform trBtnSetting;
    Transform trMoreGameRed;

	UILabel labelLimitTime;

	//private
	float updateTime = 100;

	string lastStrTime;
	/// <summary>
	/// -1 means no countdown has been computed yet; 0 means the offer has expired. Any other value
	/// is the last whole number of seconds shown.
	/// </summary>
	long lastTime = -1;
    #endregion

    void Awake()
    {
        instance = this;

        trPlay = transform.Find("PlayCollider");
        trMoreGame = transform.Find("MoreGameCollider");
        trBtnSign = transform.Find("SpriteBtnSign");
        trBtnLimitSell = transform.Find("SpriteBtnLimitSell");
        trBtnSetting = transform.Find("SpriteBtnSetting");
        trMoreGameRed = transform.Find("SpriteMoreGameRed");

        // A LimitBuy of 1 hides the sale button and skips the label lookup. Update returns early
        // in that same case, so the null labelLimitTime is never touched.
        if (Global.LimitBuy == 1)
        {
		    trBtnLimitSell.gameObject.SetActiveRecursively(false);
        }
        else
        {
		    labelLimitTime = trBtnLimitSell.Find("LabelLimitTime").GetComponent<UILabel>();
        }

		UIEventListener.Get(trPlay.gameObject).onClick = OnPlayClick;
		UIEventListener.Get(trMoreGame.gameObject).onClick = OnMoreGameClick;
		UIEventListener.Get(trBtnSign.gameObject).onClick = OnSignClick;
		UIEventListener.Get(trBtnLimitSell.gameObject).onClick = OnLimitSellClick;
		UIEventListener.Get(trBtnSetting.gameObject).onClick = OnSettingClick;
    }
	
	void Start ()
    {
        SoundManager.instance.StartMusic();
        
		if(Global.moregameRed==1)
		{
			// OnMoreGameClick stores 1 once the player has opened more games, which hides the red
			// badge.
			trMoreGameRed.gameObject.active = false;
		}

        if (!isShowedFullScreen)
        {
            //show full screen
            PlatformManager.ShowFullScreenTime(true);
            isShowedFullScreen = true;
        }

        // Opens the sign dialog automatically only when the network is available and GetLogindays
        // returns 0 or more.
        if (UnityInterface.IsNetWorkAvailable() && UnityInterface.GetLogindays() >= 0)
        {
            // null is passed because OnSignClick does not use its argument.
            OnSignClick(null);
        }
	}

	void Update ()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnEscape();
        }

		if (Global.LimitBuy == 1) return;

		// updateTime starts at 100, so the first frame passes the 0.5 second check and fills the
		// countdown at once.
		updateTime += Time.deltaTime;

		if (updateTime >= timeInterval)
		{
			updateTime = 0;

			long nowTime = TimeService.nowSec;
			// For example, with StartGameTime 1000 and now 259000, 259200 - 258000 leaves 1200
			// seconds.
			long timeLeft = LIMIT_TIME - (nowTime - Global.StartGameTime);
			
			//有时间
			if (timeLeft > 0)
			{
				//与上次时间做对比
				if (timeLeft != lastTime)
				{
					//刷新
					lastStrTime = Mh.formatTimeWithHour((int)timeLeft);
                    // Redraws only when the whole-second value changes, so two checks within the
                    // same second do nothing.
                    labelLimitTime.text = lastStrTime;
					lastTime = timeLeft;
                    if (scriptLimitSell != null)
                    {
                        scriptLimitSell.setLimitTime(lastStrTime);
                    }
				}
			}
			else
			{
				//关闭功能
				if (lastTime != 0)
				{
					// The lastTime != 0 guard makes this expiry block run once; setting lastTime
					// to 0 below keeps it from repeating.
					lastStrTime = "00:00:00";
                    labelLimitTime.text = lastStrTime;
                    if (scriptLimitSell != null)
                    {
                        scriptLimitSell.setLimitTime(lastStrTime);
                    }

					lastTime = 0;

					trBtnLimitSell.gameObject.SetActiveRecursively(false);
                    // Unhooks the click so the hidden button cannot open the sale panel.
                    UIEventListener.Get(trBtnLimitSell.gameObject).onClick = null;
				}
			}
		}
	}

    /// <summary>
    /// Escape first closes a showing full-screen, then closes the top stacked dialog, and only with
    /// no dialogs open shows the quit dialog.
    /// </summary>
    void OnEscape()
    {
        if (UnityInterface.isFullScreenShowing())
        {
            UnityInterface.CloseFullScreen();
        }
        else if (MainContainer.instance.CountDialog() > 0)
        {
            BaseDialog topDialog = MainContainer.instance.PeekDialog();
            topDialog.closeScale();

            // Checked again after the dialog closes, so a full-screen shown at that point is also
            // dismissed.
            if (UnityInterface.isFullScreenShowing())
            {
                UnityInterface.CloseFullScreen();
            }
        }
        else
        {
            MainContainer.instance.OpenDialog(MainContainer.PANEL_NAME_QUIT);
        }
    }

    #region public method
	/// <summary>
	/// Returns -1 before the first countdown tick and 0 after expiry.
	/// </summary>
	public long GetLimitTimeLeft() {
		return lastTime;
	}

	/// <summary>
	/// Hides the button, but the countdown in Update keeps running unless LimitBuy is set
	/// elsewhere.
	/// </summary>
	public void BuyLimit() {
        if (scriptLimitSell != null)
        {
            scriptLimitSell.closeScale();
        }

		trBtnLimitSell.gameObject.SetActiveRecursively(false);
	}

    public void SetScriptLimitSell(LimitSellPanel sc)
    {
        scriptLimitSell = sc;
    }
    #endregion

    #region private method
    #region click
    void OnPlayClick(GameObject go) {
        // Records the load target before switching to the loading scene.
        Load.curLoadType = Load.LOAD_TYPE.GAME;
        Application.LoadLevel("sceneLoad");
    }

    void OnMoreGameClick(GameObject go) {
        UnityInterface.ShowMoreGames();

		trMoreGameRed.gameObject.active = false;
		Global.moregameRed = 1;
		// Persists the visited flag under "PREF_MOREGAME_RED" so the badge stays hidden in later
		// Start calls.
		PrefHandle.WriteInt("PREF_MOREGAME_RED",Global.moregameRed);
	}
	
	void OnSignClick(GameObject go) {
		Transform trSign = MainContainer.instance.OpenDialog(MainContainer.PANEL_NAME_SIGN);
		DailyBonus scriptSign = trSign.GetComponent<DailyBonus>();
        scriptSign.InitDialog(UnityInterface.IsNetWorkAvailable());
	}
	
	void OnLimitSellClick(GameObject go) {
		Transform trLimitSell = MainContainer.instance.OpenDialog(MainContainer.PANEL_NAME_LIMIT);
		LimitSellPanel limitSellPanel = trLimitSell.GetComponent<LimitSellPanel>();
		// Passes the current countdown text so the panel opens with the same time as the button
		// label.
		limitSellPanel.setLimitTime( lastStrTime );
	}
	
	void OnSettingClick(GameObject go) {
		MainContainer.instance.OpenDialog(MainContainer.PANEL_NAME_SETTING);
	}
    #endregion
    #endregion
}
