using UnityEngine;

// Takes every touch on its collider, so that nothing under it gets the touch
public class TouchBlocker : MonoBehaviour, ITouchable
{
	//*************//
	// Variables
	//*************//
	#region Variables

	// A popup's blocker takes its buttons' priority and lies behind them
	public TouchHandler.Priority m_Priority = TouchHandler.Priority.Blocker;
	private TouchableComponent m_TouchComponent;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(m_Priority);
	}

	private void OnDestroy()
	{
		m_TouchComponent.UnregisterTouchComponent();
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	public void OnTouchEnded(TouchEvent evt)
	{
	}

	#endregion
}
