/*
 * Slides the button linearly with iTween: Hide moves it to the hidden anchor's world position and
 * Show to the visible anchor's, each over the given duration in seconds. A null anchor makes the
 * call do nothing.
 */
using UnityEngine;
using System.Collections;

public class BeadMakerButton : UIButton 
{
	[SerializeField]
	private Transform m_HiddenAnchor = null;
	
	[SerializeField]
	private Transform m_VisibleAnchor = null;
	
	public void Hide(float duration)
	{
		if(m_HiddenAnchor != null)
		{
			Hashtable args = new Hashtable();
			args.Add("easetype", iTween.EaseType.linear);
			// The anchor's world position is read once, when the call is made.
			args.Add("position", m_HiddenAnchor.position);
			args.Add("time", duration);
			
			iTween.MoveTo(gameObject, args);
		}
	}
	
	public void Show(float duration)
	{
		if(m_VisibleAnchor != null)
		{
			Hashtable args = new Hashtable();
			args.Add("easetype", iTween.EaseType.linear);
			args.Add("position", m_VisibleAnchor.position);
			args.Add("time", duration);
			
			iTween.MoveTo(gameObject, args);
		}
	}
}
