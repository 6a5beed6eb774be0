using UnityEngine;

/// <summary>
/// A component that subjects notify (subjects list it among their observers).
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
	//*************//
	// Methods
	//*************//
	#region Methods

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void OnNotify(ISubject subject, object args)
	{
	}

	#endregion
}
