/// <summary>
/// Something that observers can watch: it notifies them of its changes.
/// </summary>
public interface ISubject
{
	void RegisterObserver(IObserver observer);
	void UnregisterObserver(IObserver observer);
	void NotifyObservers(object args = null);
}
