/*
 * Holds one piece's fall and spin speeds, which ConfettiMaker sets at spawn and applies each
 * frame; m_UseRotation switches the spin on or off.
 */
using UnityEngine;

public class Confetti : MonoBehaviour
{
	public bool m_UseRotation = true;
	
	// Rot Velocity
	private float m_RotationVelocity = 0;
	
	public float RotationVelocity
	{
		get { return m_RotationVelocity; }
		set { m_RotationVelocity = value; }
	}
	private Vector3 m_PositionVelocity = Vector3.zero;
	
	public Vector3 PositionVelocity
	{
		get { return m_PositionVelocity; }
		set { m_PositionVelocity = value; }
	}
	
}
