using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Turns the pointer into touches for the registered touchables
public class TouchDispatcher : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private static TouchDispatcher m_Instance = null;

	private List<TouchHandler> m_Handlers = new List<TouchHandler>();
	private List<TouchHandler> m_Claimers = new List<TouchHandler>();
	private Vector2 m_LastPosition;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static TouchDispatcher Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("TouchDispatcher").AddComponent<TouchDispatcher>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_Instance = this;
	}

	public void AddHandler(TouchHandler handler)
	{
		if (!m_Handlers.Contains(handler))
		{
			m_Handlers.Add(handler);
		}
	}

	public void RemoveHandler(TouchHandler handler)
	{
		m_Handlers.Remove(handler);
		m_Claimers.Remove(handler);
	}

	private void Update()
	{
		Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

		if (Input.GetMouseButtonDown(0))
		{
			TouchBegan(position);
		}
		else if ((Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && position != m_LastPosition)
		{
			TouchMoved(position);
		}

		if (Input.GetMouseButtonUp(0))
		{
			TouchEnded(position);
		}
	}

	// Asks the touchables under the pointer, highest priority then front-most first, until one claims and swallows
	private void TouchBegan(Vector2 position)
	{
		m_LastPosition = position;
		m_Claimers.Clear();

		TouchEvent evt = new TouchEvent(position);
		List<TouchHandler> candidates = m_Handlers.Where(h => h.HitTest(position)).OrderByDescending(h => h.m_Priority).ThenBy(h => h.Depth()).ToList();
		foreach (TouchHandler handler in candidates)
		{
			if (!m_Handlers.Contains(handler))
			{
				continue;
			}

			handler.m_TouchableComponent.m_TouchComponentState = TouchableComponent.TouchableComponentState.TouchBegan;
			if (handler.m_TouchableComponent.m_Touchable.OnTouchBegan(evt))
			{
				m_Claimers.Add(handler);
				if (handler.m_swallowsTouches)
				{
					break;
				}
			}
		}
	}

	private void TouchMoved(Vector2 position)
	{
		m_LastPosition = position;

		TouchEvent evt = new TouchEvent(position);
		foreach (TouchHandler handler in m_Claimers.ToArray())
		{
			if (m_Claimers.Contains(handler))
			{
				handler.m_TouchableComponent.m_TouchComponentState = TouchableComponent.TouchableComponentState.TouchMoved;
				handler.m_TouchableComponent.m_Touchable.OnTouchMoved(evt);
			}
		}
	}

	private void TouchEnded(Vector2 position)
	{
		TouchEvent evt = new TouchEvent(position);
		TouchHandler[] claimers = m_Claimers.ToArray();
		m_Claimers.Clear();

		foreach (TouchHandler handler in claimers)
		{
			handler.m_TouchableComponent.m_TouchComponentState = TouchableComponent.TouchableComponentState.TouchEnded;
			handler.m_TouchableComponent.m_Touchable.OnTouchEnded(evt);
		}
	}

	#endregion
}
