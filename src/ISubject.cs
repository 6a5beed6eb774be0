/// <summary>
/// Something that observers can watch: it notifies them of its changes.
/// </summary>
public interface ISubject
{
}
