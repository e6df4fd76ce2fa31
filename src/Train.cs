using UnityEngine;

/// <summary>
/// The freight train at the station: on delivery the camera follows it out and back again (camera
/// mode Train). The skip button leaves the mode itself; escape ends the run here. Ship runs the same.
/// </summary>
public class Train : MonoBehaviour
{
	public static Train instance;
	
	// Seconds each way, and how far the train goes along its track (local x).
	private const float RUN_TIME = 5f;
	private const float RUN_LENGTH = 300f;
	
	protected Cons.CameraMode mode = Cons.CameraMode.Train;
	protected string runSound = SoundManager.Freight_train_run;
	
	private Transform trCubeCamera;
	private Transform trBody;
	private Transform trSound;
	private Vector3 startPos;
	
	// Below 0 while the train stands at the station.
	private float runTime = -1f;
	
	void Awake()
	{
		instance = this;
		init();
	}
	
	protected void init()
	{
		trCubeCamera = transform.Find("CubeCamera");
		trBody = transform.Find("Body");
		startPos = trBody.localPosition;
	}
	
	/// <summary>
	/// The run waits while a dialog is on top (a level-up on delivery) and stops when the mode
	/// was left with the skip button.
	/// </summary>
	void Update()
	{
		if (runTime < 0)
		{
			return;
		}
		if (!Global.curCameraMode.Contains(mode))
		{
			stopRun();
			return;
		}
		if (Global.curCameraMode.Peek() != mode)
		{
			return;
		}
		runTime += Time.deltaTime;
		if (runTime >= RUN_TIME * 2)
		{
			ForceDeliverFinish();
			return;
		}
		float rate = runTime < RUN_TIME ? runTime / RUN_TIME : 2 - runTime / RUN_TIME;
		trBody.localPosition = startPos + Vector3.right * RUN_LENGTH * rate;
	}
	
	public void Deliver()
	{
		runTime = 0;
		Global.enterHideMode(mode);
		trSound = SoundManager.instance.PlaySound(runSound, true);
	}
	
	public void ForceDeliverFinish()
	{
		stopRun();
		if (Global.curCameraMode.Peek() == mode)
		{
			Global.exitHideMode();
		}
	}
	
	private void stopRun()
	{
		runTime = -1f;
		trBody.localPosition = startPos;
		SoundManager.instance.StopSound(trSound);
		trSound = null;
	}
	
	public Transform getCubeCamera()
	{
		return trCubeCamera;
	}
	
	public Transform getTarget()
	{
		return trBody;
	}
}
