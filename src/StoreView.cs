using UnityEngine;
using System.Collections.Generic;

// The store popup: shows the pack it was opened for (GenericFunctions.GoToStoreIfLocked); its buy button asks the billing
// service for that pack, its close button returns to the view below.
public class StoreView : View
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public TextMesh m_PackText;
	public UIButton m_BuyButton;
	public UIButton m_CloseButton;

	private string m_ProductName = string.Empty;

	#endregion

	//*************//
	// View Override Functions
	//*************//
	#region View Override Functions

	protected override void Awake()
	{
		base.Awake();

		m_BuyButton.RegisterObserver(this);
		m_CloseButton.RegisterObserver(this);
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		if (parameters.ContainsKey(GameConstants.FLOW_PRODUCT_PARAMETER_KEY))
		{
			m_ProductName = (string)parameters[GameConstants.FLOW_PRODUCT_PARAMETER_KEY];
		}
		m_PackText.text = m_ProductName;
		Debug.Log("Store: " + m_ProductName);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_StateId != eStateId.OPENED)
		{
			return;
		}

		if (m_BuyButton.IsFired(subject, args))
		{
			InAppStore.Instance.PurchaseProduct(m_ProductName);
		}
		else if (m_CloseButton.IsFired(subject, args))
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CLOSE);
		}
	}

	#endregion
}
