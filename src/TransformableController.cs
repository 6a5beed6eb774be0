using UnityEngine;

namespace TelraTia
{
	// Lets a placed object be dragged: notifies DRAG on each move and TAP_END on release
	public class TransformableController : Subject, ITouchable
	{
		public enum TouchStates
		{
			DRAG,
			TAP_END,
		}

		//*************//
		// Variables
		//*************//
		#region Variables

		private TouchableComponent m_TouchComponent;
		private Vector3 m_TouchOffset;

		#endregion

		//*************//
		// Unity methods
		//*************//
		#region Unity methods

		private void Awake()
		{
			m_TouchComponent = new TouchableComponent(this);
			m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface7);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			m_TouchComponent.UnregisterTouchComponent();
		}

		#endregion

		//*************//
		// Touch
		//*************//
		#region Touch

		public bool OnTouchBegan(TouchEvent evt)
		{
			m_TouchOffset = transform.position - TouchHandler.ScreenToWorld(evt.position);
			return true;
		}

		public void OnTouchMoved(TouchEvent evt)
		{
			Vector3 position = TouchHandler.ScreenToWorld(evt.position) + m_TouchOffset;
			position.z = transform.position.z;
			transform.position = position;
			NotifyObservers(TouchStates.DRAG);
		}

		public void OnTouchEnded(TouchEvent evt)
		{
			NotifyObservers(TouchStates.TAP_END);
		}

		#endregion
	}
}
