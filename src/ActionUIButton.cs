// A button that triggers a flow action when fired
public class ActionUIButton : UIButton
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public string m_Action = string.Empty;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public override void OnButtonFire()
	{
		base.OnButtonFire();
		FlowManager.Instance.TriggerAction(m_Action);
	}

	#endregion
}
