/*
 * Settings dialog with ON/OFF switches for sound, music and notifications, plus OK and credits
 * buttons. myawake, a BaseDialog hook, caches the child transforms and wires the clicks. mystart
 * paints each switch from its Global flag and then plays the opening scale. Every switch click
 * flips its Global flag, repaints from the new value, runs any side effect and logs an analytics
 * event naming the resulting state.
 */
using UnityEngine;

public class SettingPanel : BaseDialog {
	#region member variable
	Transform trBtnSound;
	Transform trBtnMusic;
	Transform trBtnNtf;
	Transform trBtnOK;
    Transform trBtnCred;

	Transform trBtnSoundLabel;
	Transform trBtnSoundButton;

	Transform trBtnMusicLabel;
	Transform trBtnMusicButton;

	Transform trBtnNtfLabel;
	Transform trBtnNtfButton;

	UILabel labelSound;
	UILabel labelMusic;
	UILabel labelNtf;

	UISprite spriteSound;
	UISprite spriteMusic;
	UISprite spriteNtf;

	/// <summary>
	/// Local x positions in the ON state; OFF uses the negated values. So the knob sits at 28 or
	/// -28 and the label at -14 or 14, moving to opposite sides.
	/// </summary>
	float switchBtnOnX = 28;
	float switchLabelOnX = -14;
	#endregion
	
	#region implement
	protected override void myawake() {
		// The base hook runs first so BaseDialog's own setup is in place before this class caches
		// its children.
		base.myawake();
		
		trBtnSound = transform.Find("Container/SpriteSoundBg");
		trBtnMusic = transform.Find("Container/SpriteMusicBg");
		trBtnNtf = transform.Find("Container/SpriteNotificationBg");
		trBtnOK = transform.Find("Container/SpriteBtnOK");
        trBtnCred = transform.Find("Container/SpriteBtnCred");

		// Each switch background must have "LabelSwitch" and "SpriteBtn" children. A missing child
		// makes Find return null, and the GetComponent calls below then fail.
		trBtnSoundLabel = trBtnSound.Find("LabelSwitch");
		trBtnSoundButton = trBtnSound.Find("SpriteBtn");

		trBtnMusicLabel = trBtnMusic.Find("LabelSwitch");
		trBtnMusicButton = trBtnMusic.Find("SpriteBtn");

		trBtnNtfLabel = trBtnNtf.Find("LabelSwitch");
		trBtnNtfButton = trBtnNtf.Find("SpriteBtn");

		labelSound = trBtnSoundLabel.GetComponent<UILabel>();
		labelMusic = trBtnMusicLabel.GetComponent<UILabel>();
		labelNtf = trBtnNtfLabel.GetComponent<UILabel>();

		// The sprite on the switch background itself is swapped between green for ON and plain for
		// OFF.
		spriteSound = trBtnSound.GetComponent<UISprite>();
		spriteMusic = trBtnMusic.GetComponent<UISprite>();
		spriteNtf = trBtnNtf.GetComponent<UISprite>();

		UIEventListener.Get(trBtnSound.gameObject).onClick = OnSoundClick;
		UIEventListener.Get(trBtnMusic.gameObject).onClick = OnMusicClick;
		UIEventListener.Get(trBtnNtf.gameObject).onClick = OnNtfClick;
		UIEventListener.Get(trBtnOK.gameObject).onClick = OnOKClick;
        UIEventListener.Get(trBtnCred.gameObject).onClick = OnCredClick;
	}
	
	protected override void mystart() {
		base.mystart();
		
		SetMusic();
		SetSound();
		SetNtf();
		// Opens only after painting, so the scale animation already shows the current settings.
		openScale();
	}
	#endregion
	
	#region private method
	void SetMusic() {
        // Only the value 1 counts as on; any other value paints OFF.
        if (Global.isMusicOn == 1)
        {
			labelMusic.text = "ON";
			spriteMusic.spriteName = "UI_mostly1_green";

			trBtnMusicButton.localPosition = new Vector3(switchBtnOnX, 0, 0);
			trBtnMusicLabel.localPosition = new Vector3(switchLabelOnX, 0, 0);
		}
		else
        {
			labelMusic.text = "OFF";
			spriteMusic.spriteName = "UI_mostly1";

			trBtnMusicButton.localPosition = new Vector3(-switchBtnOnX, 0, 0);
			trBtnMusicLabel.localPosition = new Vector3(-switchLabelOnX, 0, 0);
		}
	}

	void SetSound() {
        if (Global.isSoundOn == 1)
        {
			labelSound.text = "ON";
			spriteSound.spriteName = "UI_mostly1_green";

			trBtnSoundButton.localPosition = new Vector3(switchBtnOnX, 0, 0);
			trBtnSoundLabel.localPosition = new Vector3(switchLabelOnX, 0, 0);
		}
		else
        {
			labelSound.text = "OFF";
			spriteSound.spriteName = "UI_mostly1";

			trBtnSoundButton.localPosition = new Vector3(-switchBtnOnX, 0, 0);
			trBtnSoundLabel.localPosition = new Vector3(-switchLabelOnX, 0, 0);
		}
	}

	void SetNtf() {
		if (Global.isNtfOn == 1)
        {
			labelNtf.text = "ON";
			spriteNtf.spriteName = "UI_mostly1_green";

			trBtnNtfButton.localPosition = new Vector3(switchBtnOnX, 0, 0);
			trBtnNtfLabel.localPosition = new Vector3(switchLabelOnX, 0, 0);
		}
		else
        {
			labelNtf.text = "OFF";
			spriteNtf.spriteName = "UI_mostly1";

			trBtnNtfButton.localPosition = new Vector3(-switchBtnOnX, 0, 0);
			trBtnNtfLabel.localPosition = new Vector3(-switchLabelOnX, 0, 0);
		}
	}
	#endregion
	
	#region callback
	void OnSoundClick(GameObject go)
    {
		// The flag is flipped before repainting, so SetSound and the log below both read the new
		// value.
		Global.SwitchSound();
		SetSound();

        if (Global.isSoundOn == 1)
        {
            UnityInterface.logEvent("Other", "Option", "sound_on");
        }
        else
        {
            UnityInterface.logEvent("Other", "Option", "sound_off");
        }
	}
	
	void OnMusicClick(GameObject go)
    {
		Global.SwitchMusic();
		SetMusic();
        // Lets SoundManager start or stop the title music; it acts only in the main scene.
        SoundManager.instance.OnMusicSettingChanged();

        if (Global.isMusicOn == 1)
        {
            UnityInterface.logEvent("Other", "Option", "music_on");
        }
        else
        {
            UnityInterface.logEvent("Other", "Option", "music_off");
        }
	}

	void OnNtfClick(GameObject go)
    {
		Global.SwitchNtf();
		SetNtf();

        //no need to make another function for canceling all local notification
        if (Global.isNtfOn != 1)
        {
            // Runs only when notifications have just been turned off; turning them on schedules
            // nothing here.
            Global.CancelNotification();
        }

        if (Global.isNtfOn == 1)
        {
            UnityInterface.logEvent("Other", "Option", "ntf_on");
        }
        else
        {
            UnityInterface.logEvent("Other", "Option", "ntf_off");
        }
	}

	void OnOKClick(GameObject go)
    {
		// Closes through BaseDialog's closing scale animation.
		closeScale();
	}

	void OnCredClick(GameObject go)
    {
		// Credits open on top, and the settings dialog stays open underneath.
		MainContainer.instance.OpenDialog(MainContainer.PANEL_NAME_CRED);
	}
	#endregion

	/// <summary>
	/// No extra work is needed before or after this dialog closes.
	/// </summary>
	protected override void AfterClose() {}
	protected override void BeforeClose() {}
}
