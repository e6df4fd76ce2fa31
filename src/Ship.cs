using UnityEngine;

/// <summary>
/// The cargo ship at the harbor: the train's run, in camera mode Ship.
/// </summary>
public class Ship : Train
{
	public static new Ship instance;
	
	void Awake()
	{
		instance = this;
		mode = Cons.CameraMode.Ship;
		runSound = SoundManager.Cargo_Ship_active;
		init();
	}
}
