/*
 * Extends Bead so that clearing tray customizations also drops a star icon child and stops any
 * pulse, and cloning also copies pulse settings; each step runs after the base Bead version.
 */
using UnityEngine;

public class StaticBead : Bead
{
	public override void RemoveTrayCustomizations()
	{
		base.RemoveTrayCustomizations();
		foreach( Transform t in this.gameObject.GetComponentsInChildren<Transform>() )
		{
			if( t.gameObject.name.Contains( GameConstants.STAR_ICON_PREFIX ) )
			{
				Destroy( t.gameObject );
				// Only the first child whose name holds the star icon prefix is destroyed.
				break;
			}
		}
		
		PulseObject pulse = this.gameObject.GetComponent<PulseObject>();
		if( null != pulse )
		{
			pulse.StopPulse(false);
		}
	}
	
	public override void Clone(ref Bead newBead)
	{
		base.Clone (ref newBead);
		
		PulseObject pulseTo = newBead.GetComponent<PulseObject>();
		PulseObject pulseFrom = this.gameObject.GetComponent<PulseObject>();
		// Pulse settings are copied only when both beads carry a PulseObject.
		if( null != pulseFrom && null != pulseTo )
		{
			pulseFrom.Clone( ref pulseTo );
		}
	}
}
