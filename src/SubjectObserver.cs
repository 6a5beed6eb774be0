/// <summary>
/// A subject that is also an observer of other subjects.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
	//*************//
	// Methods
	//*************//
	#region Methods

	public virtual void OnNotify(ISubject subject, object args)
	{
	}

	#endregion
}
