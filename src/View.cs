using UnityEngine;
using System.Collections.Generic;

// A screen of the game, loaded and driven by the FlowManager: loaded, opening, opened, (focus lost/gained under a popup), closing, closed then destroyed.
// The ViewComponents under it get the same calls.
public class View : SubjectObserver
{
	public enum eStateId
	{
		OPENING,
		OPENED,
		CLOSING,
		CLOSED
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	protected eStateId m_StateId = eStateId.CLOSED;
	protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

	private string m_Key = string.Empty;
	private ViewComponent[] m_Components = new ViewComponent[0];

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public string Key
	{
		get { return m_Key; }
		set { m_Key = value; }
	}

	public eStateId State
	{
		get { return m_StateId; }
	}

	#endregion

	//*************//
	// Unity Functions
	//*************//
	#region Unity Functions

	protected virtual void Awake()
	{
		m_Components = GetComponentsInChildren<ViewComponent>(true);
		foreach (ViewComponent component in m_Components)
		{
			component.CurrentView = this;
		}
	}

	#endregion

	//*************//
	// Transitions
	//*************//
	#region Transitions

	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
	{
		m_Parameters = parameters;
		CallComponents(c => c.OnViewLoaded(parameters));
	}

	public void OpenView(Dictionary<string, object> parameters)
	{
		m_StateId = eStateId.OPENING;
		CallComponents(c => { c.OpenView(parameters); c.StartOpeningSequence(); });
		StartOpeningSequence();
	}

	// The base sequence finishes the opening
	protected virtual void StartOpeningSequence()
	{
		m_StateId = eStateId.OPENED;
		Debug.Log("View opened: " + m_Key);
		OnViewOpened();
	}

	protected virtual void OnViewOpened()
	{
		CallComponents(c => c.OnViewOpened());
	}

	public virtual void CloseView(Dictionary<string, object> parameters)
	{
		m_StateId = eStateId.CLOSING;
		CallComponents(c => { c.CloseView(parameters); c.StartClosingSequence(); });
		StartClosingSequence();
	}

	// The base sequence finishes the closing: the view is then destroyed
	protected virtual void StartClosingSequence()
	{
		m_StateId = eStateId.CLOSED;
		Debug.Log("View closed: " + m_Key);
		OnViewClosed();
		Destroy(gameObject);
	}

	protected virtual void OnViewClosed()
	{
		CallComponents(c => c.OnViewClosed());
	}

	public virtual void LoseFocus(Dictionary<string, object> parameters)
	{
		CallComponents(c => { c.LoseFocus(parameters); c.StartFocusLosingSequence(); c.OnFocusLost(); });
	}

	public virtual void GainFocus(Dictionary<string, object> parameters)
	{
		m_Parameters = parameters;
		CallComponents(c => { c.GainFocus(parameters); c.StartFocusGainingSequence(); });
		OnFocusGain();
	}

	protected virtual void OnFocusGain()
	{
		CallComponents(c => c.OnFocusGain());
	}

	#endregion

	//*************//
	// Helpers
	//*************//
	#region Helpers

	private void CallComponents(System.Action<ViewComponent> call)
	{
		foreach (ViewComponent component in m_Components)
		{
			call(component);
		}
	}

	#endregion
}
