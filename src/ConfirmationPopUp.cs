using UnityEngine;

/// <summary>
/// Class for handling buttons of the confirmation popup by showing itself or sending event to the photo module.
/// </summary>
public class ConfirmationPopUp : Observer 
{
	public PhotoModule m_PhotoModule;

	public enum ButtonIDs
	{
		Accept,
		Retry
	}

	protected override void Start() 
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_PhotoModule = null;
	}
	
	/// <summary>
	/// Enable/Disable display of the confirmation popup.
	/// </summary>
	public virtual void ShowConfirmationPopUp(bool state)
	{
		GameObjectPre4Support.SetActivePre4(gameObject, state);
	}

	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		// clicked button
		if (aSubject as UIButton)
		{
			// From IDLE to fire
			ButtonComponent.ButtonState newState = (ButtonComponent.ButtonState)(int)aArgs;
			if(newState == ButtonComponent.ButtonState.ButtonFire)
			{
				int buttonId = (aSubject as UIButton).m_UIButtonID;
				// IDs other than Accept and Retry are ignored.
				switch(buttonId)
				{
					case (int) ButtonIDs.Accept:
						Accept();
						break;
					case (int) ButtonIDs.Retry:
						Retry();
						break;
				}
			}
		}		
	}

	private void Accept()
	{
		// The popup hides itself before the photo module is told, and it still hides when no
		// module is assigned.
		ShowConfirmationPopUp(false);
		if(m_PhotoModule)
		{
			m_PhotoModule.AcceptPicture();
		}
	}

	private void Retry()
	{
		ShowConfirmationPopUp(false);
		if(m_PhotoModule)
		{
			m_PhotoModule.RetryPicture();
		}
	}
}
