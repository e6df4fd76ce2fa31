/*
 * Plays the game's audio through one shared instance. Music plays on the "Bgm" child, the lake
 * loop on trLake, and effects and vehicle engines on a growing pool of instantiated sound objects.
 * StartMusic loads clips for the current scene. In the game scene, Update picks one of two music
 * clips by where the current machine stands, fades the old clip out before switching, and chains a
 * vehicle start sound into its looping engine sound. Every playback path checks Global's music or
 * sound flag and UnityInterface.IsHighScene first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; the other classes reach the manager through this field.
    /// </summary>
    public static SoundManager instance;
    public Transform trBgm;

    /// <summary>
    /// NONE (0) means no engine clip is queued. The _START values are handled only by
    /// PlayCarStartSound; the rest are handled by PlayCarSound.
    /// </summary>
    public enum CAR_SOUND : int
    {
        NONE = 0,
        HARVEST_IDLE,
        HARVEST_WORK,
        HARVEST_RUN,
        HARVEST_WORK_START,
        HARVEST_RUN_START,
        TRACTOR_IDLE,
        TRACTOR_WORK,
        TRACTOR_RUN,
        TRACTOR_WORK_START,
        TRACTOR_RUN_START
    }

    /// <summary>
    /// These constants are file names under Resources/Sounds, passed to LoadClip or PlaySound.
    /// </summary>
    public const string Bakery_active = "Bakery_active";    
    public const string bgm_idle = "bgm_idle";
    public const string bgm_title = "bgm_title";
    public const string Cargo_Ship_active = "Cargo_Ship_active";
    public const string car_horn = "car_horn";    
    public const string Cattle_Ranch_active = "Cattle_Ranch_active";
    public const string Chicken_Ranch_active = "Chicken_Ranch_active";
    public const string Dairy_active = "Dairy_active";
    public const string Feed_Mill_active = "Feed_Mill_active";
    public const string Fertilizer_Factory_active = "Fertilizer_Factory_active";
    public const string Freight_train_active = "Freight_train_active";
    public const string Freight_train_run = "Freight_train_run";    
    public const string Grill_Truck_active = "Grill_Truck_active";
    public const string Grocery_Store_active = "Grocery_Store_active";
    public const string Harvester_idle = "Harvester_idle";
    public const string Harvester_run = "Harvester_run";
    public const string Harvester_run_begin = "Harvester_run_begin";
    public const string Harvester_work = "Harvester_work";    
    public const string house_upgrade = "house_upgrade";   
    public const string lake_wave = "lake_wave";    
    public const string Order_Lists_active = "Order_Lists_active";    
    public const string Pig_Ranch_active = "Pig_Ranch_active";    
    public const string ranch_cow = "ranch_cow";
    public const string ranch_cow_eat = "ranch_cow_eat";
    public const string ranch_hen = "ranch_hen";
    public const string ranch_pig = "ranch_pig";
    public const string ranch_sheep = "ranch_sheep";
    public const string Sheep_Ranch_active = "Sheep_Ranch_active";
    public const string Textile_Factory_active = "Textile_Factory_active";
    public const string Tractor_idle = "Tractor_idle";
    public const string Tractor_run = "Tractor_run";
    public const string Tractor_start = "Tractor_start";
    public const string UI_buildingPurchase = "UI_buildingPurchase";    
    public const string UI_button = "UI_button";
    public const string UI_button_error = "UI_button_error";
    public const string UI_order_del = "UI_order_del";
    public const string UI_order_done = "UI_order_done";
    public const string UI_product_add = "UI_product_add";
    public const string UI_product_done = "UI_product_done";
    public const string UI_product_drag = "UI_product_drag";
    public const string UI_upgrade = "UI_upgrade";
    public const string Uni_work = "Uni_work";
    public const string vehicle_reserve = "vehicle_reserve";    
    public const string Windmill_active = "Windmill_active";    

    /// <summary>
    /// Fade length in seconds.
    /// </summary>
    const float BGM_FADE_TIME = 5;

    //private
    List<Transform> lsTrSoundObj;

    /// <summary>
    /// bgm1 holds the "bgm_idle" clip and bgm2 holds "bgm_title"; both are loaded in StartMusic.
    /// </summary>
    AudioClip bgm1;
    AudioClip bgm2;
    /// <summary>
    /// Corner markers: GetProperBgm compares the machine's x and z against these two positions.
    /// </summary>
    public Transform trSplitCube1;
    public Transform trSplitCube2;

    /// <summary>
    /// Engine clips stay null until StartMusic loads them with sound on in the game scene.
    /// </summary>
    AudioClip acHarvesterIdle;
    AudioClip acHarvesterWork;
    AudioClip acHarvesterRun;

    AudioClip acTractorIdle;
    AudioClip acTractorRun;
    AudioClip acTractorWork;

    public Transform trLake;
    public Transform trCar;

    /// <summary>
    /// Clip cache for PlaySound, keyed by sound name and filled on first use.
    /// </summary>
    Dictionary<string, AudioClip> dicClip;

    /// <summary>
    /// The clip that is playing or will play once the fade ends; null until the first game-scene
    /// pick.
    /// </summary>
    AudioClip curBgm;
    /// <summary>
    /// Seconds left in a running fade-out; a value above 0 means a fade is in progress.
    /// </summary>
    float bgmFadeTime;

    public CAR_SOUND carSound;
    /// <summary>
    /// While listenCarStart is set, UpdateGame waits for the start sound on trCar to end and then
    /// plays nextCarClip as a loop.
    /// </summary>
    bool listenCarStart;
    CAR_SOUND nextCarClip;

    void Awake() {
        instance = this;

        lsTrSoundObj = new List<Transform>();
        dicClip = new Dictionary<string, AudioClip>();
        trBgm = transform.Find("Bgm");
    }

    void Update() {
        // Neither scene update runs unless the scene is flagged high.
        if (!UnityInterface.IsHighScene()) return;

        if (Global.curScene == Cons.SceneType.GAME) {
            UpdateGame();
        }
        else if (Global.curScene == Cons.SceneType.MAIN) {
            UpdateMain();
        }
    }

    void UpdateMain() { 

    }

    void UpdateGame() {
        if (Global.isMusicOn == 1) {
            if (bgmFadeTime > 0) {
                // Volume falls linearly. For example, with 2.5 of 5 seconds left it is 0.5, and at
                // the end the new clip starts at full volume.
                trBgm.audio.volume = bgmFadeTime / BGM_FADE_TIME;
                bgmFadeTime -= Time.deltaTime;

                //finish fade
                if (bgmFadeTime <= 0) {
                    trBgm.audio.Stop();
                    trBgm.audio.clip = curBgm;
                    trBgm.audio.volume = 1;
                    trBgm.audio.loop = true;
                    trBgm.audio.Play();
                }
            }
            else {
                // A new pick is made only when no fade is running, so a change of area during a
                // fade waits until the fade ends.
                AudioClip correctBgm = GetProperBgm();

                if (correctBgm != curBgm) {
                    //first time to play
                    if (curBgm == null) {
                        trBgm.audio.clip = correctBgm;                        
                        trBgm.audio.volume = 1;
                        trBgm.audio.loop = true;
                        trBgm.audio.Play();
                    }
                    else {
                        //fade out old and fade in new
                        bgmFadeTime = BGM_FADE_TIME;
                    }

                    // Updated at once even when fading, so the end-of-fade block above plays the
                    // new choice.
                    curBgm = correctBgm;
                }               
            }            
        }

        if (Global.isSoundOn == 1) {
            // Queued engine sounds start only while sound is on.
            if (listenCarStart && trCar != null && nextCarClip != CAR_SOUND.NONE) {
                //when playing car start sound, wait for it finish
                if (!trCar.audio.isPlaying) {
                    // PlayCarSound stops trCar through StopCarSound, which clears listenCarStart
                    // and nextCarClip, so this handoff fires once per start sound.
                    PlayCarSound(nextCarClip);
                }
            }
        }
    }

    AudioClip GetProperBgm() {
        // With no current machine, the null check sends the choice to bgm2.
        BaseMachine curMachine = Machines.instance.getCurMachine();

        // Returns bgm1 when the machine is beyond trSplitCube2 on both x and z, or before
        // trSplitCube1 on both. For example, with cube2 at x 10, z 10, a machine at 12, 15 gets
        // bgm1, while one at 12, 5 gets bgm2.
        if (curMachine != null && ((curMachine.transform.position.x > trSplitCube2.position.x && curMachine.transform.position.z > trSplitCube2.position.z) ||
            (curMachine.transform.position.x < trSplitCube1.position.x && curMachine.transform.position.z < trSplitCube1.position.z))) {
            return bgm1;
        }
        else {
            return bgm2;
        }
    }

    /// <summary>
    /// In the game scene this only loads clips and starts the lake loop; UpdateGame starts the
    /// music on its next frame.
    /// </summary>
    public void StartMusic() {
        if (Global.curScene == Cons.SceneType.GAME) {
            if (Global.isMusicOn == 1 && UnityInterface.IsHighScene()) {
                bgm1 = LoadClip(bgm_idle);
                bgm2 = LoadClip(bgm_title);

                trLake.audio.clip = LoadClip(lake_wave);
                trLake.audio.loop = true;
                trLake.audio.Play();
            }

            if (Global.isSoundOn == 1 && UnityInterface.IsHighScene()) {
                acHarvesterIdle = LoadClip(Harvester_idle);
                acHarvesterWork = LoadClip(Harvester_work);
                acHarvesterRun = LoadClip(Harvester_run);

                acTractorIdle = LoadClip(Tractor_idle);
                acTractorRun = LoadClip(Tractor_run);
                acTractorWork = LoadClip(Uni_work);
            }
        }
        else if (Global.curScene == Cons.SceneType.MAIN) {
            // In the main scene the title music starts immediately.
            PlayMainBgm();
        }       
    }

    void PlayMainBgm() {
        if (Global.isMusicOn == 1 && UnityInterface.IsHighScene()) {
            trBgm.audio.clip = LoadClip(bgm_title);
            trBgm.audio.volume = 1;
            trBgm.audio.loop = true;
            trBgm.audio.Play();
        }
    }

    void StopMainBgm() {
        if (trBgm != null) {
            trBgm.audio.Stop();
        }
    }

    /// <summary>
    /// Only the main scene reacts here; in the game scene UpdateGame reads isMusicOn every frame.
    /// </summary>
    public void OnMusicSettingChanged() {
        if (Global.curScene == Cons.SceneType.MAIN) {
            if (Global.isMusicOn == 1 && UnityInterface.IsHighScene()) {
                PlayMainBgm();
            }
            else {
                StopMainBgm();
            }
        }
    }

    //play a single big sound (like notification and pop)
    public Transform PlaySound(string soundType, bool loop = false) {
        // Returns null when sound is off or the scene is not high; StopSound and StopSoundWhenStop
        // accept null.
        if (Global.isSoundOn == 1 && UnityInterface.IsHighScene()) {
            if (!dicClip.ContainsKey(soundType)) {
                AudioClip clip = LoadClip(soundType);
                // The first request for a name loads it once; later requests use the cached clip.
                dicClip[soundType] = clip;
            }

            // Takes an idle pooled object, or creates a new one if every pooled object is playing.
            Transform trSound = GetSoundObj();
            trSound.audio.clip = dicClip[soundType];
            trSound.audio.loop = loop;
            trSound.audio.Play();

            return trSound;
        }

        return null;
    }

    public void StopSound(Transform tr) {
        if (tr != null) {
            tr.audio.Stop();
        }
    }

    /// <summary>
    /// Turns looping off, so a looping sound finishes its current pass and then stops by itself.
    /// </summary>
    public void StopSoundWhenStop(Transform tr)
    {
        if(tr != null)
        {
            tr.audio.loop = false;
        }
    }

    //play car start sound
    public void PlayCarStartSound(CAR_SOUND type) {
        if (Global.isSoundOn == 1 && UnityInterface.IsHighScene()) {
            // Any running engine sound stops before the start sound plays. Types other than the
            // four _START values play nothing here.
            StopCarSound();

            listenCarStart = true;

            switch (type) {
                case CAR_SOUND.HARVEST_RUN_START:
                    // Run and work share one start clip per vehicle; only the queued loop differs.
                    trCar = PlaySound(Harvester_run_begin, false);
                    nextCarClip = CAR_SOUND.HARVEST_RUN;
                    break;

                case CAR_SOUND.HARVEST_WORK_START:
                    trCar = PlaySound(Harvester_run_begin, false);
                    nextCarClip = CAR_SOUND.HARVEST_WORK;
                    break;

                case CAR_SOUND.TRACTOR_RUN_START:
                    trCar = PlaySound(Tractor_start, false);
                    nextCarClip = CAR_SOUND.TRACTOR_RUN;
                    break;

                case CAR_SOUND.TRACTOR_WORK_START:
                    trCar = PlaySound(Tractor_start, false);
                    nextCarClip = CAR_SOUND.TRACTOR_WORK;
                    break;
            }
            
        }
    }

    public void PlayCarSound(CAR_SOUND type) {
        if (Global.isSoundOn == 1 && UnityInterface.IsHighScene()) {
            AudioClip clip = null;

            // NONE and the _START values match no case and leave clip null.
            switch (type) {
                case CAR_SOUND.HARVEST_IDLE:
                    clip = acHarvesterIdle;
                    break;
                case CAR_SOUND.HARVEST_RUN:
                    clip = acHarvesterRun;
                    break;
                case CAR_SOUND.HARVEST_WORK:
                    clip = acHarvesterWork;
                    break;

                case CAR_SOUND.TRACTOR_IDLE:
                    clip = acTractorIdle;
                    break;
                case CAR_SOUND.TRACTOR_RUN:
                    clip = acTractorRun;
                    break;
                case CAR_SOUND.TRACTOR_WORK:
                    clip = acTractorWork;
                    break;
            }

            // Stopping the old engine object marks it idle, so GetSoundObj below may hand back
            // that same object.
            StopCarSound();

            Transform trSound = GetSoundObj();
            trSound.audio.clip = clip;
            trSound.audio.loop = true;
            trSound.audio.Play();
            trCar = trSound;
        }        
    }

    public void StopCarSound() {
        if (trCar != null) {
            trCar.audio.Stop();
            trCar = null;

            //clean flag
            listenCarStart = false;
            nextCarClip = CAR_SOUND.NONE;
        }       
    }

    #region private method
    AudioClip LoadClip(string name) {
        return Resources.Load("Sounds/" + name) as AudioClip;
    }

    Transform GetSoundObj() {
        // The first pooled object not playing is reused; the pool only grows and never removes
        // objects.
        for (int i = 0; i < lsTrSoundObj.Count; ++i) {
            if (!lsTrSoundObj[i].audio.isPlaying) {
                return lsTrSoundObj[i];
            }
        }

        Transform trSound = CreateSoundObj();
        lsTrSoundObj.Add(trSound);

        return trSound;
    }

    Transform CreateSoundObj() {
        // The "Sounds/SoundObj" prefab must carry an AudioSource, because every caller uses .audio
        // on the object returned.
        GameObject goSound = Instantiate(Resources.Load("Sounds/SoundObj") ) as GameObject;
        goSound.transform.parent = transform;
        // Placed at the manager's position, so all pooled sounds play from one point.
        goSound.transform.localPosition = Vector3.zero;

        return goSound.transform;
    }
    #endregion
}
