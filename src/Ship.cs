using UnityEngine;

/// <summary>
/// The cargo ship at the harbor: on delivery the camera follows it out and back again (camera
/// mode Ship). The skip button leaves the mode itself; escape ends the run here.
/// </summary>
public class Ship : MonoBehaviour
{
	public static Ship instance;
	
	// Seconds each way, and how far the ship sails (local x).
	private const float RUN_TIME = 5f;
	private const float RUN_LENGTH = 300f;
	
	private Transform trCubeCamera;
	private Transform trBody;
	private Transform trSound;
	private Vector3 startPos;
	
	// Below 0 while the ship lies at the harbor.
	private float runTime = -1f;
	
	void Awake()
	{
		instance = this;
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
		if (!Global.curCameraMode.Contains(Cons.CameraMode.Ship))
		{
			stopRun();
			return;
		}
		if (Global.curCameraMode.Peek() != Cons.CameraMode.Ship)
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
		Global.enterHideMode(Cons.CameraMode.Ship);
		trSound = SoundManager.instance.PlaySound(SoundManager.Cargo_Ship_active, true);
	}
	
	public void ForceDeliverFinish()
	{
		stopRun();
		if (Global.curCameraMode.Peek() == Cons.CameraMode.Ship)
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
