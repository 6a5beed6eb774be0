using UnityEngine;
using System.Collections.Generic;

// A popup view showing a message with an OK button (and a Cancel button for OkCancel); each closes it with the action OK or CANCEL.
// It gets its message and type through the parameters of the action that opened it (GenericFunctions.ShowMessageBox).
public class MessageBoxPopup : View
{
	public enum eMessageBoxType
	{
		Ok,
		OkCancel
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	public const string MESSAGE_PARAMETER_KEY = "Message";
	public const string TYPE_PARAMETER_KEY = "MessageBoxType";

	public TextMesh m_Text;
	public UIButton m_OkButton;
	public UIButton m_CancelButton;

	#endregion

	//*************//
	// View Override Functions
	//*************//
	#region View Override Functions

	protected override void Awake()
	{
		base.Awake();

		m_OkButton.RegisterObserver(this);
		m_CancelButton.RegisterObserver(this);
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		string message = parameters.ContainsKey(MESSAGE_PARAMETER_KEY) ? (string)parameters[MESSAGE_PARAMETER_KEY] : string.Empty;
		bool okCancel = parameters.ContainsKey(TYPE_PARAMETER_KEY) && (eMessageBoxType)parameters[TYPE_PARAMETER_KEY] == eMessageBoxType.OkCancel;

		m_Text.text = message;
		m_CancelButton.gameObject.SetActive(okCancel);
		Debug.Log("Message box: " + message);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_StateId != eStateId.OPENED)
		{
			return;
		}

		if (m_OkButton.IsFired(subject, args))
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_OK);
		}
		else if (m_CancelButton.IsFired(subject, args))
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CANCEL);
		}
	}

	#endregion
}
