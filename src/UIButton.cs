// A touchable button: notifies its observers of a ButtonComponent.ButtonState on each step of a press
public class UIButton : Subject, ITouchable
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public int m_UIButtonID;
	public bool m_IsEnabled = true;

	public BudgeSprite m_ButtonSprite;
	public string m_ButtonUpSpriteName = string.Empty;
	public string m_ButtonDownSpriteName = string.Empty;

	public BudgeSprite m_IconSprite;
	public string m_IconEnableSpriteName = string.Empty;
	public string m_IconDisableSpriteName = string.Empty;

	private TouchableComponent m_TouchComponent;

	#endregion

	//*************//
	// Unity methods
	//*************//
	#region Unity methods

	protected virtual void Awake()
	{
		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface8);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_TouchComponent.UnregisterTouchComponent();
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	// Whether the notification is the fire of this button
	public bool IsFired(ISubject subject, object args)
	{
		return ReferenceEquals(subject, this) && args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire;
	}

	public void SetEnabled(bool enabled)
	{
		m_IsEnabled = enabled;
		SwitchButtonSprite(m_ButtonUpSpriteName);
		SwitchIconSprite(enabled ? m_IconEnableSpriteName : m_IconDisableSpriteName);
	}

	public void SwitchIconSprite(string spriteName)
	{
		if (m_IconSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			m_IconSprite.SwitchSprite(spriteName);
		}
	}

	private void SwitchButtonSprite(string spriteName)
	{
		if (m_ButtonSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			m_ButtonSprite.SwitchSprite(spriteName);
		}
	}

	// Returns whether the button takes the press
	public virtual bool OnButtonDown()
	{
		if (!m_IsEnabled)
		{
			return false;
		}

		SwitchButtonSprite(m_ButtonDownSpriteName);
		NotifyObservers(ButtonComponent.ButtonState.Down);
		return true;
	}

	public virtual void OnButtonUp()
	{
		SwitchButtonSprite(m_ButtonUpSpriteName);
		NotifyObservers(ButtonComponent.ButtonState.Up);
	}

	public virtual void OnButtonFire()
	{
		NotifyObservers(ButtonComponent.ButtonState.Fire);
	}

	public virtual void OnButtonCancel()
	{
		SwitchButtonSprite(m_ButtonUpSpriteName);
		NotifyObservers(ButtonComponent.ButtonState.Cancel);
	}

	#endregion

	//*************//
	// Touch
	//*************//
	#region Touch

	public bool OnTouchBegan(TouchEvent evt)
	{
		return OnButtonDown();
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	// A release over the button fires it, a release elsewhere cancels the press
	public void OnTouchEnded(TouchEvent evt)
	{
		if (m_IsEnabled && m_TouchComponent.getTouchHandler().HitTest(evt.position))
		{
			OnButtonUp();
			OnButtonFire();
		}
		else
		{
			OnButtonCancel();
		}
	}

	#endregion
}
