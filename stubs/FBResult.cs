// Stand-in for the Facebook Unity SDK's FBResult (the answer of a Facebook call).
public class FBResult
{
	private string m_Error;

	public FBResult(string error)
	{
		m_Error = error;
	}

	public string Error
	{
		get { return m_Error; }
	}
}
