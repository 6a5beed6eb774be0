using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A component that notifies its observers. The observers are components implementing IObserver:
/// the scene fills the list (as the inspector does) and RegisterObserver/UnregisterObserver change it at run time.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public List<MonoBehaviour> m_Observers = new List<MonoBehaviour>();

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	protected virtual void OnDestroy()
	{
		m_Observers.Clear();
	}

	public void RegisterObserver(IObserver observer)
	{
		MonoBehaviour behaviour = (MonoBehaviour)observer;
		if (!m_Observers.Contains(behaviour))
		{
			m_Observers.Add(behaviour);
		}
	}

	public void UnregisterObserver(IObserver observer)
	{
		m_Observers.Remove((MonoBehaviour)observer);
	}

	/// <summary>
	/// Calls OnNotify(this, args) on each observer. An observer that is unregistered or destroyed meanwhile is skipped.
	/// </summary>
	public void NotifyObservers(object args = null)
	{
		List<MonoBehaviour> observers = new List<MonoBehaviour>(m_Observers);
		foreach (MonoBehaviour observer in observers)
		{
			if (observer != null && m_Observers.Contains(observer))
			{
				((IObserver)observer).OnNotify(this, args);
			}
		}
	}

	#endregion
}
