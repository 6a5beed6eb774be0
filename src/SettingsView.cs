// The settings screen, opened from the main menu; its back button returns to it.
public class SettingsView : View
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public UIButton m_BackButton;

	#endregion

	//*************//
	// View Override Functions
	//*************//
	#region View Override Functions

	protected override void Awake()
	{
		base.Awake();

		m_BackButton.RegisterObserver(this);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_StateId == eStateId.OPENED && m_BackButton.IsFired(subject, args))
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CLOSE);
		}
	}

	#endregion
}
