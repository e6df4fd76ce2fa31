/*
 * Shared steering slot; getValue returns 0 unless a subclass overrides it.
 */
using UnityEngine;

public class BaseSteel : MonoBehaviour {
	public static BaseSteel instance;
	
	public virtual float getValue () {
		return 0;
	}
}
