/*
 * Holds the spring, damper and target values for a joint; the setters keep spring and damper at
 * zero or above and clamp the target to the range 0 to 1.
 */
using UnityEngine;

public struct JointSpringSource
{
	private float m_spring;
	private float m_damper;
	private float m_targetPosition;

	public float Spring {
		get{ return m_spring; }
		set{ m_spring = Mathf.Max (0, value); }
	}

	public float Damper {
		get{ return m_damper; }
		set{ m_damper = Mathf.Max (0, value); }
	}

	public float TargetPosition {
		get{ return m_targetPosition; }
		set{ m_targetPosition = Mathf.Clamp01 (value); }
	}
}
