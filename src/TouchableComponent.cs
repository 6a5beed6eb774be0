// Links a touchable (a Component with a Collider or Collider2D) to the touch dispatcher
public class TouchableComponent
{
	public enum TouchableComponentState
	{
		None,
		TouchBegan,
		TouchMoved,
		TouchEnded,
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	public TouchableComponentState m_TouchComponentState = TouchableComponentState.None;
	public ITouchable m_Touchable;

	private TouchHandler m_TouchHandler;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public TouchableComponent(ITouchable touchable)
	{
		m_Touchable = touchable;
		m_TouchHandler = new TouchHandler(this);
	}

	public TouchHandler getTouchHandler()
	{
		return m_TouchHandler;
	}

	public void RegisterTouchComponent(TouchHandler.Priority priority)
	{
		m_TouchHandler.m_Priority = priority;
		TouchDispatcher.Instance.AddHandler(m_TouchHandler);
	}

	public void UnregisterTouchComponent()
	{
		if (!TouchDispatcher.IsInstanceNull)
		{
			TouchDispatcher.Instance.RemoveHandler(m_TouchHandler);
		}
	}

	#endregion
}
